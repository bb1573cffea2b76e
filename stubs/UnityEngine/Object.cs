/*
 * Stand-in for the Unity engine (not rebuilt): the object model the scripts use. Game objects hold
 * components; a Transform places them in 2D (position, z rotation, scale) under a parent. Adding a
 * script to an active object runs its Awake and OnEnable; (de)activation runs OnEnable/OnDisable
 * and stops the coroutines of the scripts it turns off.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		/// <summary>A destroyed object equals null, as in Unity.</summary>
		public static bool operator ==(Object x, Object y)
		{
			bool xNull = x is null || x.destroyed, yNull = y is null || y.destroyed;
			return xNull || yNull ? xNull && yNull : ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public override bool Equals(object other)
		{
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			// The original is cast to GameObject, so a component, which Unity's Instantiate also
			// clones, reaches Engine.Clone as null.
			return Engine.Clone(original as GameObject) as T;
		}

		/// <summary>Clones at that world place, set before the clone's Awake.</summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return Engine.Clone(original as GameObject, position, rotation) as T;
		}

		public static void Destroy(Object obj)
		{
			// Unity's Destroy also removes a single component; here a component fails the cast
			// with InvalidCastException, as it also does in DontDestroyOnLoad.
			Engine.destroyQueue.Add((GameObject)obj);
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			((GameObject)obj).keep = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, keep, template;
		public Transform transform;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			template = Engine.loadingTemplate;
			if (!template)
				Engine.objects.Add(this);
			AddComponent<Transform>();
		}

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (active == value)
				return;
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy && !template)
				Engine.ActiveChanged(this, value);
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			var component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			if (component is Transform t)
			{
				// A RectTransform replaces the Transform, keeping its place in the hierarchy.
				if (transform != null)
				{
					t.CopyFrom(transform);
					components.Remove(transform);
				}
				transform = t;
				components.Insert(0, t);
				return t;
			}
			components.Add(component);
			if (component is MonoBehaviour b && activeInHierarchy && !template)
				Engine.Enable(b, true);
			return component;
		}

		public void SendMessage(string methodName, object value = null)
		{
			if (!Engine.Send(this, methodName, value))
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void SendMessageUpwards(string methodName, object value = null)
		{
			bool found = false;
			for (var t = transform; t != null; t = t.parent)
				found |= Engine.Send(t.gameObject, methodName, value);
			if (!found)
				Debug.LogError("SendMessageUpwards " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			var path = name.Split('/');
			return Engine.objects.FirstOrDefault(go => go.activeInHierarchy && Engine.PathEnds(go.transform, path));
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public void SendMessage(string methodName, object value = null)
		{
			gameObject.SendMessage(methodName, value);
		}

		public void SendMessageUpwards(string methodName, object value = null)
		{
			gameObject.SendMessageUpwards(methodName, value);
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field here: setting it runs no OnEnable or OnDisable, unlike Unity.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine);
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		/// <summary>
		/// The type is ignored, so AddComponent adds no required component, unlike Unity.
		/// </summary>
		public RequireComponent(Type type)
		{
		}
	}

	public class Transform : Component
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		internal float angle;
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			return children[index];
		}

		internal float worldAngle { get { return angle + (parentTransform == null ? 0 : parentTransform.worldAngle); } }

		public Vector3 lossyScale
		{
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Vector3 eulerAngles
		{
			// The summed angle is not wrapped into 0..360 as Unity's eulerAngles are; a parent at
			// 350 and a child at 20 give 370.
			get { return new Vector3(0, 0, worldAngle); }
			set { angle = value.z - (parentTransform == null ? 0 : parentTransform.worldAngle); }
		}

		public Vector3 localEulerAngles { get { return new Vector3(0, 0, angle); } set { angle = value.z; } }

		public Quaternion rotation { get { return Quaternion.Euler(0, 0, worldAngle); } set { eulerAngles = value.eulerAngles; } }

		public Vector3 TransformPoint(Vector3 point)
		{
			return position + Vector3.RotateZ(Vector3.Scale(lossyScale, point), worldAngle);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			var v = Vector3.RotateZ(point - position, -worldAngle);
			var s = lossyScale;
			return new Vector3(v.x / s.x, v.y / s.y, v.z / s.z);
		}

		public void SetParent(Transform newParent, bool worldPositionStays = true)
		{
			var world = position;
			var worldRotation = worldAngle;
			var scale = lossyScale;
			if (parentTransform != null)
				parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (newParent != null)
				newParent.children.Add(this);
			if (worldPositionStays)
			{
				position = world;
				eulerAngles = new Vector3(0, 0, worldRotation);
				var parentScale = newParent == null ? Vector3.one : newParent.lossyScale;
				localScale = new Vector3(scale.x / parentScale.x, scale.y / parentScale.y, scale.z / parentScale.z);
			}
		}

		public Transform FindChild(string name)
		{
			var t = this;
			foreach (var part in name.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t == null)
					return null;
			}
			return t;
		}

		internal void CopyFrom(Transform other)
		{
			localPosition = other.localPosition;
			localScale = other.localScale;
			angle = other.angle;
			children = other.children;
			parentTransform = other.parentTransform;
			if (parentTransform != null)
				parentTransform.children[parentTransform.children.IndexOf(other)] = this;
			foreach (var child in children)
				child.parentTransform = this;
		}
	}

	public class RectTransform : Transform
	{
	}
}
