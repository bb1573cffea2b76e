/*
 * Loads the scene at build index 1 when Click is invoked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class Test : MonoBehaviour {

    // Use this for initialization
    void Start()
    {
    }
	
	public void Click(){
		SceneManager.LoadScene(1);
	}
}
