/*
 * Runs the game loop for a Unity scene. Start finds the optional NativeManager, builds the
 * achievement tables and starts LoadResource, which creates every prefab and updates a progress
 * bar. When loading finishes, LoadComplete plays a chain of intro tweens and then Ready. Each
 * round, WallStart slides a random left/right wall pair toward a shared end point while rotating
 * MapContainer. WallReverse then scores the wall if IsPlayerDie is still false, retracts the pair
 * and schedules the next wall. Die ends the chain, records the score and opens the retry/ad popup.
 * Time.timeScale is shared with the pause, resume and finish popups.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

using DigitalRuby.Tween;

public class GM : MonoBehaviour
{
	public GameObject Player;
	public bool IsPlayerDie = false;
	public GameObject MapContainer;
	public Text Counter;
	private GameObject Boom;
	private GameObject BestEffect;

	private GameObject AdPop;
	private GameObject ResumePop;
	private GameObject FinishPop;
	private AdPopManager AdPopMgr;

	/// <summary>
	/// Five background colours filled from hex strings in Start; NextColor steps through them in
	/// order.
	/// </summary>
	private Color[] BgColors = new Color[]{new Color(), new Color(), new Color(), new Color(), new Color() };
	private int Point = 0;
	private SpriteRenderer BackgroundRenderer;
	public RawImage LoadingBg;
	public GameObject GameCanvas;
	public AudioSource SuccessAudio;

	public GameObject StartUfo;
	public GameObject Cone;
	private float LoadedCnt = 0;
	/// <summary>
	/// Must equal the number of UpdateProgress calls in LoadResource: 8 single objects plus 10 wall
	/// pairs, so 8 + 20 = 28. Otherwise LoadComplete never fires.
	/// </summary>
	private const float LoadObjectMax = 28;

	private GameObject left;
	private GameObject right;
	/// <summary>
	/// Walls start 6.7 units either side of centre. endLeft and endRight stay at zero until Point
	/// reaches END_CHANGE_POINT; after that both get the same random x, so the pair meets at one
	/// spot.
	/// </summary>
	private Vector3 startLeft = new Vector3(-7f + 0.3f, 0, 0);
	private Vector3 endLeft = new Vector3();
	private Vector3 startRight = new Vector3(7f - 0.3f, 0, 0);
	private Vector3 endRight = new Vector3();
	/// <summary>
	/// Counter scale keyframes: pop in from 3x to 1x, then shrink to 0.
	/// </summary>
	private Vector3[] CounterAnimVector = new Vector3[] { new Vector3(3f ,3f, 1f), new Vector3(1f ,1f, 1f), new Vector3(0 ,0, 1f) };
	private SpriteRenderer PlayerRender;
	private RectTransform UfoRectTransform;
	public SpriteRenderer GuideLine;

	/// <summary>
	/// Starts at -1 so that the first NextColor lands on index 0.
	/// </summary>
	private int CurrentColorIndex = -1;
	private NativeManager NativeMgr;

	/// <summary>
	/// World x of the screen column at 3/8 of the width (e.g. width 1080: 540 - 135 = 405 px).
	/// WallStart draws the meeting x between this and its negation.
	/// </summary>
	private float EndPoint;

	private const float START_DURATION = 1.2f;
	private const float LIMIT_WALL_DURATION = 0.7f;
	private const float DECREASE_DURATION = 0.04f;
	/// <summary>
	/// Shrinks by 0.04 after each wall and is clamped to 0.7 before use. Wall k uses 1.2 -
	/// 0.04(k-1), so wall 13 uses 0.72 and wall 14 (0.68) is raised to 0.7.
	/// </summary>
	private float WallDuration =  START_DURATION;

	private const float START_ANGLE_RANGE = 10;
	private const float LIMIT_ANGLE_RANGE = 40;
	private const float INCREASE_ANGLE = 2f;
	/// <summary>
	/// Used only once Point reaches 15. It grows by 2 per wall and is clamped to 40 before use, so
	/// the range is full after 15 more walls.
	/// </summary>
	private float WallAngleRange = START_ANGLE_RANGE;

	private const int START_ANGLE_POINT = 15;
	private const int END_CHANGE_POINT = 5;

	private List<AchievementInfo> AchievementPlayList;
	private List<AchievementInfo> AchievementPointList;

	/// <summary>
	/// adLoadStart marks that an ad load was requested for the current round. adShowCount counts
	/// retry popups, so Ready requests a load only on rounds where that count is even.
	/// </summary>
	private bool adLoadStart = false;
	private int adShowCount = 0;

	void Start()
	{		
		LoadingBg.gameObject.SetActive(true);
		EndPoint = Screen.width / 2f - Screen.width / 8f;
		// Converts the pixel column to a world x through the main camera.
		EndPoint = Camera.main.ScreenToWorldPoint(new Vector3(EndPoint ,0)).x;
		var go = GameObject.Find("_NativeManager");
		// Without a _NativeManager object, NativeMgr and both achievement lists stay null; every
		// later use checks for that.
		if (null != go)
		{
			NativeMgr = go.GetComponent<NativeManager>();
			NativeMgr.SetRankInfoText(GameObject.Find("Canvas/LeaderboardDataText").GetComponent<Text>());
			
			AchievementPointList = new List<AchievementInfo>();
			AchievementPlayList = new List<AchievementInfo>();
			
			AchievementPointList.Add(new AchievementInfo( NativeMgr, "ACHIEVEMENT_ID_POINT_1", 1));
			AchievementPointList.Add(new AchievementInfo( NativeMgr, "ACHIEVEMENT_ID_POINT_10", 10));
			AchievementPointList.Add(new AchievementInfo( NativeMgr, "ACHIEVEMENT_ID_POINT_15", 15));
			AchievementPointList.Add(new AchievementInfo( NativeMgr, "ACHIEVEMENT_ID_POINT_25", 25));
			AchievementPointList.Add(new AchievementInfo( NativeMgr, "ACHIEVEMENT_ID_POINT_50", 50));
			AchievementPointList.Add(new AchievementInfo( NativeMgr, "ACHIEVEMENT_ID_POINT_100", 100));
			AchievementPointList.Add(new AchievementInfo( NativeMgr, "ACHIEVEMENT_ID_POINT_500", 500));
			
			AchievementPlayList.Add(new AchievementInfo( NativeMgr, "ACHIEVEMENT_ID_PLAY_1", 1));
			AchievementPlayList.Add(new AchievementInfo( NativeMgr, "ACHIEVEMENT_ID_PLAY_10", 10));
			AchievementPlayList.Add(new AchievementInfo( NativeMgr, "ACHIEVEMENT_ID_PLAY_50", 50));
			AchievementPlayList.Add(new AchievementInfo( NativeMgr, "ACHIEVEMENT_ID_PLAY_100", 100));
			AchievementPlayList.Add(new AchievementInfo( NativeMgr, "ACHIEVEMENT_ID_PLAY_500", 500));
			AchievementPlayList.Add(new AchievementInfo( NativeMgr, "ACHIEVEMENT_ID_PLAY_1000", 1000));
			AchievementPlayList.Add(new AchievementInfo( NativeMgr, "ACHIEVEMENT_ID_PLAY_3000", 3000));
		}

		// The rect of the loading fill image; LoadComplete slides it downward.
		UfoRectTransform = LoadingImage.gameObject.GetComponent<RectTransform>();

		// TryParseHtmlString writes straight into the array slots.
		ColorUtility.TryParseHtmlString("#FEFFEAFF", out BgColors[0]);
		ColorUtility.TryParseHtmlString("#B9FCFFFF", out BgColors[1]);
		ColorUtility.TryParseHtmlString("#FFDCA8FF", out BgColors[2]);
		ColorUtility.TryParseHtmlString("#613F9DFF", out BgColors[3]);
		ColorUtility.TryParseHtmlString("#2A2D4EFF", out BgColors[4]);

		StartCoroutine(LoadResource());
	}

	public long AdRetryDelay()
	{
		if(null != NativeMgr)
			return NativeMgr.AdRetryDelay();
		// Returns 0 when no native manager is present.
		return 0L;
	}

	void NextColor()
	{
		int c = ++CurrentColorIndex;
		// Wraps after the last colour, e.g. index 5 becomes 0.
		if(c > BgColors.Length - 1)
		{
			c = 0;
			CurrentColorIndex = 0;
		}
		TweenFactory.Tween(BackgroundRenderer.name, BackgroundRenderer.color, BgColors[c], 1.5f, TweenScaleFunctions.SineEaseIn, (t) =>
		{
			BackgroundRenderer.color = t.CurrentValue;
        }, (t) =>
		{
        });
	}

	void OnApplicationPause(bool pauseStatus)
  	{
  		Debug.Log("OnApplicationPause-"+pauseStatus);
		if(pauseStatus)
		{
			// On pause, shows the resume popup unless another popup is already up, and always
			// freezes time.
			if(!IsShow(AdPop) && !IsShow(FinishPop) && null != ResumePop)
			{
				ResumePop.SetActive(true);
			}
			Debug.Log("time scale zero222");
			Time.timeScale = 0;
		}
		else
		{
			// On return, time restarts only if no popup is visible. A resume popup shown on pause
			// therefore keeps the game frozen until ResumeClick.
			if(!IsShow(AdPop) && !IsShow(ResumePop) && !IsShow(FinishPop))
			{
				Debug.Log("time scale  one 1111");
				Time.timeScale = 1;
			}
		}
  	}

  	public void ResumeClick()
  	{
  		ResumePop.SetActive(false);
  		Time.timeScale = 1;
  	}

  	public void AdClick()
  	{
  		if (null != NativeMgr) 
		{
			NativeMgr.AdClick ();
		}
	}

	/// <summary>
	/// Each object is followed by a nested UpdateProgress yield, which advances the bar and waits
	/// one frame.
	/// </summary>
	IEnumerator LoadResource()
	{
		var bg = Util.LoadResPrefab("Prefab/background");
		BackgroundRenderer = bg.transform.FindChild("bg").GetComponent<SpriteRenderer>();
		yield return UpdateProgress();

		// Repeats the lookup above and exists to count one more progress step toward the total of
		// 28.
		BackgroundRenderer = bg.transform.FindChild("bg").GetComponent<SpriteRenderer>();
		yield return UpdateProgress();

		Player = Util.LoadResPrefab("Prefab/character");
		Player.SetActive(false);
		PlayerRender = Player.GetComponent<SpriteRenderer>();
		yield return UpdateProgress();
		
		Boom = Util.LoadResPrefab("Prefab/Boom");
		Boom.transform.parent = MapContainer.transform;
		Boom.name = "Boom";
		Boom.SetActive(false);
		yield return UpdateProgress();
		
		BestEffect = Util.LoadResPrefab("Prefab/BestEffect");
		BestEffect.name = "BestEffect";
		BestEffect.SetActive(false);
		yield return UpdateProgress();
		
		AdPop = Util.LoadResPrefab("Prefab/NewRetryPop");
		AdPop.GetComponent<RectTransform>().SetParent(GameCanvas.transform, false);
		AdPop.name = "NewRetryPop";
		AdPopMgr = AdPop.GetComponent<AdPopManager>();
		AdPopMgr.setInitFind();
		AdPop.SetActive(false);
		yield return UpdateProgress();

		ResumePop = Util.LoadResPrefab("Prefab/ResumePopup");
		ResumePop.GetComponent<RectTransform>().SetParent(GameCanvas.transform, false);
		ResumePop.name = "ResumePopup";
		ResumePop.SetActive(false);
		yield return UpdateProgress();

		FinishPop = Util.LoadResPrefab("Prefab/FinishPopup");
		FinishPop.GetComponent<RectTransform>().SetParent(GameCanvas.transform, false);
		FinishPop.name = "FinishPop";
		FinishPop.SetActive(false);
		yield return UpdateProgress();

		for(int i = 1; i <= 10; i++)
		{
			// This local shadows the field of the same name. Walls are named WallLeft1..10 and
			// WallRight1..10 under MapContainer so that WallStart can find them by name.
			var left = Util.LoadResPrefab(string.Format("Prefab/WallLeft{0}", i));
			left.transform.parent = MapContainer.transform;
			left.name = string.Format("WallLeft{0}", i);
			left.SetActive(false);
			yield return UpdateProgress();

			var right = Util.LoadResPrefab(string.Format("Prefab/WallRight{0}", i));
			right.transform.parent = MapContainer.transform;
			right.name = string.Format("WallRight{0}", i);
			right.SetActive(false);
			yield return UpdateProgress();
		}
	}
	public Image LoadingImage;

	IEnumerator UpdateProgress()
	{
		LoadedCnt++;
		// For example, 14 of 28 loaded gives a fill of 0.5.
		LoadingImage.fillAmount = LoadedCnt / LoadObjectMax;
		yield return new WaitForEndOfFrame();
		// Only the last step triggers LoadComplete.
		if(LoadedCnt == LoadObjectMax)
		{
			LoadComplete();
		}
	}

	/// <summary>
	/// Each tween starts in the completion callback of the one before it. The order is: loading
	/// image drops from y 150 to -514, loading background fades out, UFO descends from 4.7 to 2.5,
	/// cone widens, player fades in. Finally the UFO is hidden and Ready starts the first round.
	/// </summary>
	public void LoadComplete()
	{
		var startPos = UfoRectTransform.transform.localPosition;

		TweenFactory.Tween(transform.name, 150f, -514f, LIMIT_WALL_DURATION, TweenScaleFunctions.SineEaseIn, (t) =>
		{
			startPos.y = t.CurrentValue;
			UfoRectTransform.transform.localPosition = startPos;
	    }, (t) =>
		{
			var c = LoadingBg.color;
			TweenFactory.Tween(StartUfo.name, 1f, 0, 0.3f, TweenScaleFunctions.SineEaseIn, (t2) =>
			{
				c.a = t2.CurrentValue;
				LoadingBg.color = c;
	        }, (t2) =>
			{
				LoadingBg.gameObject.SetActive(false);
				var ufoPosition = StartUfo.transform.position;
				TweenFactory.Tween(StartUfo.name, 4.7f, 2.5f, 0.5f, TweenScaleFunctions.SineEaseIn, (t3) =>
				{
					ufoPosition.y = t3.CurrentValue;
					StartUfo.transform.position = ufoPosition;
		        }, (t3) =>
				{
					var s = Cone.transform.localScale;
					TweenFactory.Tween(StartUfo.name, 0f, 1f, 0.3f, TweenScaleFunctions.SineEaseIn, (t4) =>
					{
						s.x = t4.CurrentValue;
						Cone.transform.localScale = s;
			        }, (t4) =>
					{
						Player.SetActive(true);
						var playerColor = PlayerRender.color;
						TweenFactory.Tween(StartUfo.name, 0f, 1f, 0.3f, TweenScaleFunctions.SineEaseIn, (t5) =>
						{
							playerColor.a = t5.CurrentValue;
							PlayerRender.color = playerColor;
				        }, (t5) =>
						{
							StartUfo.SetActive(false);
							StartCoroutine(Ready());
				        });
			        });
		        });
	        });
	    });
	}

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape does nothing while the ad or resume popup is showing or before the finish
			// popup has loaded.
			if(IsShow(AdPop) || IsShow(ResumePop) || null == FinishPop)
				return;
			Debug.Log("time scale zero1111");
			Time.timeScale = 0;
			FinishPop.SetActive(true);
		}
	}

	/// <summary>
	/// Setting IsPlayerDie stops scoring in WallReverse and stops the next wall after the current
	/// pair retracts.
	/// </summary>
	public void Die()
	{
		Player.SendMessage("TouchEnd");
		Player.SetActive(false);
		Boom = MapContainer.transform.FindChild("Boom").gameObject;
		Boom.transform.position = Player.transform.position;
		Boom.SetActive(true);
		IsPlayerDie = true;
		Camera.main.SendMessage("PlaySound", 1);

		// BestScore is kept as a string and parsed here. A higher Point replaces it, is sent to
		// the leaderboard and gets the best-score effect.
		int bestScore = int.Parse(NativeManager.BestScore);
		PlayerPrefs.SetInt("current", Point);


		if(bestScore < Point)
		{
			NativeManager.BestScore = Point.ToString();

			if(null != NativeMgr)
			{
				NativeMgr.SetLeaderBoardScore(Point);
			}
			StartCoroutine( ShowPop(true) );
		}
		else
		{
			StartCoroutine( ShowPop(false) );
		}		 
	}

	IEnumerator ShowPop(bool bestEffect)
	{
		// These waits use scaled time, so they stall while timeScale is 0. A new best takes 1.5 +
		// 2.5 = 4 s before the popup appears.
		yield return new WaitForSeconds(1.5f);//Boom
		
		if(bestEffect)
		{
			Camera.main.SendMessage("PlaySound", 3);
			BestEffect.SetActive(true);
			yield return new WaitForSeconds(2.5f);//BestEffect
		}
		
		AdPop.SetActive(true);

		if(null != NativeMgr)
		{
			if(adLoadStart)
			{
				AdPopMgr.SetAd( NativeMgr.GetFacebookAd() );
			}
			else
			{
				// With no ad requested this round, six empty strings are sent.
				AdPopMgr.SetAd( new string[]{string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty} );
			}
			
			adLoadStart = false;
			++adShowCount;
		}		
	}

	public void ResumeClick2()
	{
		FinishPop.SetActive(false);
		Debug.Log("time scale  one 2222");
		Time.timeScale = 1;
	}

	public void ExitClick()
	{
		Application.Quit();
	}

	/// <summary>
	/// Resets every per-run value to its starting state. With end positions back at zero, walls
	/// meet at centre until Point reaches 5 again.
	/// </summary>
	public void ReStart()
	{
		Time.timeScale = 1;
		if(Boom.activeSelf)
		{
			Boom.SetActive(false);
		}
		
		if(BestEffect.activeSelf)
		{
			BestEffect.SetActive(false);
		}
		
		IsPlayerDie = false;

		Player.transform.position = Vector3.zero;
		Player.SetActive(true);
		
		WallDuration = START_DURATION;
		WallAngleRange = START_ANGLE_RANGE;

		endLeft = Vector3.zero;
		endRight = Vector3.zero;

		SuccessAudio.pitch = 1f;

		Point = 0;
		StartCoroutine(Ready());
	}

	IEnumerator Ready()
	{
		// Alternates ad loads: count 0 loads; after one death the count is 1 and loading is
		// skipped; after two deaths it loads again.
		if(null != NativeMgr && adShowCount % 2 == 0)
		{
			adLoadStart = true;
			NativeMgr.LoadAd("game");
		}

		StartCoroutine(CounterAnim("READY"));
		yield return new WaitForSeconds(1f);
		StartCoroutine(CounterAnim("GO"));
		yield return new WaitForSeconds(0.5f);
		// Each round restarts the colour cycle from the first colour.
		CurrentColorIndex = -1;
		NextColor();
		WallStart();

		//achievement
		int playCnt = PlayerPrefs.GetInt("play_cnt", 0) + 1;
		PlayerPrefs.SetInt("play_cnt", playCnt);

		if(null != AchievementPlayList)
		{
			for(var i = 0; i < AchievementPlayList.Count; i++)
			{
				// Thresholds are distinct and must match exactly, so at most one entry can unlock;
				// the loop stops there.
				if(AchievementPlayList[i].setAchievement(playCnt))
					break;
			}
		}
	}

	private bool IsShow(GameObject go)
	{
		// Treats a missing object as hidden.
		if(null != go && go.activeSelf)
			return true;
		return false;
	}

	void WallStart()
	{
		// The integer Range excludes the upper bound, giving pair 1 to 10.
		var random = UnityEngine.Random.Range(1, 11);
		left = MapContainer.transform.FindChild(string.Format("WallLeft{0}", random)).gameObject;
		left.transform.localPosition = startLeft;
		left.SetActive(true);
		right = MapContainer.transform.FindChild(string.Format("WallRight{0}", random)).gameObject;
		right.transform.localPosition = startRight;
		right.SetActive(true);

		if(WallDuration < LIMIT_WALL_DURATION)
			WallDuration = LIMIT_WALL_DURATION;
		
		if(WallAngleRange > LIMIT_ANGLE_RANGE)
			WallAngleRange = LIMIT_ANGLE_RANGE;


		var angle = 0f;
		if(Point >= START_ANGLE_POINT)
		{
			angle = UnityEngine.Random.Range(-WallAngleRange, WallAngleRange);
			WallAngleRange += INCREASE_ANGLE;

		}

		Vector3 angleVector = new Vector3();
		// The rotation is reset to 0 so that the tween below turns from level to angle.
		MapContainer.transform.eulerAngles = angleVector;

		var endX = 0f;
		if(Point >= END_CHANGE_POINT)
		{
			endX = UnityEngine.Random.Range(EndPoint, -EndPoint);
			endLeft.x = endX;
			endRight.x = endX;
		}

		// The guide marks where the walls will meet, tilted to the coming rotation, and fades in
		// over 0.5 s.
		GuideLine.transform.position = endLeft;
		GuideLine.transform.eulerAngles = new Vector3(0, 0, angle);

		TweenFactory.Tween(GuideLine.name, 0, 1f, 0.5f, TweenScaleFunctions.Linear, (t) =>
		{
			var c = GuideLine.color;
			c.a = t.CurrentValue;
			GuideLine.color = c;
	    }, (t) =>
		{
        });

		TweenFactory.Tween(MapContainer.name, 0, angle, WallDuration, TweenScaleFunctions.Linear, (t) =>
		{
			angleVector.z = t.CurrentValue;
			MapContainer.transform.eulerAngles = angleVector;
	    }, (t) =>
		{
        });

		TweenFactory.Tween(left.name, startLeft, endLeft, WallDuration, TweenScaleFunctions.Linear, (t) =>
		{
			left.transform.localPosition = t.CurrentValue;
	    }, (t) =>
		{
        });

		// Both walls share one duration, so this completion marks the end of the approach. It
		// hides the guide and hands over to WallReverse.
		TweenFactory.Tween(right.name, startRight, endRight, WallDuration, TweenScaleFunctions.Linear, (t) =>
		{
			right.transform.localPosition = t.CurrentValue;
	    }, (t) =>
		{
			var c = GuideLine.color;
			c.a = 0;
			GuideLine.color = c;
			StartCoroutine(WallReverse());
        });

		// Decremented after the tweens above were created, so the new value applies to the next
		// wall.
		WallDuration -= DECREASE_DURATION;
	}

	IEnumerator WallReverse()
	{
		yield return new WaitForSeconds(0.1f);
		
		if(IsPlayerDie == false)
		{
			// Pitch rises by 0.2 per point up to 3, reached after 10 points from 1.
			SuccessAudio.pitch += 0.2f;
			if(SuccessAudio.pitch > 3f)
				SuccessAudio.pitch = 3f;
			
			Camera.main.SendMessage("PlaySound", 2);
			var random = UnityEngine.Random.Range(1, 11);
			// Values 1 to 3 of 10 give a 30% chance of an extra sound, picked from indices 3 to 5.
			if( random <= 3)
			{
				var random2 = UnityEngine.Random.Range(3, 6);
				Debug.Log("r2="+random2);
				Camera.main.SendMessage("PlaySound", random2);
			}
			Point++;

			if(null != AchievementPointList)
			{
				for(var i = 0; i < AchievementPointList.Count; i++)
				{
					if(AchievementPointList[i].setAchievement(Point))
						break;
				}
			}
			StartCoroutine(SuccessAnim());
			StartCoroutine(CounterAnim(Point.ToString()));
		}

		TweenFactory.Tween(left.name, endLeft, startLeft, 0.2f, TweenScaleFunctions.Linear, (t2) =>
		{
			left.transform.localPosition = t2.CurrentValue;
	    }, (t2) =>
		{
        });

		// Retracts the pair over 0.2 s. On completion it hides both walls and, if the player is
		// alive, changes colour every fourth point and starts the next wall after 0.3 s. After a
		// death the chain stops here until ReStart.
		TweenFactory.Tween(right.name, endRight, startRight, 0.2f, TweenScaleFunctions.Linear, (t2) =>
		{
			right.transform.localPosition = t2.CurrentValue;
	    }, (t2) =>
		{
			left.SetActive(false);
			right.SetActive(false);

			if(IsPlayerDie == false)
			{
				if(Point % 4 == 0)
					NextColor();
				StartCoroutine(DelayWallStart());
			}
        });
	}

	/// <summary>
	/// Shows text at 3x scale, settles it to 1x over 0.2 s, then after 0.5 s shrinks it to nothing.
	/// </summary>
	IEnumerator CounterAnim(string text)
	{
		Counter.text = text;
		TweenFactory.Tween(Counter.name, CounterAnimVector[0], CounterAnimVector[1], 0.2f, TweenScaleFunctions.QuinticEaseOut, (t2) =>
		{
			Counter.rectTransform.localScale = t2.CurrentValue;
	    }, (t2) =>
		{
        });
		
		yield return new WaitForSeconds(0.5f);

		TweenFactory.Tween(Counter.name, CounterAnimVector[1], CounterAnimVector[2], 0.2f, TweenScaleFunctions.QuinticEaseOut, (t3) =>
		{
			Counter.rectTransform.localScale = t3.CurrentValue;
	    }, (t3) =>
		{
        });
	}

	IEnumerator SuccessAnim()
	{
		// Holds the success flag for a single frame.
		Player.GetComponent<Animator>().SetBool("success", true);
		yield return null;
		Player.GetComponent<Animator>().SetBool("success", false);
	}

	IEnumerator DelayWallStart()
	{
		yield return new WaitForSeconds(0.3f);
		WallStart();
	}

	/// <summary>
	/// One achievement threshold, tied to the native manager used to report it.
	/// </summary>
	class AchievementInfo
	{
		private NativeManager Native;
		public string key;
		public int value;

		public AchievementInfo(NativeManager Native, string key, int value)
		{
			this.Native = Native;
			this.key = key;
			this.value = value;
		}

		public bool setAchievement(int value)
		{
			// Unlocks only on an exact value match, when not already recorded in PlayerPrefs, and
			// when signed in with a manager present. The PlayerPrefs flag prevents reporting it
			// twice.
			if(this.value == value && PlayerPrefs.GetInt(key, 0) == 0 && NativeManager.IsSigned && null != Native)
			{
				Native.SetAchievement(key);
				PlayerPrefs.SetInt(key, 1);
				return true;
			}
			return false;
		}
	}
}
