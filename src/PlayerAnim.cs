/*
 * Empty component whose Start and Update do nothing.
 */
using UnityEngine;

public class PlayerAnim : MonoBehaviour {
	private float startAngle = -15f;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

	}

}
