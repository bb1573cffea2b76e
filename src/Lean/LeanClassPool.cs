/*
 * Keeps a static list of reusable instances for each type T. Despawn appends an instance and Spawn
 * removes one and returns it, running the optional callback on it.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Lean
{
	public static class LeanClassPool<T>
		where T : class
	{
		static private List<T> cache = new List<T>();

		public static T Spawn()
		{
			return Spawn(null, null);
		}
		
		public static T Spawn(System.Action<T> onSpawn)
		{
			return Spawn(null, onSpawn);
		}
		
		public static T Spawn(System.Predicate<T> match)
		{
			return Spawn(match, null);
		}
		
		public static T Spawn(System.Predicate<T> match, System.Action<T> onSpawn)
		{
			// Without a predicate the last cached item is taken. When the cache is empty the index
			// is -1 and Spawn returns null, which it also does when no item matches.
			var index = match != null ? cache.FindIndex(match) : cache.Count - 1;
		
			if (index >= 0)
			{
				var instance = cache[index];

				cache.RemoveAt(index);

				if (onSpawn != null) onSpawn(instance);
				
				return instance;
			}
			
			return null;
		}
		
		public static void Despawn(T instance)
		{
			Despawn(instance, null);
		}

		public static void Despawn(T instance, System.Action<T> onDespawn)
		{
			if (instance != null)
			{
				if (onDespawn != null) onDespawn(instance);

				cache.Add(instance);
			}
		}
	}
}
