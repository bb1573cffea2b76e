/*
 * Stand-in for the Unity engine's components and services (not rebuilt), with the members the
 * scripts call. Art and sound are blank placeholders; audio, logs and quitting print a line;
 * input is set by the example for one frame; PlayerPrefs live in memory.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5, nearClipPlane = 0.3f, farClipPlane = 1000;

		public static Camera main
		{
			// The first camera on an active object wins, whatever its tag or enabled state.
			// Unity's main is the enabled camera tagged MainCamera.
			get { return Engine.objects.Where(go => go.activeInHierarchy).Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}

		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			var c = transform.position;
			// Always orthographic, and the camera's rotation is ignored.
			return new Vector3(c.x + (p.x / pixelWidth - 0.5f) * 2 * orthographicSize * aspect, c.y + (p.y / pixelHeight - 0.5f) * 2 * orthographicSize, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			var c = transform.position;
			return new Vector3(((p.x - c.x) / (2 * orthographicSize * aspect) + 0.5f) * pixelWidth, ((p.y - c.y) / (2 * orthographicSize) + 0.5f) * pixelHeight, p.z - c.z);
		}
	}

	public static class Screen
	{
		/// <summary>
		/// The screen size is fixed here, while Unity reports the device's real screen.
		/// </summary>
		public static int width { get { return 720; } }
		public static int height { get { return 1280; } }
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
	}

	public class Sprite : Object
	{
		public readonly Vector2 size;

		public Sprite(Vector2 size)
		{
			this.size = size;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder, sortingLayerID;

		/// <summary>
		/// The base box has zero size, while Unity sizes it from the rendered geometry.
		/// </summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite = new Sprite(new Vector2(1, 1));
		public Color color = Color.white;

		/// <summary>The world box of the rotated, scaled sprite.</summary>
		public override Bounds bounds
		{
			get
			{
				var s = transform.lossyScale;
				double r = transform.worldAngle * Math.PI / 180;
				float w = Math.Abs(sprite.size.x * s.x), h = Math.Abs(sprite.size.y * s.y);
				float c = (float)Math.Abs(Math.Cos(r)), n = (float)Math.Abs(Math.Sin(r));
				// The box is centred on the transform, as for a sprite pivoted in its middle.
				// Unity shifts it by the sprite's pivot.
				return new Bounds(transform.position, new Vector3(c * w + n * h, n * w + c * h, 0));
			}
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool loop;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
			Print("play", volume, clip);
		}

		public void Stop()
		{
			isPlaying = false;
			Print("stop", volume, clip);
		}

		public void PlayOneShot(AudioClip oneShot, float volumeScale = 1)
		{
			Print("one-shot", volume * volumeScale, oneShot);
		}

		void Print(string what, float vol, AudioClip sound)
		{
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "[audio] {0} {1} vol={2:0.###} pitch={3:0.###}", sound?.name ?? name, what, vol, pitch));
		}
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public void SetBool(string name, bool value)
		{
			bools[name] = value;
		}

		public bool GetBool(string name)
		{
			return bools.TryGetValue(name, out var value) && value;
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);

		/// <summary>Corners in world space, in order around the box.</summary>
		internal Vector2[] Corners()
		{
			var s = transform.lossyScale;
			var half = new Vector2(size.x * Math.Abs(s.x) / 2, size.y * Math.Abs(s.y) / 2);
			Vector2 center = transform.TransformPoint(offset);
			Vector2 u = Vector3.RotateZ(new Vector3(half.x, 0), transform.worldAngle), v = Vector3.RotateZ(new Vector3(0, half.y), transform.worldAngle);
			return new[] { center - u - v, center + u - v, center + u + v, center - u + v };
		}
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
	}

	public enum KeyCode
	{
		/// <summary>
		/// Only four keys exist here, numbered 0 to 3, unlike Unity's values such as 27 for Escape.
		/// </summary>
		None, Escape, Space, Return
	}

	public enum TouchPhase
	{
		Began, Moved, Stationary, Ended, Canceled
	}

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static readonly List<Touch> touches = new List<Touch>();

		public static int touchCount { get { return touches.Count; } }
		/// <summary>
		/// There is no mouse here: the position stays at zero and the buttons are never down.
		/// </summary>
		public static Vector3 mousePosition { get { return Vector3.zero; } }

		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetMouseButtonDown(int button) { return false; }
		public static bool GetMouseButtonUp(int button) { return false; }

		/// <summary>The example presses a key for the next frame.</summary>
		public static void SetKeyDown(KeyCode key) { keys.Add(key); }

		/// <summary>The example puts a touch on the screen for the next frame.</summary>
		public static void SetTouch(Touch touch) { touches.Add(touch); }

		internal static void Clear()
		{
			keys.Clear();
			touches.Clear();
		}
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime { get; internal set; }
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.WriteLine("[error] " + message);
		}
	}

	public static class Application
	{
		public static void Quit()
		{
			Console.WriteLine("[app] quit");
			Engine.quit = true;
		}
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values last only while the process runs, whereas Unity writes them to disk.
		/// </summary>
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0) { return values.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static void DeleteAll() { values.Clear(); }
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class WaitForEndOfFrame
	{
	}

	/// <summary>Reads a file:// URL at once; the texture is named after the file, null when there is none.</summary>
	public class WWW : IDisposable
	{
		public readonly Texture2D texture;

		public WWW(string url)
		{
			var path = url.StartsWith("file://") ? url.Substring("file://".Length) : url;
			// The file is read at once and only local paths work, whereas Unity's WWW loads
			// asynchronously and also over HTTP.
			if (File.Exists(path) && new FileInfo(path).Length > 0)
				texture = new Texture2D { name = Path.GetFileName(path) };
		}

		/// <summary>Nothing is held once the file is read.</summary>
		public void Dispose()
		{
		}
	}

	/// <summary>Calls the Java method of that exact name on the wrapped Android stand-in, printing the call.</summary>
	public class AndroidJavaObject
	{
		readonly object target;

		internal AndroidJavaObject(object target)
		{
			this.target = target;
		}

		public void Call(string methodName, params object[] args)
		{
			Call<object>(methodName, args);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			Console.WriteLine("[android] " + methodName + "(" + string.Join(", ", args) + ")");
			return (T)target.GetType().GetMethod(methodName).Invoke(target, args);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		readonly string className;

		public AndroidJavaClass(string className) : base(null)
		{
			this.className = className;
		}

		public T GetStatic<T>(string fieldName)
		{
			if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
				return (T)(object)new AndroidJavaObject(Android.UnityPlayerActivity.current);
			// Only UnityPlayer.currentActivity is known here; any other class or field throws.
			throw new ArgumentException(className + "." + fieldName);
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>Loads at the end of the frame.</summary>
		public static void LoadScene(int sceneBuildIndex)
		{
			Engine.pendingScene = sceneBuildIndex;
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	// GM imports this namespace and calls nothing in it.
	interface ISocialPlatform
	{
	}
}
