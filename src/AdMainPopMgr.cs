/*
 * Fills the main advertisement pop-up from the same six-entry string array as the exit pop-up,
 * with an added "don't show today" toggle, and records the close time when that toggle is on.
 * SetAd is the only place Toggle and the text fields are found, so Close and NotOpenTodayCheck
 * depend on it having run first.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DigitalRuby.SoundManagerNamespace;

public class AdMainPopMgr : MonoBehaviour {
	public GameObject GM;
	Text AdBtnText;
	Text AdDescript;
	Text DontOpen;
	RawImage AdBigImg;
	RawImage AdIcon;
	RawImage AdChoiceIc;
	Toggle Toggle;
	static readonly DateTime Jan1st1970 = new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	public void SetAd(string[] datas,string todayDontShowStr){
		AdBtnText = transform.FindChild("BigImg/AdBtn/Text").GetComponent<Text>();
		AdBigImg = transform.FindChild("BigImg").GetComponent<RawImage> ();
		AdChoiceIc = transform.FindChild("BigImg/AdChoiceIc").GetComponent<RawImage> ();
		AdIcon = transform.FindChild("BigImg/IconImg").GetComponent<RawImage> ();
		AdDescript = transform.FindChild ("BigImg/Descript").GetComponent<Text> ();
		Toggle = transform.FindChild ("NotOpenBtn/Toggle").GetComponent<Toggle> ();
		DontOpen = transform.FindChild ("NotOpenBtn/Text").GetComponent<Text> ();
		DontOpen.text = todayDontShowStr; 
		StartCoroutine(ImageSetTexture(datas[2],AdBigImg));
		StartCoroutine(ImageSetTexture(datas[4],AdIcon));
		StartCoroutine(ImageSetTexture(datas[5],AdChoiceIc));
		AdDescript.text = datas[0] +"\n"+ datas[1];
		AdBtnText.text = datas[3];
	}

	IEnumerator ImageSetTexture( string url, RawImage  imageUi) 
	{
		WWW www = new WWW(url);
		// Wait for download to complete
		yield return www;
		imageUi.texture = www.texture;
		www.Dispose();
	}

	public void AdClick(){
		Camera.main.SendMessage ("PlaySound",SoundManager.ClickEffect);
		GM.SendMessage ("AdClick");
		gameObject.SetActive (false);
	}

	public void Close(){
		if (Toggle.isOn) {
			// The time is stored as text, in milliseconds since the Unix epoch in UTC, and it is
			// written only if the toggle is on when the pop-up closes.
			PlayerPrefs.SetString ("popCloseTime", CurrentTimeMillis () + "");
		}
		gameObject.SetActive(false);
	}
		
	public void NotOpenTodayCheck(){
		Toggle.isOn = Toggle.isOn ? false : true;
	}

	public static long CurrentTimeMillis(){
		// For example, one second after midnight UTC on 1 January 1970 gives 1000.
		return (long)(DateTime.UtcNow - Jan1st1970).TotalMilliseconds; 
	}
}
