/*
 * Plays the game end to end through Play's scripted commands (click, scene, key, wait, drag,
 * pause, ads), checking the scene, saved PlayerPrefs and the text each Run returns, which holds
 * lines such as "[android] ..." and "[scene] 0" that the tests search for. Until advances time in
 * 0.1 s waits. DragBy turns a wanted world-space move into a horizontal screen drag. Die combines
 * the two to lose a round. Every test loads scene 1, then times its assertions against the game's
 * countdown, walls, retry popup and pause handling.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests : Play
{
	/// <summary>
	/// Screen pixels per world unit, used to turn world distances into drag lengths.
	/// </summary>
	const float PixelsPerUnit = 128;

	/// <summary>
	/// Looked up on each access rather than cached.
	/// </summary>
	static Transform Player { get { return Find("character(Clone)").transform; } }

	/// <summary>
	/// The first of WallLeft1 to WallLeft10 that is found and activeSelf, or null when none is;
	/// tests treat non-null as the walls having started.
	/// </summary>
	static GameObject Wall { get { return Enumerable.Range(1, 10).Select(i => Find("MapContainer/WallLeft" + i)).FirstOrDefault(w => w != null && w.activeSelf); } }

	/// <summary>
	/// Steps 0.1 s at a time until done holds or about seconds have passed, so the default allows
	/// roughly 100 steps; the final assert fails the test on a timeout, and all Run output is
	/// returned.
	/// </summary>
	static string Until(Func<bool> done, float seconds = 10)
	{
		var output = "";
		for (float t = 0; t < seconds && !done(); t += 0.1f)
			output += Run("wait 0.1");
		Assert.True(done());
		return output;
	}

	/// <summary>
	/// Drags from (360, 640) by worldX / 1.9 * 128 pixels, the inverse of the default sensitivity,
	/// under which a 64-pixel drag moves 0.95 units; worldX 1 ends at about 427.4. Invariant
	/// formatting keeps the decimal point a dot.
	/// </summary>
	static string DragBy(float worldX)
	{
		return Run(FormattableString.Invariant($"drag 360 640 {360 + worldX / 1.9f * PixelsPerUnit} 640"));
	}

	/// <summary>Waits for the walls, moves the player off the line and waits for the retry popup.</summary>
	static string Die()
	{
		var output = Until(() => Wall != null) + DragBy(1);
		return output + Until(() => Shown("Canvas/NewRetryPop"));
	}

	[Fact]
	public void LoadingFillsThenTheUfoBringsThePlayerAndTheWallsStart()
	{
		// Escape during loading leaves timeScale at 1; the checks below fall at 0.5, 1.0, 3.9, 4.5
		// and 5.0 s.
		var output = Run("click Canvas/SignInBtn", "scene 1", "key Escape", "wait 0.5");
		Assert.Equal(1, Time.timeScale);
		Assert.InRange(Find("Canvas/LoadingBg/LoadingImage").GetComponent<Image>().fillAmount, 0.1f, 0.9f);
		Run("wait 0.5");
		Assert.Equal(1, Find("Canvas/LoadingBg/LoadingImage").GetComponent<Image>().fillAmount);
		Run("wait 2.9");
		Assert.Equal("READY", TextOf("Canvas/Counter"));
		Assert.False(Shown("Canvas/LoadingBg") || Shown("StartUfo"));
		Assert.Equal(1, Player.GetComponent<SpriteRenderer>().color.a);
		Run("wait 0.6");
		Assert.Equal("GO", TextOf("Canvas/Counter"));
		output += Run("wait 0.5");
		Assert.NotNull(Wall);
		Assert.Equal(1, PlayerPrefs.GetInt("play_cnt"));
		Assert.Contains("[android] setAchievement(ACHIEVEMENT_ID_PLAY_1)", output);
	}

	[Fact]
	public void RoundsScoreAndGetHarder()
	{
		var output = Run("click Canvas/SignInBtn", "scene 1", "wait 4");
		var rounds = new List<(int point, float x, float angle)>();
		// At most 500 steps of 0.1 s; each step drags the player onto the guide line's x once
		// walls are up.
		for (int i = 0; i < 500 && TextOf("Canvas/Counter") != "16"; i++)
		{
			output += Run("wait 0.1");
			var guide = Find("GuideLine").transform;
			if (Wall != null && Math.Abs(guide.position.x - Player.position.x) > 0.01f)
				output += DragBy(guide.position.x - Player.position.x);
			// READY and GO fail to parse and record point 0, which falls under the point < 5
			// checks.
			int.TryParse(TextOf("Canvas/Counter"), out var point);
			rounds.Add((point, guide.position.x, guide.eulerAngles.z));
		}
		Assert.Equal("16", TextOf("Canvas/Counter"));
		// The guide stays at x 0 below point 5 and unrotated below point 15, then must move and
		// turn.
		Assert.All(rounds.Where(r => r.point < 5), r => Assert.Equal(0, r.x));
		Assert.Contains(rounds, r => r.point >= 5 && r.x != 0);
		Assert.All(rounds.Where(r => r.point < 15), r => Assert.Equal(0, r.angle));
		Assert.Contains(rounds, r => r.point >= 15 && r.angle != 0);
		Assert.Equal(3, Find("Main Camera/Sound2").GetComponent<AudioSource>().pitch);
		Run("wait 2");
		// The parsed colour is compared with the background sprite's colour after two more
		// seconds.
		ColorUtility.TryParseHtmlString("#2A2D4EFF", out var fifth);
		Assert.Equal(fifth, Find("background(Clone)/bg").GetComponent<SpriteRenderer>().color);
		foreach (var point in new[] { 1, 10, 15 })
			Assert.Contains("setAchievement(ACHIEVEMENT_ID_POINT_" + point + ")", output);
		Assert.DoesNotContain("ACHIEVEMENT_ID_POINT_25", output);
	}

	[Fact]
	public void DragMovesThePlayerWithinTheScreenWhileTimeRuns()
	{
		Run("scene 1", "wait 4", "drag 360 640 424 640");
		// A 64-pixel drag at the default sensitivity moves 64 / 128 * 1.9 = 0.95 units.
		Assert.Equal(0.95f, Player.position.x, 3);
		Run("drag 360 640 1000 700");
		// x stays 0.95 while y takes the 60-pixel vertical part, 60 / 128 * 1.9, about 0.89.
		Assert.Equal(0.95f, Player.position.x, 3);
		Assert.Equal(60 / PixelsPerUnit * 1.9f, Player.position.y, 3);
		// After Escape the same drag no longer moves the player.
		Run("key Escape", "drag 360 640 424 640");
		Assert.Equal(0.95f, Player.position.x, 3);
	}

	[Theory]
	[InlineData(1.0f, 1.9f)]
	[InlineData(0.2f, 0.45f)]
	public void DragSpeedFollowsTheSavedSensitivity(float sensitivity, float moved)
	{
		PlayerPrefs.SetFloat("touch", sensitivity);
		Run("scene 1", "wait 4", "drag 360 640 424 640");
		// Without a saved value DragMoves sees 0.95 for this drag, so these cases differ from the
		// default.
		Assert.Equal(moved, Player.position.x, 3);
	}

	[Fact]
	public void DeathShowsBoomAndTheScoresAndANewBestIsSubmitted()
	{
		// Dying at once with score 0 shows Boom at the player but no best effect and no
		// submission.
		var output = Run("ads off", "scene 1") + Die();
		Assert.Equal(Player.position, Find("MapContainer/Boom").transform.position);
		Assert.True(Shown("MapContainer/Boom"));
		Assert.False(Shown("BestEffect"));
		Assert.DoesNotContain("submitSore", output);
		Assert.Equal("0", TextOf("Canvas/NewRetryPop/Pop/Now"));
		Run("click Canvas/NewRetryPop/Pop/LeftButton");
		Until(() => TextOf("Canvas/Counter") == "1");
		// A second death after scoring 1 sets a new best, logged by the game as submitSore.
		output = Run("wait 0.6") + Die();
		Assert.Contains("[android] submitSore(1)", output);
		Assert.True(Shown("BestEffect"));
		Assert.Equal(1, PlayerPrefs.GetInt("current"));
		Assert.Equal("1", TextOf("Canvas/NewRetryPop/Pop/Best"));
		Assert.Equal("1", TextOf("Canvas/NewRetryPop/Pop/Now"));
	}

	[Fact]
	public void RetryPopupWithoutAdRestartsOrGoesHome()
	{
		Run("ads off", "scene 1");
		Die();
		Assert.Equal("HOME", TextOf("Canvas/NewRetryPop/Pop/RightButton/Text"));
		Assert.Equal("RETRY", TextOf("Canvas/NewRetryPop/Pop/LeftButton/Text"));
		Run("click Canvas/NewRetryPop/Pop/LeftButton", "wait 0.1");
		Assert.False(Shown("Canvas/NewRetryPop"));
		Assert.Equal("READY", TextOf("Canvas/Counter"));
		Until(() => TextOf("Canvas/Counter") == "GO");
		Die();
		Assert.Contains("[scene] 0", Run("click Canvas/NewRetryPop/Pop/RightButton"));
	}

	[Fact]
	public void RetryPopupWithAdCountsDownBeforeRestarting()
	{
		Run("scene 1");
		Die();
		Assert.Equal("Install", TextOf("Canvas/NewRetryPop/Pop/LeftButton/Text"));
		// With ads on, the right button counts down from 3 and ignores taps until it ends.
		Assert.Equal("3", TextOf("Canvas/NewRetryPop/Pop/RightButton/Text"));
		Run("wait 1");
		Assert.Equal("2", TextOf("Canvas/NewRetryPop/Pop/RightButton/Text"));
		Run("click Canvas/NewRetryPop/Pop/RightButton");
		Assert.True(Shown("Canvas/NewRetryPop"));
		Assert.Contains("[android] adClick()", Run("click Canvas/NewRetryPop/Pop/LeftButton"));
		Assert.Contains("[android] adClick()", Run("click Canvas/NewRetryPop/Pop/BigImg"));
		// Three seconds in all have passed, so the right button now restarts the round.
		Run("wait 2", "click Canvas/NewRetryPop/Pop/RightButton", "wait 0.1");
		Assert.False(Shown("Canvas/NewRetryPop"));
		Assert.Equal("READY", TextOf("Canvas/Counter"));
	}

	[Fact]
	public void PauseFreezesTheWallsUntilResumed()
	{
		Run("scene 1");
		Until(() => Wall != null);
		var wall = Wall.transform;
		// The wall's x is sampled right after pausing and must not change until ResumeBtn is
		// clicked.
		Run("wait 0.2", "pause on");
		var x = wall.position.x;
		Assert.True(Shown("Canvas/ResumePopup"));
		Run("wait 0.5", "pause off", "wait 0.2");
		// Coming back from the system pause keeps time stopped while the resume popup waits.
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(x, wall.position.x);
		Run("click Canvas/ResumePopup/ResumeBtn", "wait 0.1");
		Assert.False(Shown("Canvas/ResumePopup"));
		Assert.NotEqual(x, wall.position.x);
	}

	[Fact]
	public void BackKeyStopsTheGameUntilResumeOrExit()
	{
		// With the resume popup up, Escape does not open the finish popup.
		Run("scene 1", "wait 5", "pause on", "key Escape");
		Assert.False(Shown("Canvas/FinishPop"));
		Run("click Canvas/ResumePopup/ResumeBtn", "key Escape");
		Assert.True(Shown("Canvas/FinishPop"));
		Assert.Equal(0, Time.timeScale);
		Run("click Canvas/FinishPop/ResumeBtn");
		Assert.False(Shown("Canvas/FinishPop"));
		Assert.Equal(1, Time.timeScale);
		// Exiting loads scene 0 and leaves timeScale back at 1.
		Assert.Contains("[scene] 0", Run("key Escape", "click Canvas/FinishPop/ExitBtn", "wait 0.1"));
		Assert.Equal(1, Time.timeScale);
	}
}
