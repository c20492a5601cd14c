// Part of the engine stand-in (stands in for Unity's uGUI, UnityEngine.UI, and UnityEngine.Events):
// Text, Image, RawImage, Button, Slider, Scrollbar, InputField and their events. They keep state
// and call listeners; nothing is drawn. The player's commands press, slide and type into them.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.Hosting;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase
	{
		// Listeners added while a scene builds stand for the ones wired in the Inspector: a clone
		// made by Instantiate keeps them; listeners added at run time are not copied.
		internal abstract UnityEventBase CloneForInstantiate();
	}

	public abstract class UnityEventBase<TCall> : UnityEventBase
	{
		readonly List<KeyValuePair<TCall, bool>> calls = new List<KeyValuePair<TCall, bool>>();

		protected void Add(TCall call) { calls.Add(new KeyValuePair<TCall, bool>(call, Host.Building)); }

		protected IEnumerable<TCall> Calls() { foreach (KeyValuePair<TCall, bool> c in calls.ToArray()) yield return c.Key; }

		internal override UnityEventBase CloneForInstantiate()
		{
			UnityEventBase<TCall> copy = (UnityEventBase<TCall>)System.Activator.CreateInstance(GetType(), true);
			foreach (KeyValuePair<TCall, bool> c in calls)
				if (c.Value) copy.calls.Add(c);
			return copy;
		}
	}

	public class UnityEvent : UnityEventBase<UnityAction>
	{
		public void AddListener(UnityAction call) { Add(call); }
		public void Invoke() { foreach (UnityAction call in Calls()) call(); }
	}

	public class UnityEvent<T0> : UnityEventBase<UnityAction<T0>>
	{
		public void AddListener(UnityAction<T0> call) { Add(call); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in Calls()) call(arg0); }
	}
}

namespace UnityEngine.UI
{
	public abstract class Graphic : MonoBehaviour
	{
		public Color color { get; set; } = Color.white;

		internal override bool NeedsRectTransform { get { return true; } }
	}

	public abstract class MaskableGraphic : Graphic
	{
	}

	public class Text : MaskableGraphic
	{
		public string text { get; set; } = string.Empty;
		public Font font { get; set; }
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite { get; set; }
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture { get; set; }
	}

	public struct ColorBlock
	{
		public Color highlightedColor { get; set; }
		public Color disabledColor { get; set; }
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable { get; set; } = true;
		public ColorBlock colors { get; set; } = new ColorBlock
		{
			highlightedColor = new Color(0.9607843f, 0.9607843f, 0.9607843f, 1f),
			disabledColor = new Color(0.7843137f, 0.7843137f, 0.7843137f, 0.5019608f)
		};

		internal override bool NeedsRectTransform { get { return true; } }
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
	}

	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float> { }

		float m_Value;

		public float minValue { get; set; } = 0f;
		public float maxValue { get; set; } = 1f;
		public SliderEvent onValueChanged { get; set; } = new SliderEvent();

		// Clamped to the range; onValueChanged fires when the value changes.
		public float value
		{
			get { return m_Value; }
			set
			{
				float v = Mathf.Clamp(value, minValue, maxValue);
				if (m_Value == v) return;
				m_Value = v;
				onValueChanged.Invoke(v);
			}
		}
	}

	public class Scrollbar : Selectable
	{
		float m_Value;

		public float value { get { return m_Value; } set { m_Value = Mathf.Clamp(value, 0f, 1f); } }
	}

	public class InputField : Selectable
	{
		public class OnChangeEvent : UnityEvent<string> { }
		public class SubmitEvent : UnityEvent<string> { }

		string m_Text = string.Empty;

		public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
		public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();

		// onValueChanged fires when the text changes, from a script too.
		public string text
		{
			get { return m_Text; }
			set
			{
				string v = value ?? string.Empty;
				if (m_Text == v) return;
				m_Text = v;
				onValueChanged.Invoke(v);
			}
		}
	}
}
