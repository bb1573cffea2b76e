/*
 * Does Unity's part for a typed line: runs frames, taps, keys, drags and Android messages.
 * One command a line; see the README for the list.
 */
using System;
using System.Globalization;
using System.Linq;
using Android;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Run handles one line and runs the frames that line needs before it returns, so the next line
/// sees their effects.
/// </summary>
public static class Commands
{
	/// <summary>Drops everything and starts on scene 0.</summary>
	public static void Start()
	{
		// Register has to come before Reset, because Reset loads scene 0 through the builder
		// registered here.
		Scenes.Register();
		Engine.Reset();
	}

	public static void Run(string line)
	{
		// Runs of spaces give no empty words, and a blank line gives zero words and is skipped.
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return;
		switch (words[0])
		{
			case "scene":
				// LoadScene only records the index; the Frame that follows loads the scene at that
				// frame's end.
				SceneManager.LoadScene(int.Parse(words[1]));
				Engine.Frame();
				break;
			case "wait":
				// Seconds are rounded to whole frames of 1/30 s: "wait 0.5" gives 15 frames and
				// "wait 0.01" gives 0. The loop stops early once the game quits.
				for (int i = 0; i < Math.Round(Number(words[1]) / Engine.FrameTime) && !Engine.quit; i++)
					Engine.Frame();
				break;
			case "key":
				// The key counts as down for this one frame only, since Engine.Frame clears input
				// at its end. Enum.Parse is case-sensitive and throws on a name KeyCode lacks.
				Input.SetKeyDown(Enum.Parse<KeyCode>(words[1]));
				Engine.Frame();
				break;
			case "click":
				// The tap runs inside the frame, after the Starts, so whatever it shows starts and
				// updates in this same frame.
				Engine.Frame(() => Click(words[1]));
				break;
			case "slide":
				Engine.Frame(() =>
				{
					var slider = GameObject.Find(words[1]).GetComponent<Slider>();
					slider.value = Number(words[2]);
					// The listeners are invoked by hand with the new value, so hooks such as the
					// settings' TouchSensitivity run once.
					slider.onValueChanged.Invoke(slider.value);
				});
				break;
			case "drag":
				// Each phase takes its own frame, three in all; Moved and Ended both use the end
				// point.
				Touch(TouchPhase.Began, words[1], words[2]);
				Touch(TouchPhase.Moved, words[3], words[4]);
				Touch(TouchPhase.Ended, words[3], words[4]);
				break;
			case "pause":
				// Only the word "on" sends true; any other word sends false.
				Engine.Broadcast("OnApplicationPause", words[1] == "on");
				Engine.Frame();
				break;
			case "native":
				UnityPlayerActivity.UnitySendMessage("_NativeManager", words[1], words[2]);
				break;
			case "ads":
				// loadAd reads adsOn when it is called, so this changes later ad requests only.
				UnityPlayerActivity.current.adsOn = words[1] == "on";
				break;
			case "seed":
				UnityEngine.Random.InitState(int.Parse(words[1]));
				break;
			case "show":
				var go = Engine.FindAny(words[1]);
				if (go == null)
					Console.WriteLine("no object " + words[1]);
				else
					Show(go, "");
				break;
			default:
				Console.WriteLine("unknown command: " + line);
				break;
		}
	}

	static float Number(string word)
	{
		// The invariant culture makes "0.5" parse the same under any locale; malformed text
		// throws.
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	static void Click(string path)
	{
		// Find sees active objects only, which is why the message says "active". A Toggle on the
		// object takes precedence over a Button.
		var go = GameObject.Find(path);
		var toggle = go?.GetComponent<Toggle>();
		if (go == null)
			Console.WriteLine("no active object " + path);
		else if (toggle != null)
		{
			toggle.isOn = !toggle.isOn;
			toggle.onValueChanged.Invoke(toggle.isOn);
		}
		else
			go.GetComponent<Button>().Press();
	}

	static void Touch(TouchPhase phase, string x, string y)
	{
		// The position is in screen pixels of the 720 by 1280 screen.
		Input.SetTouch(new Touch { phase = phase, position = new Vector2(Number(x), Number(y)) });
		Engine.Frame();
	}

	/// <summary>
	/// Prints one line for the object, then recurses into every child, inactive ones too, with two
	/// more spaces of indent.
	/// </summary>
	static void Show(GameObject go, string indent)
	{
		var t = go.transform;
		var line = indent + go.name + " active=" + go.activeSelf + " pos=" + t.position + " scale=" + t.localScale;
		var text = go.GetComponent<Text>();
		if (text != null)
			line += " text=\"" + text.text.Replace("\n", "\\n") + "\"";
		var image = go.GetComponent<Image>();
		if (image != null)
			line += " fill=" + image.fillAmount.ToString("0.###", CultureInfo.InvariantCulture);
		var raw = go.GetComponent<RawImage>();
		if (raw != null)
			line += " texture=" + (raw.texture == null ? "none" : raw.texture.name);
		// A Graphic's alpha wins over a SpriteRenderer's. With neither, no alpha field is printed.
		var alpha = go.GetComponent<Graphic>()?.color.a ?? go.GetComponent<SpriteRenderer>()?.color.a;
		if (alpha != null)
			line += " alpha=" + alpha.Value.ToString("0.###", CultureInfo.InvariantCulture);
		var toggle = go.GetComponent<Toggle>();
		if (toggle != null)
			line += " on=" + toggle.isOn;
		var slider = go.GetComponent<Slider>();
		if (slider != null)
			line += " value=" + slider.value.ToString("0.###", CultureInfo.InvariantCulture);
		var button = go.GetComponent<Button>();
		if (button != null)
			line += " interactable=" + button.interactable;
		Console.WriteLine(line);
		foreach (var child in Enumerable.Range(0, t.childCount).Select(t.GetChild))
			Show(child.gameObject, indent + "  ");
	}
}
