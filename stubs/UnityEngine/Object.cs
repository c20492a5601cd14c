// Part of the engine stand-in (stands in for Unity's Object, Component, Behaviour, MonoBehaviour):
// "fake null" comparisons, end-of-frame Destroy, Instantiate, FindObject(s)OfType, Invoke by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Hosting;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] string m_Name = string.Empty;
		// Set at the end of the frame in which Destroy was called (or when the scene is unloaded).
		[NonSerialized] internal bool destroyed;

		public string name
		{
			get { return this is Component c && c.gameObject != null ? c.gameObject.name : m_Name; }
			set { if (this is Component c && c.gameObject != null) c.gameObject.name = value; else m_Name = value; }
		}

		// A destroyed object compares equal to null; one made with new is a plain, live object.
		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// Takes effect at the end of the frame.
		public static void Destroy(Object obj)
		{
			if (!IsNull(obj)) Host.destroyQueue.Add(obj);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Clone(original);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object clone = Clone(original);
			Transform t = clone is GameObject go ? go.transform : ((Component)clone).transform;
			t.position = position;
			t.rotation = rotation;
			return clone;
		}

		// Active objects only.
		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (Component c in Host.ActiveComponents(typeof(T)))
				return (T)(Object)c;
			return null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach (Component c in Host.ActiveComponents(typeof(T)))
				found.Add((T)(Object)c);
			return found.ToArray();
		}

		// Clones a GameObject (or a component's GameObject) with its children and components. Serialized
		// fields are copied; references into the cloned hierarchy point at the clones.
		static Object Clone(Object original)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject root = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CloneTree(root, null, map);
			copy.name = root.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component src && !(src is Transform))
					CopyFields(src, (Component)pair.Value, map);
			Host.Awaken(copy);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(src.name);
			copy.activeSelfField = src.activeSelfField;
			copy.layer = src.layer;
			map[src] = copy;
			if (src.transform is RectTransform) copy.MakeRectTransform();
			copy.transform.CopyPlacement(src.transform);
			if (parent != null) copy.transform.Attach(parent);
			map[src.transform] = copy.transform;
			foreach (Component c in src.components)
				if (!(c is Transform)) map[c] = copy.Attach((Component)Activator.CreateInstance(c.GetType(), true));
			foreach (Transform child in src.transform.children)
				CloneTree(child.gameObject, copy.transform, map);
			return copy;
		}

		// Scripts keep their public and [SerializeField] fields, as the engine serializes them; the
		// stand-in's own components keep all their state.
		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != typeof(Object); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly) continue;
					if (!engine && (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false) || !Serializable(f.FieldType))) continue;
					f.SetValue(dst, CloneValue(f.GetValue(src), map));
				}
			}
		}

		// The kinds of field the engine serializes (others keep the value the clone's constructor gave).
		static bool Serializable(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsGenericType) return false;
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| t.Namespace == "UnityEngine" || t.IsDefined(typeof(SerializableAttribute), false);
		}

		static object CloneValue(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
			if (value is Array a && a.Rank == 1)
			{
				Array copy = (Array)a.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(CloneValue(copy.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(CloneValue(item, map));
				return copy;
			}
			if (value is Events.UnityEventBase e) return e.CloneForInstantiate();
			return value;
		}
	}

	public class Component : Object
	{
		[NonSerialized] GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } internal set { m_GameObject = value; } }
		public Transform transform { get { return m_GameObject == null ? null : m_GameObject.transform; } }

		public T GetComponent<T>() { return m_GameObject == null ? default(T) : m_GameObject.GetComponent<T>(); }

		// UI components turn their GameObject's Transform into a RectTransform when added.
		internal virtual bool NeedsRectTransform { get { return false; } }
	}

	public class Behaviour : Component
	{
		bool m_Enabled = true;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

		internal bool isActiveAndEnabled { get { return m_Enabled && gameObject != null && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken;
		[NonSerialized] internal bool started;

		// Calls the method of that name (private ones too) after time seconds of scaled time.
		public void Invoke(string methodName, float time)
		{
			if (Host.FindMethod(GetType(), methodName, Type.EmptyTypes) == null)
			{
				Host.Print("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
				return;
			}
			Host.invokes.Add(new Host.PendingInvoke(this, methodName, Host.scaledTime + time));
		}

		public void CancelInvoke(string methodName)
		{
			Host.invokes.RemoveAll(i => i.target == this && i.method == methodName);
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}
}
