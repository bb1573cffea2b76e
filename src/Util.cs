/*
 * Loads a prefab from Resources and instantiates it. The positioned overload clones it at that
 * position and leaves the loaded asset where it was.
 */
using UnityEngine;

public class Util {

	// Use this for initialization
	public Util () {
	
	}
	
	public static GameObject LoadResPrefab(string path,Vector3 position){
		GameObject origin = Resources.Load<GameObject>(path);
		return Object.Instantiate(origin, position, origin.transform.rotation);
	}
	
	public static GameObject LoadResPrefab(string path){
		GameObject origin = Resources.Load<GameObject>(path);
		return Object.Instantiate(origin);
	}
}
