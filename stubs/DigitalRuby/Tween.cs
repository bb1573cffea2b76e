/*
 * Replacement of the Tween asset: TweenFactory.Tween moves a float, Vector3 or Color from start
 * to end over the duration in scaled time, calling progress each frame and completion at the end.
 * Tweens run on the current scene and end with it.
 */
using System;
using System.Collections;
using UnityEngine;

namespace DigitalRuby.Tween
{
	public interface ITween<T>
	{
		T CurrentValue { get; }
	}

	public static class TweenScaleFunctions
	{
		public static readonly Func<float, float> Linear = t => t;
		public static readonly Func<float, float> SineEaseIn = t => 1 - (float)Math.Cos(t * Math.PI / 2);
		public static readonly Func<float, float> CubicEaseIn = t => t * t * t;
		public static readonly Func<float, float> QuinticEaseOut = t => 1 - (float)Math.Pow(1 - t, 5);
	}

	class Value<T> : ITween<T>
	{
		public T CurrentValue { get; set; }
	}

	public static class TweenFactory
	{
		/// <summary>
		/// The key is ignored here. In the Tween asset, a new tween with the same key replaces the
		/// running one.
		/// </summary>
		public static ITween<float> Tween(object key, float start, float end, float duration, Func<float, float> scaleFunc, Action<ITween<float>> progress, Action<ITween<float>> completion)
		{
			return Run(start, end, (a, b, t) => a + (b - a) * t, duration, scaleFunc, progress, completion);
		}

		public static ITween<Vector3> Tween(object key, Vector3 start, Vector3 end, float duration, Func<float, float> scaleFunc, Action<ITween<Vector3>> progress, Action<ITween<Vector3>> completion)
		{
			return Run(start, end, Vector3.Lerp, duration, scaleFunc, progress, completion);
		}

		public static ITween<Color> Tween(object key, Color start, Color end, float duration, Func<float, float> scaleFunc, Action<ITween<Color>> progress, Action<ITween<Color>> completion)
		{
			return Run(start, end, Color.Lerp, duration, scaleFunc, progress, completion);
		}

		static ITween<T> Run<T>(T start, T end, Func<T, T, float, T> lerp, float duration, Func<float, float> scaleFunc, Action<ITween<T>> progress, Action<ITween<T>> completion)
		{
			var tween = new Value<T> { CurrentValue = start };
			Engine.Runner.StartCoroutine(Play(tween, start, end, lerp, duration, scaleFunc, progress, completion));
			return tween;
		}

		static IEnumerator Play<T>(Value<T> tween, T start, T end, Func<T, T, float, T> lerp, float duration, Func<float, float> scaleFunc, Action<ITween<T>> progress, Action<ITween<T>> completion)
		{
			for (float elapsed = 0; elapsed < duration; )
			{
				yield return null;
				elapsed += Time.deltaTime;
				tween.CurrentValue = lerp(start, end, scaleFunc(Math.Min(elapsed / duration, 1)));
				progress?.Invoke(tween);
			}
			completion?.Invoke(tween);
		}
	}
}
