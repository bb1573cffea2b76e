/*
 * Loads a prefab from Resources and instantiates it. The positioned overload sets the loaded
 * asset's position before cloning, so the clone starts there.
 */
using UnityEngine;

public class Util {

	// Use this for initialization
	public Util () {
	
	}
	
	public static GameObject LoadResPrefab(string path,Vector3 position){
		GameObject origin = Resources.Load<GameObject>(path);
		origin.transform.position = position;
		GameObject prefab = Object.Instantiate(origin);
		return prefab;
	}
	
	public static GameObject LoadResPrefab(string path){
		GameObject origin = Resources.Load<GameObject>(path);
		GameObject prefab = Object.Instantiate(origin);
		return prefab;
	}
}
