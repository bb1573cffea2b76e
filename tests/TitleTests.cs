/*
 * Checks title scene 0 through its commands. The main ad is requested after the intro animation
 * and fills the popup, which a toggle keeps closed until a day has passed. The back key closes the
 * popup, opens the exit ad and leads to quit, and leaderboard and achievements open only after
 * sign-in. Other tests cover settings saved to preferences, share links, leaderboard text, and a
 * start button that works only once the intro ends.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TitleTests : Play
{
	[Fact]
	public void TitleStartAsksForTheAdAfterTheAnimationAndShowsIt()
	{
		// At 0.4 seconds no ad is requested yet; by 2.4 seconds it is, and the popup shows the
		// test ad.
		Assert.DoesNotContain("loadAd", Run("wait 0.4"));
		var output = Run("wait 2");
		Assert.Contains("[android] loadAd(main)", output);
		// A ranking of "0" is shown as a dash.
		Assert.Equal("RANK : -\nBEST SCORE : 0", TextOf("Canvas/LeaderboardDataText"));
		Assert.Equal("Test Ad\nA test ad body", TextOf("Canvas/AdPop/BigImg/Descript"));
		Assert.Equal("Install", TextOf("Canvas/AdPop/BigImg/AdBtn/Text"));
		Assert.Equal("blank.png", Find("Canvas/AdPop/BigImg/IconImg").GetComponent<RawImage>().texture.name);
		Assert.True(Find("Canvas/StartBtn").GetComponent<Button>().interactable);
	}

	[Fact]
	public void TitleWithoutAdsOrSavedMusicStillEnablesStart()
	{
		// A saved bgm of 0 keeps the music off; toggling Bgm twice in settings turns it back on
		// and plays it.
		PlayerPrefs.SetInt("bgm", 0);
		var output = Run("ads off", "scene 0", "wait 2.5");
		Assert.DoesNotContain("Bgm0 play", output);
		Assert.False(Shown("Canvas/AdPop"));
		Assert.True(Find("Canvas/StartBtn").GetComponent<Button>().interactable);
		Assert.Contains("[audio] Bgm0 play", Run("click Canvas/SettingBtn", "click Canvas/Setting/Bgm", "click Canvas/Setting/Bgm"));
	}

	[Fact]
	public void DontShowTodayKeepsThePopupClosedOnTheNextVisit()
	{
		Run("wait 2.5", "click Canvas/AdPop/NotOpenBtn");
		// Clicking NotOpenBtn turns its toggle on, and closing then keeps the popup hidden on the
		// next visit.
		Assert.True(Find("Canvas/AdPop/NotOpenBtn/Toggle").GetComponent<Toggle>().isOn);
		Run("click Canvas/AdPop/CloseBtn", "scene 0", "wait 2.5");
		Assert.False(Shown("Canvas/AdPop"));
		Assert.True(Find("Canvas/StartBtn").GetComponent<Button>().interactable);
	}

	[Fact]
	public void PopupShowsAgainWhenClosedWithoutTheToggleOrADayAgo()
	{
		// Closing without the toggle lets the popup show again on the next visit.
		Run("wait 2.5", "click Canvas/AdPop/CloseBtn", "scene 0", "wait 2.5");
		Assert.True(Shown("Canvas/AdPop"));
		Assert.Contains("[android] adClick()", Run("click Canvas/AdPop/BigImg/AdBtn"));
		Assert.False(Shown("Canvas/AdPop"));
		// A close time one millisecond over a day (86400000 ms) ago has expired, so the popup
		// reappears.
		PlayerPrefs.SetString("popCloseTime", (AdMainPopMgr.CurrentTimeMillis() - 86400001).ToString());
		Run("scene 0", "wait 2.5");
		Assert.True(Shown("Canvas/AdPop"));
	}

	[Fact]
	public void BackKeyClosesThePopupThenOpensTheExitAd()
	{
		// The first back press only closes the open popup; the second requests the exit ad.
		Assert.DoesNotContain("loadAd(exit)", Run("wait 2.5", "key Escape"));
		Assert.False(Shown("Canvas/AdPop"));
		Assert.Contains("[android] loadAd(exit)", Run("key Escape"));
		Assert.Equal("Test Ad\nA test ad body", TextOf("Canvas/AdPopExit/BigImg/Descript"));
		// A further back press does not request the ad again.
		Assert.DoesNotContain("loadAd", Run("key Escape"));
		Assert.Contains("[android] adClick()", Run("click Canvas/AdPopExit/BigImg/AdBtn"));
		Assert.False(Shown("Canvas/AdPopExit"));
		// With ads off, the exit popup shows NoneImg instead of an ad.
		Run("ads off", "key Escape");
		Assert.True(Shown("Canvas/AdPopExit/NoneImg"));
		Run("click Canvas/AdPopExit/CloseBtn");
		Assert.False(Shown("Canvas/AdPopExit"));
		// The exit button quits, which is seen through Engine.quit.
		Assert.Contains("[app] quit", Run("key Escape", "click Canvas/AdPopExit/ExitBtn"));
		Assert.True(Engine.quit);
	}

	[Fact]
	public void LeaderboardAndAchievementsWaitForSignIn()
	{
		// Before sign-in, and after a failed sign-in message, neither button opens anything.
		var output = Run("click Canvas/RankingBtn", "click Canvas/MissionBtn", "native OnAndroidMessage onSignInFailed", "click Canvas/RankingBtn");
		Assert.DoesNotContain("open", output);
		output = Run("click Canvas/SignInBtn", "click Canvas/RankingBtn", "click Canvas/MissionBtn");
		Assert.Contains("[android] signInStart()", output);
		Assert.Contains("[android] openLeaderBoard()", output);
		Assert.Contains("[android] openAchievement()", output);
	}

	[Fact]
	public void SettingsShowAndSaveTheValues()
	{
		// With cleared preferences, effects and music start on and the touch slider starts at 0.5.
		Run("wait 2.5", "key Escape", "click Canvas/SettingBtn");
		Assert.True(Find("Canvas/Setting/Effects").GetComponent<Toggle>().isOn);
		Assert.True(Find("Canvas/Setting/Bgm").GetComponent<Toggle>().isOn);
		Assert.Equal(0.5f, Find("Canvas/Setting/Slider").GetComponent<Slider>().value);
		Run("click Canvas/Setting/Effects");
		Assert.Equal(0, PlayerPrefs.GetInt("effect", 1));
		Assert.Contains("[audio] Bgm0 stop", Run("click Canvas/Setting/Bgm"));
		Assert.Equal(0, PlayerPrefs.GetInt("bgm", 1));
		Assert.Contains("[audio] Bgm0 play", Run("click Canvas/Setting/Bgm"));
		Run("slide Canvas/Setting/Slider 0.8", "click Canvas/Setting/CloseBtn");
		// The slider value is saved under "touch".
		Assert.Equal(0.8f, PlayerPrefs.GetFloat("touch", 0));
		Assert.False(Shown("Canvas/Setting"));
		// With effects off, the start sound plays at volume 0.
		Assert.Contains("[audio] Sound0 one-shot vol=0", Run("click Canvas/StartBtn"));
	}

	[Fact]
	public void ShareAndFamilyAppsGoToAndroid()
	{
		var output = Run("click Canvas/ShareBtn", "click Canvas/FamilyBtn");
		Assert.Contains("[android] showShare()", output);
		Assert.Contains("[android] showFamilyApp()", output);
	}

	[Fact]
	public void LeaderboardDataRewritesTheRankText()
	{
		// Data comes as "rank,score"; 12,3400 gives rank 12 and best score 3400.
		Run("wait 0.1", "native OnLeaderboardData 12,3400");
		Assert.Equal("RANK : 12\nBEST SCORE : 3400", TextOf("Canvas/LeaderboardDataText"));
		Run("native OnLeaderboardData 0,500");
		Assert.Equal("RANK : -\nBEST SCORE : 500", TextOf("Canvas/LeaderboardDataText"));
	}

	[Fact]
	public void StartWorksOnlyAfterTheUfoLands()
	{
		// A click at the start is ignored even after waiting; by 2.5 seconds Start plays its sound
		// at full volume and loads scene 1.
		Assert.DoesNotContain("[scene]", Run("click Canvas/StartBtn", "wait 0.5"));
		var output = Run("wait 2", "click Canvas/StartBtn");
		Assert.Contains("[audio] Sound0 one-shot vol=1", output);
		Assert.Contains("[scene] 1", output);
	}
}
