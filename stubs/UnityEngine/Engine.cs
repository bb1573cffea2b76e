/*
 * Stand-in for the Unity engine's player loop (not rebuilt). The example registers a builder for
 * each scene and runs frames of 1/30 s: Start, Update, coroutines, 2D triggers, then the
 * destroys and the scene load asked for during the frame. Messages are found by reflection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal float timer;
		internal int frame;
	}

	public static class Engine
	{
		/// <summary>
		/// Every frame lasts exactly 1/30 s times timeScale, whereas Unity's deltaTime varies with
		/// real time.
		/// </summary>
		public const float FrameTime = 1f / 30f;
		public static bool quit;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<GameObject> destroyQueue = new List<GameObject>();
		internal static bool loadingTemplate;
		internal static int pendingScene = -1;
		static List<Coroutine> coroutines = new List<Coroutine>();
		static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static int frame;
		static SceneRunner runner;

		public static void RegisterScene(int index, Action build)
		{
			scenes[index] = build;
		}

		/// <summary>Drops every object, the kept ones too, and loads scene 0.</summary>
		public static void Reset()
		{
			objects.ForEach(go => go.keep = false);
			destroyQueue.Clear();
			coroutines.Clear();
			touching.Clear();
			quit = false;
			Time.timeScale = 1;
			Input.Clear();
			LoadScene(0);
		}

		/// <summary>One frame; the events (taps, slides) come after the Starts, and what they show starts before the Updates.</summary>
		public static void Frame(Action events = null)
		{
			frame++;
			Time.deltaTime = FrameTime * Time.timeScale;
			Triggers();
			StartNew();
			events?.Invoke();
			var behaviours = StartNew();
			foreach (var b in behaviours.Where(b => b.started && Live(b)))
				Call(b, "Update", null);
			foreach (var c in coroutines.ToList())
			{
				if (!Live(c.owner))
					coroutines.Remove(c);
				else if (c.frame < frame && coroutines.Contains(c) && !(c.wait is WaitForSeconds && (c.timer -= Time.deltaTime) > 1e-4f))
					Step(c);
			}
			Input.Clear();
			foreach (var go in destroyQueue.ToList())
				Destroy(go);
			destroyQueue.Clear();
			if (pendingScene >= 0)
				LoadScene(pendingScene);
		}

		static List<MonoBehaviour> StartNew()
		{
			var behaviours = objects.SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
			foreach (var b in behaviours.Where(b => !b.started && Live(b)))
			{
				b.started = true;
				Call(b, "Start", null);
			}
			return behaviours;
		}

		/// <summary>Sends the message to every active script, as the engine does with OnApplicationPause.</summary>
		public static void Broadcast(string methodName, object value)
		{
			foreach (var go in objects.Where(go => go.activeInHierarchy).ToList())
				Send(go, methodName, value);
		}

		/// <summary>The scene object at that path, active or not.</summary>
		public static GameObject FindAny(string path)
		{
			var parts = path.Split('/');
			var root = objects.FirstOrDefault(go => go.transform.parent == null && go.name == parts[0]);
			var found = parts.Length == 1 || root == null ? root?.transform : root.transform.FindChild(string.Join("/", parts.Skip(1)));
			return found?.gameObject;
		}

		/// <summary>A hidden script of the current scene that the replaced assets run their coroutines on.</summary>
		public static MonoBehaviour Runner
		{
			get
			{
				if (runner == null)
					runner = new GameObject("(runner)").AddComponent<SceneRunner>();
				return runner;
			}
		}

		static void LoadScene(int index)
		{
			pendingScene = -1;
			foreach (var go in objects.Where(go => go.transform.parent == null && !go.keep).ToList())
				Destroy(go);
			Console.WriteLine("[scene] " + index);
			scenes[index]();
		}

		static bool Live(MonoBehaviour b)
		{
			return b.enabled && b.gameObject.activeInHierarchy;
		}

		/// <summary>
		/// No OnDisable or OnDestroy message is sent, unlike Unity's Destroy.
		/// </summary>
		static void Destroy(GameObject go)
		{
			if (go.transform.parent != null)
				go.transform.parent.children.Remove(go.transform);
			go.transform.parentTransform = null;
			foreach (var d in Tree(go))
			{
				d.destroyed = true;
				d.components.ForEach(c => c.destroyed = true);
				objects.Remove(d);
			}
		}

		static IEnumerable<GameObject> Tree(GameObject go)
		{
			return new[] { go }.Concat(go.transform.children.ToList().SelectMany(c => Tree(c.gameObject)));
		}

		internal static bool PathEnds(Transform t, string[] path)
		{
			for (int i = path.Length - 1; i >= 0; i--, t = t.parent)
			{
				if (t == null || t.name != path[i])
					return false;
			}
			return true;
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
				Enable(b, nowActive);
			foreach (var child in go.transform.children.ToList().Where(c => c.gameObject.active))
				ActiveChanged(child.gameObject, nowActive);
		}

		internal static void Enable(MonoBehaviour b, bool nowActive)
		{
			if (nowActive && !b.awoken)
			{
				b.awoken = true;
				Call(b, "Awake", null);
			}
			if (b.enabled)
				Call(b, nowActive ? "OnEnable" : "OnDisable", null);
			if (!nowActive)
				coroutines.RemoveAll(c => c.owner == b);
		}

		internal static bool Send(GameObject go, string methodName, object value)
		{
			bool found = false;
			foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
				found |= Call(b, methodName, value);
			return found;
		}

		static bool Call(object target, string methodName, object value)
		{
			var key = (target.GetType(), methodName);
			if (!methods.TryGetValue(key, out var method))
			{
				for (var owner = key.Item1; method == null && owner != null; owner = owner.BaseType)
					method = owner.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == methodName);
				methods[key] = method;
			}
			if (method == null)
				return false;
			var parameters = method.GetParameters();
			var type = parameters.Length == 0 ? null : parameters[0].ParameterType;
			method.Invoke(target, type == null ? null : new[] { type.IsInstanceOfType(value) ? value : Convert.ChangeType(value, type) });
			return true;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { owner = owner };
			c.stack.Push(routine);
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			while (c.stack.Count > 0)
			{
				var top = c.stack.Peek();
				if (!top.MoveNext())
				{
					c.stack.Pop();
					continue;
				}
				if (top.Current is IEnumerator nested)
				{
					c.stack.Push(nested);
					continue;
				}
				// A WWW is already loaded, so the coroutine carries on within the same step.
				if (top.Current is WWW)
					continue;
				c.wait = top.Current;
				c.timer = (top.Current as WaitForSeconds)?.seconds ?? 0;
				c.frame = frame;
				return;
			}
			coroutines.Remove(c);
		}

		/// <summary>Deep copy of the hierarchy; references into it point at the copies. Awake/OnEnable follow.</summary>
		internal static GameObject Clone(GameObject original, Vector3? position = null, Quaternion rotation = default)
		{
			var map = new Dictionary<Object, Object>();
			var copy = CopyTree(original, null, map);
			copy.name = original.name + "(Clone)";
			// Only fields that hold an Object directly are remapped; Unity also remaps references
			// inside arrays and lists. All fields are copied, not only serialized ones as in
			// Unity.
			foreach (var c in map.Values.OfType<Component>())
			{
				for (var type = c.GetType(); type != typeof(Object); type = type.BaseType)
				{
					foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (field.GetValue(c) is Object o && map.TryGetValue(o, out var mapped))
							field.SetValue(c, mapped);
					}
				}
			}
			copy.transform.parentTransform = null;
			if (position.HasValue)
			{
				copy.transform.position = position.Value;
				copy.transform.rotation = rotation;
			}
			if (copy.active)
				ActiveChanged(copy, true);
			return copy;
		}

		static GameObject CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(original.name) { active = original.active };
			map[original] = go;
			go.components.Clear();
			foreach (var c in original.components)
			{
				var copy = (Component)Copy(c);
				map[c] = copy;
				go.components.Add(copy);
				if (copy is MonoBehaviour b)
					b.awoken = b.started = false;
			}
			go.transform = go.GetComponent<Transform>();
			go.transform.children = new List<Transform>();
			if (parent != null)
				parent.children.Add(go.transform);
			foreach (var child in original.transform.children)
				CopyTree(child.gameObject, go.transform, map);
			return go;
		}

		static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		static object Copy(object o)
		{
			return memberwiseClone.Invoke(o, null);
		}

		static void Triggers()
		{
			// Only BoxCollider2D pairs with at least one trigger are tested, and no Rigidbody2D is
			// required. Only OnTriggerEnter2D is sent, never Stay or Exit as in Unity.
			var boxes = objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<BoxCollider2D>()).Where(b => b.enabled).ToList();
			var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
			for (int i = 0; i < boxes.Count; i++)
			{
				for (int j = i + 1; j < boxes.Count; j++)
				{
					var pair = (boxes[i], boxes[j]);
					if (!(pair.Item1.isTrigger || pair.Item2.isTrigger) || !Overlap(pair.Item1.Corners(), pair.Item2.Corners()))
						continue;
					now.Add(pair);
					if (touching.Contains(pair))
						continue;
					foreach (var (self, other) in new[] { pair, (pair.Item2, pair.Item1) })
					{
						if (self.gameObject.activeInHierarchy)
							Send(self.gameObject, "OnTriggerEnter2D", other);
					}
				}
			}
			touching = now;
		}

		static bool Overlap(Vector2[] a, Vector2[] b)
		{
			foreach (var axis in new[] { a[1] - a[0], a[3] - a[0], b[1] - b[0], b[3] - b[0] })
			{
				var pa = a.Select(p => Vector2.Dot(p, axis)).ToList();
				var pb = b.Select(p => Vector2.Dot(p, axis)).ToList();
				if (pa.Max() < pb.Min() || pb.Max() < pa.Min())
					return false;
			}
			return true;
		}
	}

	class SceneRunner : MonoBehaviour
	{
	}
}
