/*
 * Resets the example before each test and starts it on scene 0. The constructor clears saved
 * preferences, sign-in and score state, volumes, the Android activity and the random seed. Run
 * feeds command lines to the example and returns what they print. The helpers find scene objects
 * by path.
 */
using System;
using System.IO;
using Android;
using DigitalRuby.SoundManagerNamespace;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the example afresh on scene 0 and drives it by its commands.</summary>
public abstract class Play
{
	protected Play()
	{
		PlayerPrefs.DeleteAll();
		NativeManager.IsSigned = false;
		NativeManager.BestScore = NativeManager.Ranking = "0";
		SoundManager.SoundVolume = SoundManager.MusicVolume = 1;
		UnityPlayerActivity.current = new UnityPlayerActivity();
		UnityEngine.Random.InitState(1);
		// Anything printed while starting is thrown away, so Run returns only what its own
		// commands print.
		Console.SetOut(TextWriter.Null);
		Commands.Start();
	}

	/// <summary>
	/// Each call replaces the console writer, so its result holds only that call's output.
	/// </summary>
	protected static string Run(params string[] lines)
	{
		var output = new StringWriter();
		Console.SetOut(output);
		foreach (var line in lines)
			Commands.Run(line);
		return output.ToString();
	}

	protected static GameObject Find(string path) { return Engine.FindAny(path); }
	protected static bool Shown(string path) { return Find(path).activeInHierarchy; }
	protected static string TextOf(string path) { return Find(path).GetComponent<Text>().text; }
}
