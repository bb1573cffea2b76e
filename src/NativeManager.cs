/*
 * Connects Unity to the Android activity in both directions. Outgoing calls go through Java
 * methods on the current activity. The native side answers by message into OnLeaderboardData,
 * OnAndroidMessage and onUnityAdCallback. Start must have run before any bridge call, because it
 * is the only place androidObject is set. Awake keeps this object alive across scene loads, so the
 * static rank, best score and sign-in flag outlive each scene. SetRankInfoText binds the Text that
 * later leaderboard callbacks rewrite.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;
public class NativeManager : MonoBehaviour {
    private AndroidJavaObject androidObject;
    public static bool IsSigned;
    /// <summary>
    /// Both defaults are "0", so a bound text shows "RANK : -" and best score 0 until native data
    /// arrives.
    /// </summary>
    public static String BestScore ="0";
    public static String Ranking  = "0";
    private Text RankTextObject;
    private bool isLoadingAd ;

    void Awake() {
        DontDestroyOnLoad (gameObject);
    }
     // Use this for initialization
    void Start () {
        Debug.Log("native start!");
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        androidObject = jc.GetStatic<AndroidJavaObject>("currentActivity");
    }
    public void SetRankInfoText(Text text){
        Debug.Log("BestScoreF:"+BestScore + ", Ranking"+Ranking);
        RankTextObject = text;
        // Replays the cached values through the callback so the newly bound text is filled at
        // once, even before native data arrives.
        OnLeaderboardData(Ranking + "," + BestScore);
    }
    public String[] GetFacebookAd()
    {
        return androidObject.Call<string[]>("getFacebookInfo");
    }

    public string GetResourceString(string key)
    {
        return androidObject.Call<string>("getResourceString",key);
    }

    public void AdClick()
    {
        androidObject.Call("adClick");
    }

    public void SignIn()
    {
        androidObject.Call("signInStart");
    }

    public void SetLeaderBoardScore(Int64 point)
    {
        androidObject.Call("submitSore",point);
    }

    public void ShowLeaderBoard()
    {
        androidObject.Call("openLeaderBoard");
    }

    public void ShowAchievement()
    {
        androidObject.Call("openAchievement");
    }

    public void SetAchievement(string id)
    {
        androidObject.Call("setAchievement",id);
    }

    public void ShowShare()
    {
        androidObject.Call("showShare");
    }

    public void OnLeaderboardData(string datas)
    {
        // Expects "rank,best". Input with no comma throws on infos[1]. The statics are updated
        // even when no text is bound, so a later SetRankInfoText still shows them.
        string[] infos = datas.Split(',');
        Ranking = infos[0];
        BestScore = infos[1];
        if (RankTextObject != null) {
            Debug.Log ("Ranking-" + Ranking);
            // A rank of zero or below shows as "-". For example, "12,3400" gives "RANK : 12\nBEST
            // SCORE : 3400", and "0,500" gives "RANK : -". A non-numeric rank makes int.Parse
            // throw.
            RankTextObject.text = String.Format("RANK : {0}\nBEST SCORE : {1}",int.Parse(infos[0])<=0?"-":infos[0],infos[1]);
        }
    }

    public void LoadAd(string type)
    {
        Debug.Log("torvono- loadAd- "+type +", "+isLoadingAd);
        // Only one ad request is in flight at a time. The flag is cleared only by
        // onUnityAdCallback, so later requests are dropped until native code calls back.
        if (isLoadingAd) {
            return ;
        }
        isLoadingAd=true;
        androidObject.Call("loadAd",type);
    }

    public long AdRetryDelay()
    {
        return androidObject.Call<long>("adDelay");
    }

    public void ShowFamilyApp()
    {
        androidObject.Call("showFamilyApp");
    }

    public void OnAndroidMessage(string message)
    {
        // Every other message is ignored. IsSigned gates the leaderboard and achievement buttons
        // in _IntroGM.
        if (message.Equals("onSignInSucceeded")) {
            IsSigned = true;
        }
    }

    //Native->Unity
    public void onUnityAdCallback(string type)
    {
        Debug.Log("unity  ad callback----"+type);
        // Any callback type re-enables LoadAd, not just "exit".
        isLoadingAd = false;
        if (type.Equals("exit"))
        {
            // GameObject.Find reaches only active objects, so the popup is located as a child
            // through the Canvas transform. That way it can be found while it is inactive.
            AdMainPopExitMgr PopMgr = GameObject.Find("Canvas").transform.FindChild("AdPopExit").gameObject.GetComponent<AdMainPopExitMgr>();
            String[] AdInfo = GetFacebookAd();
            PopMgr.gameObject.SetActive(true);
            PopMgr.SetAd(AdInfo);
        }
    }

}
