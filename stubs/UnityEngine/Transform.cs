// Part of the engine stand-in (stands in for Unity's Transform and RectTransform): the hierarchy,
// child lookup by name or path, and positions (local plus parent; rotation and scale are recorded).
using System;
using System.Collections.Generic;
using UnityEngine.Hosting;

namespace UnityEngine
{
	public class Transform : Component
	{
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();
		[NonSerialized] Transform m_Parent;
		Vector3 m_LocalPosition;
		Quaternion m_Rotation = Quaternion.identity;
		Vector3 m_LocalScale = Vector3.one;

		internal Transform() { }

		public Transform parent
		{
			get { return m_Parent; }
			set { SetParent(value); }
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		// Keeps the world position, as the engine's SetParent(parent) does.
		public void SetParent(Transform parent)
		{
			Vector3 world = position;
			Attach(parent);
			position = world;
			Host.Awaken(gameObject);
		}

		internal void Attach(Transform parent)
		{
			if (m_Parent != null) m_Parent.children.Remove(this);
			m_Parent = parent;
			if (parent != null) parent.children.Add(this);
		}

		public void SetSiblingIndex(int index)
		{
			if (m_Parent == null) return;
			m_Parent.children.Remove(this);
			m_Parent.children.Insert(Math.Max(0, Math.Min(index, m_Parent.children.Count)), this);
		}

		// A child by name, or a path "a/b" below this one; active or not.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in t.children)
					if (child.name == part) { next = child; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		public Transform FindChild(string name) { return Find(name); }

		internal Transform FindActiveChild(string name)
		{
			foreach (Transform child in children)
				if (child.name == name && child.gameObject.activeSelf) return child;
			return null;
		}

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }

		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.position + m_LocalPosition; }
			set { m_LocalPosition = m_Parent == null ? value : value - m_Parent.position; }
		}

		public Quaternion rotation { get { return m_Rotation; } set { m_Rotation = value; } }

		public Vector3 eulerAngles
		{
			get { return m_Rotation.ToEuler(); }
			set { m_Rotation = Quaternion.Euler(value); }
		}

		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

		internal virtual void CopyPlacement(Transform src)
		{
			m_LocalPosition = src.m_LocalPosition;
			m_Rotation = src.m_Rotation;
			m_LocalScale = src.m_LocalScale;
		}

		// Puts t (a RectTransform) in this one's place in the hierarchy.
		internal void ReplaceWith(Transform t)
		{
			t.CopyPlacement(this);
			t.m_Parent = m_Parent;
			if (m_Parent != null) m_Parent.children[m_Parent.children.IndexOf(this)] = t;
			t.children.AddRange(children);
			foreach (Transform child in children) child.m_Parent = t;
			children.Clear();
			m_Parent = null;
		}
	}

	public sealed class RectTransform : Transform
	{
		Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
		Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
		Vector2 m_AnchoredPosition;
		Vector2 m_SizeDelta = new Vector2(100f, 100f);
		static readonly Vector2 pivot = new Vector2(0.5f, 0.5f);

		internal RectTransform() { }

		public Vector2 anchorMin { get { return m_AnchorMin; } set { m_AnchorMin = value; } }
		public Vector2 anchorMax { get { return m_AnchorMax; } set { m_AnchorMax = value; } }
		public Vector2 anchoredPosition { get { return m_AnchoredPosition; } set { m_AnchoredPosition = value; } }
		public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }

		// The engine's rect: size = sizeDelta + anchor span * parent size, around the centre pivot.
		// The setter is the stand-in's: scene builders give a rect its size with it (sizeDelta follows).
		public Rect rect
		{
			get
			{
				Vector2 size = m_SizeDelta + Span();
				return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
			}
			set { m_SizeDelta = new Vector2(value.width, value.height) - Span(); }
		}

		Vector2 Span()
		{
			Rect p = parent is RectTransform rt ? rt.rect : new Rect(0f, 0f, Screen.width, Screen.height);
			return new Vector2((m_AnchorMax.x - m_AnchorMin.x) * p.width, (m_AnchorMax.y - m_AnchorMin.y) * p.height);
		}

		internal override void CopyPlacement(Transform src)
		{
			base.CopyPlacement(src);
			if (!(src is RectTransform r)) return;
			m_AnchorMin = r.m_AnchorMin;
			m_AnchorMax = r.m_AnchorMax;
			m_AnchoredPosition = r.m_AnchoredPosition;
			m_SizeDelta = r.m_SizeDelta;
		}
	}
}
