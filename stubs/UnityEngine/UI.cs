/*
 * Stand-in for Unity's UI and events (not rebuilt): texts, images, buttons, toggles and sliders
 * hold their values; a tap on a button fires its listeners and, for a prefab's button, sends its
 * method name upwards from the button.
 */
using System;

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;

		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public float fillAmount = 1;
	}

	public class RawImage : Graphic
	{
		public Texture texture;
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public Events.UnityEvent onClick = new Events.UnityEvent();

		/// <summary>What a tap does; nothing while not interactable.</summary>
		public void Press()
		{
			if (!interactable)
				return;
			onClick.Invoke();
			if (onClick.message != null)
				SendMessageUpwards(onClick.message);
		}
	}

	public class Toggle : Selectable
	{
		public bool isOn;
		public Events.UnityEvent<bool> onValueChanged = new Events.UnityEvent<bool>();
	}

	public class Slider : Selectable
	{
		public float value;
		public Events.UnityEvent<float> onValueChanged = new Events.UnityEvent<float>();
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent
	{
		UnityAction listeners;
		/// <summary>The method a prefab's button sends upwards.</summary>
		internal string message;

		public void AddListener(UnityAction call) { listeners += call; }
		public void Invoke() { listeners?.Invoke(); }
	}

	public class UnityEvent<T0>
	{
		UnityAction<T0> listeners;

		public void AddListener(UnityAction<T0> call) { listeners += call; }
		public void Invoke(T0 arg0) { listeners?.Invoke(arg0); }
	}
}
