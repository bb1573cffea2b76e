/*
 * Spawns pooled clones at random points within 6 units of the origin and tracks them in a list.
 * DespawnPrefab returns the newest clone first and does nothing when the list is empty.
 */
using UnityEngine;
using System.Collections.Generic;
using Lean;

public class SimplePooling : MonoBehaviour
{
	public GameObject Prefab;
		
	private List<GameObject> clones = new List<GameObject>();
		
	public void SpawnPrefab()
	{
		var position = Random.insideUnitCircle * 6.0f;
		var clone    = LeanPool.Spawn(Prefab, position, Quaternion.identity);
			
		clones.Add(clone);
	}
		
	public void DespawnPrefab()
	{
		if (clones.Count > 0)
		{
			var end   = clones.Count - 1;
			var clone = clones[end];
				
			clones.RemoveAt(end);
				
			LeanPool.Despawn(clone);
		}
	}
}
