/*
 * The three scenes as Unity's scene files would hold them, built in code: 0 the title, 1 the game,
 * 2 the pool and tiles. Buttons are wired to the methods the scene's inspector would name.
 */
using System.Linq;
using DigitalRuby.SoundManagerNamespace;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The builders create objects under the names and parent paths that commands and scripts look up
/// by name, so renaming an object breaks those lookups.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		// These indexes are the ones the "scene N" command and LoadScene calls use.
		Engine.RegisterScene(0, Title);
		Engine.RegisterScene(1, Game);
		Engine.RegisterScene(2, PoolAndTiles);
	}

	static void Title()
	{
		// It is made only when none exists, so reloading the title while one is still present adds
		// no second copy.
		if (GameObject.Find("_NativeManager") == null)
			new GameObject("_NativeManager").AddComponent<NativeManager>();
		MainCamera();
		var gm = new GameObject("_IntroGM").AddComponent<_IntroGM>();
		var canvas = Canvas();
		Make<Text>("LeaderboardDataText", canvas);
		gm.Title = Make<Image>("Title", canvas).gameObject;
		gm.StartBtn = Tap("StartBtn", canvas, gm.GameStart);
		// The start button begins non-interactable.
		gm.StartBtn.interactable = false;
		Tap("RankingBtn", canvas, gm.Ranking);
		Tap("MissionBtn", canvas, gm.Mission);
		Tap("SettingBtn", canvas, gm.Setting);
		Tap("ShareBtn", canvas, gm.ShareClick);
		Tap("FamilyBtn", canvas, gm.FamillyAppShow);
		// The manager is looked up when the button is tapped, not when the scene is built.
		Tap("SignInBtn", canvas, () => GameObject.Find("_NativeManager").GetComponent<NativeManager>().SignIn());

		// Each popup is filled first and hidden afterwards. While hidden, "show" can still reach
		// it through FindAny, but "click" cannot, because GameObject.Find sees active objects
		// only.
		gm.AdPop = Make<AdMainPopMgr>("AdPop", canvas);
		gm.AdPop.GM = gm.gameObject;
		AdImage(gm.AdPop.gameObject, gm.AdPop.AdClick);
		// The Toggle and Text sit under NotOpenBtn, so a click on the button path, not on the
		// toggle, calls NotOpenTodayCheck.
		var notOpen = Tap("NotOpenBtn", gm.AdPop.gameObject, gm.AdPop.NotOpenTodayCheck).gameObject;
		Make<Toggle>("Toggle", notOpen);
		Make<Text>("Text", notOpen);
		Tap("CloseBtn", gm.AdPop.gameObject, gm.AdPop.Close);
		gm.AdPop.gameObject.SetActive(false);

		gm.AdExitPop = Make<AdMainPopExitMgr>("AdPopExit", canvas);
		gm.AdExitPop.GM = gm.gameObject;
		Make<Image>("NoneImg", gm.AdExitPop.gameObject);
		AdImage(gm.AdExitPop.gameObject, gm.AdExitPop.AdClick);
		Tap("CloseBtn", gm.AdExitPop.gameObject, gm.AdExitPop.Close);
		Tap("ExitBtn", gm.AdExitPop.gameObject, gm.AdExitPop.ExitApp);
		gm.AdExitPop.gameObject.SetActive(false);

		var setting = Make<SettingManager>("Setting", canvas);
		setting.Effects = Make<Toggle>("Effects", setting.gameObject);
		// The new bool or float is dropped; Effect, Bgm and TouchSensitivity take no argument.
		setting.Effects.onValueChanged.AddListener(on => setting.Effect());
		setting.BgmEffects = Make<Toggle>("Bgm", setting.gameObject);
		setting.BgmEffects.onValueChanged.AddListener(on => setting.Bgm());
		setting.Slider = Make<Slider>("Slider", setting.gameObject);
		setting.Slider.onValueChanged.AddListener(value => setting.TouchSensitivity());
		Tap("CloseBtn", setting.gameObject, setting.Close);
		gm.SettingMgr = setting.gameObject;
		setting.gameObject.SetActive(false);
	}

	static void Game()
	{
		var gm = new GameObject("_GM").AddComponent<GM>();
		// Index 2 is the third sound source, "Sound2", made by MainCamera.
		gm.SuccessAudio = MainCamera().SoundAudioSources[2];
		gm.MapContainer = new GameObject("MapContainer");
		// A null parent makes a scene root with a plain Transform.
		gm.StartUfo = Make<SpriteRenderer>("StartUfo", null).gameObject;
		gm.StartUfo.transform.position = new Vector3(0, 4.7f, 0);
		gm.Cone = Make<SpriteRenderer>("Cone", gm.StartUfo).gameObject;
		gm.Cone.transform.localPosition = new Vector3(0, -1.5f, 0);
		// A zero x scale leaves the cone with no width at the start.
		gm.Cone.transform.localScale = new Vector3(0, 1, 1);
		gm.GuideLine = Make<SpriteRenderer>("GuideLine", null);
		gm.GuideLine.transform.localScale = new Vector3(0.05f, 20, 1);
		// The guide line starts fully transparent.
		gm.GuideLine.color = new Color(1, 1, 1, 0);
		var canvas = Canvas();
		gm.GameCanvas = canvas;
		Make<Text>("LeaderboardDataText", canvas);
		gm.Counter = Make<Text>("Counter", canvas);
		gm.LoadingBg = Make<RawImage>("LoadingBg", canvas);
		gm.LoadingImage = Make<Image>("LoadingImage", gm.LoadingBg.gameObject);
		gm.LoadingImage.fillAmount = 0;
		gm.LoadingImage.transform.localPosition = new Vector3(0, 150, 0);
	}

	static void PoolAndTiles()
	{
		MainCamera();
		var pool = new GameObject("Pool");
		var simple = pool.AddComponent<SimplePooling>();
		simple.Prefab = Resources.Load<GameObject>("Prefab/PooledBody2D");
		var delayed = pool.AddComponent<SimpleDelayedPooling>();
		delayed.Prefab = Resources.Load<GameObject>("Prefab/PooledBody");
		var tiles = Make<SpriteRenderer>("Tiles", null);
		// A 1 by 2 sprite at scale 3 by 2 covers 3 by 4 world units.
		tiles.sprite = new Sprite(new Vector2(1, 2));
		tiles.transform.localScale = new Vector3(3, 2, 1);
		tiles.gameObject.AddComponent<RepeatSpriteBoundary>();
		var canvas = Canvas();
		Tap("SpawnBtn", canvas, simple.SpawnPrefab);
		Tap("DespawnBtn", canvas, simple.DespawnPrefab);
		Tap("DelayedBtn", canvas, delayed.SpawnPrefab);
		var test = Make<Test>("TestBtn", canvas);
		// Make adds a single component, so the Button is added separately.
		test.gameObject.AddComponent<Button>().onClick.AddListener(test.Click);
	}

	static AudioManager MainCamera()
	{
		var camera = new GameObject("Main Camera");
		// With orthographicSize 5 on the 720 by 1280 screen, the view spans about ±2.81 by ±5
		// world units around the origin.
		camera.transform.position = new Vector3(0, 0, -10);
		camera.AddComponent<Camera>();
		var audio = camera.AddComponent<AudioManager>();
		// Six sound sources, Sound0 to Sound5, and one music source, Bgm0, sit under the camera.
		// SoundManager's ClickEffect and BgmInrto both index 0 in these arrays.
		audio.SoundAudioSources = Enumerable.Range(0, 6).Select(i => Source("Sound" + i, camera)).ToArray();
		audio.MusicAudioSources = new[] { Source("Bgm0", camera) };
		return audio;
	}

	static AudioSource Source(string name, GameObject parent)
	{
		var source = Make<AudioSource>(name, parent);
		// Each clip is named after its source so the audio log lines can tell them apart.
		source.clip = new AudioClip { name = name };
		return source;
	}

	static GameObject Canvas()
	{
		var canvas = new GameObject("Canvas");
		// Make treats a parent whose transform is a RectTransform as UI and gives its children
		// RectTransforms too.
		canvas.AddComponent<RectTransform>();
		return canvas;
	}

	/// <summary>The ad's cover image with its button, icon, AdChoices icon and description.</summary>
	static void AdImage(GameObject popup, UnityAction adClick)
	{
		var big = Make<RawImage>("BigImg", popup).gameObject;
		// The ad button sits under BigImg, with its Text label under the button.
		Make<Text>("Text", Tap("AdBtn", big, adClick).gameObject);
		Make<RawImage>("AdChoiceIc", big);
		Make<RawImage>("IconImg", big);
		Make<Text>("Descript", big);
	}

	static Button Tap(string name, GameObject parent, UnityAction onClick)
	{
		var button = Make<Button>(name, parent);
		button.onClick.AddListener(onClick);
		return button;
	}

	/// <summary>A new object with that component; under a canvas it gets a RectTransform.</summary>
	static T Make<T>(string name, GameObject parent) where T : Component
	{
		var go = new GameObject(name);
		if (parent != null)
		{
			if (parent.transform is RectTransform)
				go.AddComponent<RectTransform>();
			// Passing false keeps the local values, so a new child starts at its parent's origin.
			go.transform.SetParent(parent.transform, false);
		}
		return go.AddComponent<T>();
	}
}
