/*
 * Handles the finish popup's resume and exit buttons: each plays a click sound, then either
 * messages the _GM object or reloads scene 0.
 */
using DigitalRuby.SoundManagerNamespace;
using DigitalRuby.Tween;
using UnityEngine;
using UnityEngine.SceneManagement;

public class FinishPopMgr : MonoBehaviour {

	GameObject GM;
	RectTransform RectTf;
	void Start() {
		GM = GameObject.Find("_GM");
		RectTf = GetComponent<RectTransform>();
	}

	/// <summary>
	/// GM is only assigned in Start, so this relies on Start having already run.
	/// </summary>
	public void ResumeClick() {
		Camera.main.SendMessage("PlaySound", SoundManager.ClickEffect);
		GM.SendMessage("ResumeClick2");
	}


	public void ExitClick() {
		Camera.main.SendMessage("PlaySound", SoundManager.ClickEffect);
		SceneManager.LoadScene(0);
	}
}
