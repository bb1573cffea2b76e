/*
 * Runs the title scene. It binds the rank text, applies the saved music setting and resets time.
 * It then chains tweens: the title grows to 1.2 and settles to 1, then the main ad is requested
 * and the UFO spawns. When the UFO lands, an ad popup may appear and the start button is enabled.
 * Escape closes the ad popup or requests the exit ad, whose native callback opens the exit popup.
 * Buttons forward to NativeManager, and leaderboard and achievements act only when signed in.
 */
using UnityEngine;
using DigitalRuby.Tween;
using DigitalRuby.SoundManagerNamespace;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;

namespace DigitalRuby.SoundManagerNamespace {
public class _IntroGM : MonoBehaviour {
    /// <summary>
    /// Milliseconds in 24 hours, compared with the gap since the popup was last closed.
    /// </summary>
    private const long MillisPerDay = 86400000;
    public GameObject Title;
	public bool IsLogin = false;
    private NativeManager NativeMgr;
    public GameObject SettingMgr;
	public AdMainPopMgr AdPop;
	public AdMainPopExitMgr AdExitPop;
	public FamillyAppManager famillyAppManager;
	public Button StartBtn;

	// Use this for initialization
	void Start () {
        // A "_NativeManager" object carrying NativeManager must exist, or this throws.
        NativeMgr = GameObject.Find("_NativeManager").GetComponent<NativeManager>();
        NativeMgr.SetRankInfoText(GameObject.Find("Canvas/LeaderboardDataText").GetComponent<Text>());
        // The bgm setting defaults to 1 (on). Only an explicit 0 mutes music here.
        if (PlayerPrefs.GetInt("bgm",1)==0) {
            SoundManager.MusicVolume=0f;
        }
        else {
            Camera.main.SendMessage("PlayMusic", SoundManager.BgmInrto);
        }
		
		// Resets the time scale so a paused value left by the game scene does not carry over.
		Time.timeScale =1;

		// Two tweens keyed by the title's name play in sequence, 0.3 s then 0.2 s.
		TweenFactory.Tween(Title.name, new Vector3(0f, 0f, 1f), new Vector3(1.2f, 1.2f, 1f), 0.3f, TweenScaleFunctions.CubicEaseIn, (t) =>
		{
			Title.transform.localScale = t.CurrentValue;
		}, (t) =>
		{
			// completion

			// start another tween to scale in
			TweenFactory.Tween(Title.name, new Vector3(1.2f, 1.2f, 1f), new Vector3(1f, 1f, 1f), 0.2f, TweenScaleFunctions.CubicEaseIn, (t2) =>
				{
					// scale the game object
					Title.transform.localScale = t2.CurrentValue;
				}, (t2) =>
				{
					// completion
					//초기 광고호출 & Ufo애니메이션
					NativeMgr.LoadAd("main");
					// The ad request and the UFO wait for the title animation to finish.
					GameObject go =Util.LoadResPrefab("Prefab/UfoContainer");
					StartUfoAnim(go);
					
				});
		});
    }

    void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)){
			// Escape first closes the ad popup. Otherwise it requests the exit ad, unless the exit
			// popup is already open.
			if(AdPop.gameObject.activeSelf){
				AdPop.gameObject.SetActive(false);
			}else{
				if(!AdExitPop.gameObject.activeSelf){
					NativeMgr.LoadAd("exit");
				}
				
			}
		}
	}

    private void StartUfoAnim(GameObject ufo){
		
		// The UFO scales to 1 and flies to (0, 1.5, 0), both over 1 s.
		TweenFactory.Tween("ufo1", ufo.transform.localScale, new Vector3(1f, 1f, 1f), 1f, TweenScaleFunctions.CubicEaseIn, (t) =>
		{
			ufo.transform.localScale = t.CurrentValue;
		}, (t) =>
		{
		});
		
		TweenFactory.Tween("ufo2", ufo.transform.position, new Vector3(0f, 1.5f,0), 1f, TweenScaleFunctions.CubicEaseIn, (t) =>
			{
				ufo.transform.position = t.CurrentValue;
			}, (t) =>
			{
				// completion
                 
                string[] info =NativeMgr.GetFacebookAd();
                // An empty first element means no ad is available, and no popup is shown.
                if (!info[0].Equals(String.Empty)) {
                    long curTime = AdMainPopMgr.CurrentTimeMillis();
                    // The popup shows at most once per 24 hours after closing. For example, a
                    // close 10 hours ago gives 36,000,000, which is below 86,400,000, so it is
                    // skipped. A missing key ("0") always shows.
                    long popCloseTime = long.Parse(PlayerPrefs.GetString("popCloseTime", "0"));
                    if ((curTime-popCloseTime)>MillisPerDay) {

                        AdPop.gameObject.SetActive(true);
                        AdPop.SetAd(info,NativeMgr.GetResourceString("today_dont_show"));
                    }
                }
                // The start button is enabled only here, after the UFO lands, whether or not the
                // ad appeared.
                StartBtn.interactable =true;
                
			});
		
	}
	
	/// <summary>
	/// Does nothing when not signed in.
	/// </summary>
	public void Ranking(){
        if (NativeManager.IsSigned) {
           NativeMgr.ShowLeaderBoard();
        }

	}
	
	public void Setting(){
		SettingMgr.SetActive(true);
	}
	
	public void Sound(){
		
	}
	
	public void Mission(){
		if (NativeManager.IsSigned) {
            NativeMgr.ShowAchievement();
        }
	}
	
	public void AdClick()
	{
		if (NativeMgr != null) {
            NativeMgr.AdClick();
        }
	}
	/// <summary>
	/// Plays the click sound and then loads scene index 1.
	/// </summary>
	public void GameStart(){
		Camera.main.SendMessage("PlaySound",SoundManager.ClickEffect);

        SceneManager.LoadScene(1);
    }
	
	public void ShareClick(){
		if (NativeMgr != null) {
            NativeMgr.ShowShare();
        }
	}
	
	public void FamillyAppShow()
	{
		Debug.Log("FamillyAppShow");
		NativeMgr.ShowFamilyApp();
	}
}
}
