// Part of the engine stand-in (stands in for Unity's GameObject): components, activation and
// GameObject.Find among active objects.
using System;
using System.Collections.Generic;
using UnityEngine.Hosting;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> components = new List<Component>();
		[NonSerialized] internal bool activeSelfField = true;
		// A prefab asset: not part of the scene, never active in the hierarchy.
		[NonSerialized] internal bool isAsset;
		[NonSerialized] Transform m_Transform;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			m_Transform = (Transform)Attach(new Transform());
			Host.sceneObjects.Add(this);
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		public int layer { get; set; }

		public bool activeSelf { get { return activeSelfField; } }

		public bool activeInHierarchy
		{
			get
			{
				Transform p = m_Transform.parent;
				return activeSelfField && (p == null ? !isAsset : p.gameObject.activeInHierarchy);
			}
		}

		/// <summary>
		/// Only sets the flag and, when turning on, runs any pending Awake; unlike Unity, this stub
		/// calls no OnEnable or OnDisable.
		/// </summary>
		public void SetActive(bool value)
		{
			if (activeSelfField == value) return;
			activeSelfField = value;
			if (value) Host.Awaken(this);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T found) return found;
			return default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			List<T> found = new List<T>();
			CollectActive(m_Transform, found);
			return found.ToArray();
		}

		static void CollectActive<T>(Transform t, List<T> found)
		{
			if (!t.gameObject.activeInHierarchy) return;
			foreach (Component c in t.gameObject.components)
				if (c is T item) found.Add(item);
			foreach (Transform child in t.children) CollectActive(child, found);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		internal Component AddComponent(Type type)
		{
			if (type == typeof(RectTransform)) return MakeRectTransform();
			if (type == typeof(Transform)) return m_Transform;
			Component c = Attach((Component)Activator.CreateInstance(type, true));
			if (c.NeedsRectTransform) MakeRectTransform();
			if (c is MonoBehaviour b) Host.Awaken(b);
			return c;
		}

		internal Component Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour b) Host.behaviours.Add(b);
			return c;
		}

		// The engine swaps the Transform for a RectTransform when a UI component is added.
		internal RectTransform MakeRectTransform()
		{
			if (m_Transform is RectTransform rt) return rt;
			rt = new RectTransform();
			rt.gameObject = this;
			m_Transform.ReplaceWith(rt);
			components[components.IndexOf(m_Transform)] = rt;
			m_Transform.destroyed = true;
			m_Transform = rt;
			return rt;
		}

		// A name, or a path "a/b" ("/a/b": a is a root); active objects only.
		public static GameObject Find(string name)
		{
			string[] parts = name.TrimStart('/').Split('/');
			foreach (GameObject go in Host.sceneObjects)
			{
				if (go.destroyed || go.name != parts[0] || !go.activeInHierarchy) continue;
				if (name.StartsWith("/") && go.transform.parent != null) continue;
				Transform t = go.transform;
				for (int i = 1; i < parts.Length && t != null; i++)
					t = t.FindActiveChild(parts[i]);
				if (t != null) return t.gameObject;
			}
			return null;
		}
	}
}
