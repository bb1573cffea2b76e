/*
 * A MonoBehaviour whose Awake, Start and Update callbacks do nothing.
 */
using UnityEngine;

public class TestCameraSize : MonoBehaviour {
	// Use this for initialization
	void Awake () {
	}

	
	// Use this for initialization
	void  Start (){
	}

	
	// Update is called once per frame
	void  Update (){
	}
}
