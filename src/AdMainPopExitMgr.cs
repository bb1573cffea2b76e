/*
 * Fills an advertisement exit pop-up from a string array, downloading its three images in
 * coroutines, and lets the player follow the ad, quit the app or dismiss the pop-up. SetAd looks
 * up every child element on each call, so it must run before the texts or images can appear.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DigitalRuby.SoundManagerNamespace;

public class AdMainPopExitMgr : MonoBehaviour {
	public GameObject GM;
	GameObject NoneImg;
	Text AdBtnText;
	Text AdDescript;
	RawImage AdBigImg;
	RawImage AdIcon;
	RawImage AdChoiceIc;

	public void SetAd(string[] datas){
		NoneImg = transform.FindChild("NoneImg").gameObject;
		AdBtnText = transform.FindChild("BigImg/AdBtn/Text").GetComponent<Text>();
		AdBigImg = transform.FindChild("BigImg").GetComponent<RawImage> ();
		AdChoiceIc = transform.FindChild("BigImg/AdChoiceIc").GetComponent<RawImage> ();
		AdIcon = transform.FindChild("BigImg/IconImg").GetComponent<RawImage> ();
		AdDescript = transform.FindChild ("BigImg/Descript").GetComponent<Text> ();

		// An empty first entry means there is no ad, so only the placeholder shows and no other
		// entry is read. Otherwise the array needs at least six entries: 0 and 1 form the
		// description, 2, 4 and 5 are image URLs, and 3 is the button text.
		if(datas[0].Equals(string.Empty)){
			NoneImg.SetActive(true);
		}else{
			NoneImg.SetActive(false);
		    StartCoroutine(ImageSetTexture(datas[2],AdBigImg));
			StartCoroutine(ImageSetTexture(datas[4],AdIcon));
			StartCoroutine(ImageSetTexture(datas[5],AdChoiceIc));
			AdDescript.text = datas[0] +"\n"+ datas[1];
			AdBtnText.text = datas[3];
		}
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
		Camera.main.SendMessage ("PlaySound", SoundManager.ClickEffect);
		GM.SendMessage ("AdClick");
		gameObject.SetActive (false);
	}

	public void ExitApp(){
		Application.Quit();
	}

	public void Close(){
		Camera.main.SendMessage ("PlaySound", SoundManager.ClickEffect);
		gameObject.SetActive (false);
	}

}
