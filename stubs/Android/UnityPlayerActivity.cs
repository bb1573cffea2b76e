/*
 * Stand-in for the game's Android activity behind com.unity3d.player.UnityPlayer.currentActivity
 * (ads, Play Games sign-in and leaderboard, share, family apps): not rebuilt. The bridge prints
 * each call; an ad request serves a test ad, or none while the ad network is off, and answers
 * through UnitySendMessage as Android does. The ad's images are the blank placeholder beside this file.
 */
using System;
using System.IO;
using UnityEngine;

namespace Android
{
	public class UnityPlayerActivity
	{
		public static UnityPlayerActivity current = new UnityPlayerActivity();
		static readonly string[] noAd = { "", "", "", "", "", "" };
		public bool adsOn = true;
		string[] lastAd = noAd;

		/// <summary>What Android's UnitySendMessage does: calls the method on the named object.</summary>
		public static void UnitySendMessage(string objectName, string methodName, string message)
		{
			GameObject.Find(objectName)?.SendMessage(methodName, message);
		}

		public void loadAd(string type)
		{
			var image = "file://" + Path.Combine(AppContext.BaseDirectory, "Android", "blank.png");
			lastAd = adsOn ? new[] { "Test Ad", "A test ad body", image, "Install", image, image } : noAd;
			UnitySendMessage("_NativeManager", "onUnityAdCallback", type);
		}

		public string[] getFacebookInfo() { return lastAd; }
		public long adDelay() { return 3; }
		public string getResourceString(string key) { return key == "today_dont_show" ? "Don't show today" : key; }
		public void signInStart() { UnitySendMessage("_NativeManager", "OnAndroidMessage", "onSignInSucceeded"); }
		public void adClick() { }
		public void submitSore(long point) { }
		public void openLeaderBoard() { }
		public void openAchievement() { }
		public void setAchievement(string id) { }
		public void showShare() { }
		public void showFamilyApp() { }
	}
}
