/*
 * Spawns a pooled clone at a random point within 6 units of the origin, then schedules its despawn
 * after DespawnDelay seconds.
 */
using UnityEngine;
using Lean;

public class SimpleDelayedPooling : MonoBehaviour
{
	public GameObject Prefab;
		
	public float DespawnDelay = 1.0f;
		
	public void SpawnPrefab()
	{
		var position = Random.insideUnitCircle * 6.0f;
		var clone    = LeanPool.Spawn(Prefab, position, Quaternion.identity);
			
		LeanPool.Despawn(clone, DespawnDelay);
	}
}
