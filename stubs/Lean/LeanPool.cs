/*
 * Replacement of Lean Pool's LeanPool: Spawn reuses a despawned clone of the prefab, or
 * instantiates one, places and activates it and sends it OnSpawn; Despawn, after the delay in
 * scaled time, sends OnDespawn and deactivates the clone. The project's LeanClassPool holds the
 * despawned clones. Like the asset's scripts in Unity, this file is compiled into the game's
 * assembly (src/Game.csproj), beside the asset's LeanClassPool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Lean
{
	public static class LeanPool
	{
		static readonly Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>();

		public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
		{
			var clone = LeanClassPool<GameObject>.Spawn(c => c != null && prefabOf[c] == prefab);
			if (clone == null)
			{
				clone = Object.Instantiate(prefab);
				prefabOf[clone] = prefab;
			}
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			clone.SetActive(true);
			clone.SendMessage("OnSpawn");
			return clone;
		}

		public static void Despawn(GameObject clone, float delay = 0)
		{
			if (delay > 0)
				Engine.Runner.StartCoroutine(DespawnLater(clone, delay));
			else
				LeanClassPool<GameObject>.Despawn(clone, c =>
				{
					c.SendMessage("OnDespawn");
					c.SetActive(false);
				});
		}

		static IEnumerator DespawnLater(GameObject clone, float delay)
		{
			yield return new WaitForSeconds(delay);
			Despawn(clone);
		}
	}
}
