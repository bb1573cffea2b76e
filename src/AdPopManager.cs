/*
 * Drives an end-of-game popup that shows the best and current scores alongside either a downloaded
 * ad or a no-ad panel. setInitFind must run first. It caches the child UI references and the retry
 * delay from the _GM object, and OnEnable does nothing while those references are unset. SetAd
 * then fills the popup and, when an ad is present, starts a one-second countdown that gates
 * restarting. Button handlers play a click sound through the main camera, then either message the
 * _GM object or reload scene 0.
 */
using DigitalRuby.SoundManagerNamespace;
using DigitalRuby.Tween;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AdPopManager : MonoBehaviour {
	private Text BestScore, CurrentScore, AdBtnText, AdTitle, AdDescript, RetryBtnText;
	private RawImage AdBigImg, AdIcon, AdChoice;
	private GameObject GMGo;
	private GameObject NoneFb;
	private Transform TvRectTransform, HomeRectTransform;
	private bool IsExistAd;
	/// <summary>
	/// Keyframe scales for Anim: start hidden at zero, overshoot to 1.2, dip to 0.8, then settle at
	/// 1.0, with z kept at 1 throughout.
	/// </summary>
	public static Vector3[] ScaleList = new Vector3[] { new Vector3(0, 0, 1), new Vector3(1.2f, 1.2f, 1),
		new Vector3(0.8f, 0.8f, 1), new Vector3(1.0f, 1.0f, 1) };

	/// <summary>
	/// adCounter holds the remaining countdown seconds and is reset from adRetryDelay by each SetAd
	/// call.
	/// </summary>
	private long adRetryDelay, adCounter;
	private bool retryBtnEnable;

	public void setInitFind() {
		GM gm = GetGM().GetComponent<GM>();
		adRetryDelay = gm.AdRetryDelay();

		BestScore = transform.FindChild("Pop/Best").GetComponent<Text>();
		CurrentScore = transform.FindChild("Pop/Now").GetComponent<Text>();
		AdBtnText = transform.FindChild("Pop/RightButton/Text").GetComponent<Text>();
		RetryBtnText = transform.FindChild("Pop/LeftButton/Text").GetComponent<Text>();
		AdBigImg = transform.FindChild("Pop/BigImg").GetComponent<RawImage>();
		AdIcon = transform.FindChild("Pop/IconImg").GetComponent<RawImage>();
		AdChoice = transform.FindChild("Pop/AdChoice").GetComponent<RawImage>();
		AdTitle = transform.FindChild("Pop/Title").GetComponent<Text>();
		AdDescript = transform.FindChild("Pop/Description").GetComponent<Text>();
		NoneFb = transform.FindChild("Pop/NoneFb").gameObject;

		TvRectTransform = transform.FindChild("Pop");
		HomeRectTransform = transform.FindChild("Home");
	}

	/// <summary>
	/// An empty first entry means no ad. Otherwise the indices are 0 title, 1 description, 2 big
	/// image URL, 3 left button text, 4 icon URL and 5 ad choice image URL; the images arrive later
	/// as their downloads finish.
	/// </summary>
	public void SetAd(string[] datas) {
		AdBigImg.texture = null;

		AdIcon.texture = null;
		retryBtnEnable = false;
		adCounter = adRetryDelay;

		if (datas[0].Equals(string.Empty)) {
			retryBtnEnable = true;
			IsExistAd = false;
			NoneFb.SetActive(true);
			AdIcon.gameObject.SetActive(false);

			AdTitle.text = string.Empty;
			AdDescript.text = string.Empty;
			AdBtnText.text = "HOME";
			RetryBtnText.text = "RETRY";

		} else {
			NoneFb.SetActive(false);
			IsExistAd = true;

			AdIcon.gameObject.SetActive(true);
			StartCoroutine(ImageSetTexture(datas[2], AdBigImg));
			StartCoroutine(ImageSetTexture(datas[4], AdIcon));
			StartCoroutine(ImageSetTexture(datas[5], AdChoice));


			AdTitle.text = datas[0];
			AdDescript.text = datas[1];
			RetryBtnText.text = datas[3];

			StartCoroutine(RetryCounter());
		}
	}

	IEnumerator RetryCounter() {
		// Example: with adCounter 3 the right button text shows 3, 2 and 1 a second apart, then
		// RETRY; with 0 or less it shows RETRY at once.
		while (adCounter > 0) {
			AdBtnText.text = adCounter.ToString();
			adCounter--;
			yield return new WaitForSeconds(1.0f);
		}
		AdBtnText.text = "RETRY";
		retryBtnEnable = true;
	}

	IEnumerator ImageSetTexture(string url, RawImage imageUi) {
		WWW www = new WWW(url);
		yield return www;
		imageUi.texture = www.texture;
		www.Dispose();

	}

	void OnEnable() {
		if (HomeRectTransform == null) {
			return;
		}
		BestScore.text = NativeManager.BestScore;
		CurrentScore.text = PlayerPrefs.GetInt("current", 0).ToString();
		// The Home transform pops in immediately, and the Pop panel follows 0.2 seconds later.
		StartCoroutine(Anim(HomeRectTransform, 0.0f));
		StartCoroutine(
			Anim(TvRectTransform, 0.2f, () => {}) 
			);
			
	}

	public static IEnumerator Anim(Transform transform, float interval, Action complete = null) {
		transform.localScale = ScaleList[0];
		yield return new WaitForSeconds(interval);
		// The tweens chain through completion callbacks, taking 0.3s to reach 1.2, 0.2s to reach
		// 0.8 and 0.1s to reach 1.0, which is about 0.6s after the delay; complete runs at the end
		// if given. Each tween is keyed by the transform's name.
		TweenFactory.Tween(transform.name, ScaleList[0], ScaleList[1], 0.3f, TweenScaleFunctions.SineEaseIn, t => {
			transform.localScale = t.CurrentValue;
		}, t => {
			TweenFactory.Tween(transform.name, ScaleList[1], ScaleList[2], 0.2f, TweenScaleFunctions.SineEaseIn, t1 => {
				transform.localScale = t1.CurrentValue;
			}, t1 => {
				TweenFactory.Tween(transform.name, ScaleList[2], ScaleList[3], 0.1f, TweenScaleFunctions.SineEaseIn, t2 => {
					transform.localScale = t2.CurrentValue;
				}, t2 => {
					if (complete != null)
						complete.Invoke();
				});
			});
		});

	}

	public GameObject GetGM() {
		if (GMGo == null) {
			GMGo = GameObject.Find("_GM");
		}
		return GMGo;
	}

	public void HomeClick() {
		Camera.main.SendMessage("PlaySound", SoundManager.ClickEffect);
		SceneManager.LoadScene(0);
	}

	public void RetryClick() {
		Camera.main.SendMessage("PlaySound", SoundManager.ClickEffect);
		// While an ad is shown, this forwards the click to _GM as AdClick; otherwise it restarts
		// the game and hides the popup.
		if (IsExistAd) {
			GetGM().SendMessage("AdClick");
		} else {
			GetGM().SendMessage("ReStart");
			gameObject.SetActive(false);
		}
	}
	public void AdClick() {
		Camera.main.SendMessage("PlaySound", SoundManager.ClickEffect);

		// While an ad is shown, clicks are ignored until RetryCounter finishes. Without an ad,
		// this button goes home.
		if (IsExistAd) {

			if (!retryBtnEnable) {
				return;
			}

			GetGM().SendMessage("ReStart");
			gameObject.SetActive(false);
		} else {
			HomeClick();
		}
	}

	public void GoAd() {
		Camera.main.SendMessage("PlaySound", SoundManager.ClickEffect);
		GetGM().SendMessage("AdClick");
	}
}
