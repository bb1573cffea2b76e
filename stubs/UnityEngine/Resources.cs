/*
 * Stand-in for Unity's Resources (not rebuilt): a prefab is the text file Resources/PATH.txt beside
 * the program. One object a line, a tab a level; a line is the object's name, then component type
 * names added in order, then member=value settings for the last added component that has that
 * member, else the Transform. The template stays outside the scene until it is instantiated.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
	/// <summary>
	/// Reads a prefab's text file once per path into a GameObject tree, adding each line's
	/// components and settings and parenting it under the last object one tab shallower, and caches
	/// the root.
	/// </summary>
	public static class Resources
	{
		static Dictionary<string, GameObject> loaded = new Dictionary<string, GameObject>();
		static Dictionary<string, Type> types;

		public static T Load<T>(string path) where T : Object
		{
			if (!loaded.TryGetValue(path, out var prefab))
				loaded[path] = prefab = Read(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt"));
			return prefab as T;
		}

		static GameObject Read(string file)
		{
			var levels = new List<GameObject>();
			Engine.loadingTemplate = true;
			foreach (var line in File.ReadAllLines(file).Where(l => l.Trim().Length > 0))
			{
				int depth = line.Length - line.TrimStart('\t').Length;
				var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
				var go = new GameObject(words[0]);
				var added = new List<Component> { go.transform };
				foreach (var word in words.Skip(1))
				{
					int eq = word.IndexOf('=');
					if (eq < 0)
						added.Add(go.AddComponent(FindType(word)));
					else
						Set(added, word.Substring(0, eq), word.Substring(eq + 1));
				}
				if (depth > 0)
					go.transform.SetParent(levels[depth - 1].transform, false);
				levels.RemoveRange(depth, levels.Count - depth);
				levels.Add(go);
			}
			Engine.loadingTemplate = false;
			return levels[0];
		}

		static Type FindType(string name)
		{
			types ??= AppDomain.CurrentDomain.GetAssemblies().Where(a => a.GetReferencedAssemblies().Any(r => r.Name == typeof(Object).Assembly.GetName().Name) || a == typeof(Object).Assembly)
				.SelectMany(a => a.GetTypes()).Where(t => typeof(Component).IsAssignableFrom(t)).GroupBy(t => t.Name).ToDictionary(g => g.Key, g => g.First());
			return types[name];
		}

		static void Set(List<Component> added, string member, string value)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public;
			var target = added.Last(c => c.GetType().GetField(member, flags) != null || c.GetType().GetProperty(member, flags) != null || c is Transform);
			var field = target.GetType().GetField(member, flags);
			var property = target.GetType().GetProperty(member, flags);
			var type = field?.FieldType ?? property.PropertyType;
			if (type == typeof(UnityEvent))
			{
				((UnityEvent)field.GetValue(target)).message = value;
				return;
			}
			var numbers = value.Split(',').Select(n => float.TryParse(n, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : 0).ToArray();
			object converted =
				type == typeof(bool) ? value == "true" :
				type == typeof(int) ? (int)numbers[0] :
				type == typeof(float) ? numbers[0] :
				type == typeof(Vector2) ? new Vector2(numbers[0], numbers[1]) :
				type == typeof(Vector3) ? new Vector3(numbers[0], numbers[1], numbers[2]) :
				type == typeof(Color) ? new Color(numbers[0], numbers[1], numbers[2], numbers[3]) :
				type == typeof(Sprite) ? new Sprite(new Vector2(numbers[0], numbers[1])) : (object)value;
			if (field != null)
				field.SetValue(target, converted);
			else
				property.SetValue(target, converted);
		}
	}
}
