/*
 * Handles the resume button: plays the click sound through the main camera, tells _GM to resume,
 * then hides this popup. Start must run first to find _GM.
 */
using UnityEngine;
using DigitalRuby.SoundManagerNamespace;

public class ResumePopMgr : MonoBehaviour {
	private bool init = false;
	
	private RectTransform RectTf;
	private GameObject GM;
	// Use this for initialization
	void Start () {
		RectTf =GetComponent<RectTransform>();
		this.GM = GameObject.Find("_GM");
	}
	
	public void  ResumeClick(){
		Camera.main.SendMessage("PlaySound",SoundManager.ClickEffect);
		this.GM.SendMessage("ResumeClick");
		gameObject.SetActive(false);
	}
}
