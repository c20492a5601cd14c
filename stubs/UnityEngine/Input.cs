// Part of the engine stand-in (stands in for Unity's Input, Touch, TouchPhase, KeyCode): reads what
// the host feeds (Host.SetTouch/SetKey/SetMouse/SetAxis), with per-frame edges. Touches drive the
// mouse as the engine's touch-to-mouse simulation does; arrow keys and WASD drive the
// "Horizontal"/"Vertical" axes as the engine's default input settings do.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Hosting;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		None = 0,
		Return = 13,
		Escape = 27,
		Space = 32,
		A = 97,
		D = 100,
		S = 115,
		W = 119,
		KeypadEnter = 271,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		RightControl = 305,
		LeftControl = 306,
		JoystickButton0 = 330,
		JoystickButton1 = 331,
		JoystickButton2 = 332,
		JoystickButton3 = 333
	}

	public static class Input
	{
		// What the host has set, and what the current (and previous) frame sees.
		static readonly SortedDictionary<int, Touch> fed = new SortedDictionary<int, Touch>();
		static readonly HashSet<KeyCode> keysFed = new HashSet<KeyCode>();
		static readonly bool[] mouseFed = new bool[3];
		static Vector2 mouseFedPosition;
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static Touch[] frameTouches = new Touch[0];
		static HashSet<KeyCode> keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>();
		static bool[] mouse = new bool[3], lastMouse = new bool[3];
		static Vector2 mouseAt;
		static string typed = string.Empty;

		public static int touchCount { get { return frameTouches.Length; } }
		public static Touch[] touches { get { return (Touch[])frameTouches.Clone(); } }
		public static Touch GetTouch(int index) { return frameTouches[index]; }

		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !lastKeys.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !keys.Contains(key) && lastKeys.Contains(key); }

		public static Vector3 mousePosition { get { return mouseAt; } }
		public static bool GetMouseButton(int button) { return mouse[button]; }
		public static bool GetMouseButtonDown(int button) { return mouse[button] && !lastMouse[button]; }
		public static bool GetMouseButtonUp(int button) { return !mouse[button] && lastMouse[button]; }

		public static string inputString { get { return typed; } }
		public static Vector3 acceleration { get { return Host.Acceleration; } }
		/// <summary>
		/// Always empty in this stub; the engine lists the names of the connected joysticks.
		/// </summary>
		public static string[] GetJoystickNames() { return new string[0]; }

		/// <summary>
		/// Keys give -1, 0 or 1 at once in this stub, without the sensitivity and gravity smoothing
		/// the engine applies to keyboard axes. An axis name that the host has not set and that is
		/// not listed below gives 0 here, where the engine throws ArgumentException.
		/// </summary>
		public static float GetAxis(string axisName)
		{
			float fedValue;
			if (axes.TryGetValue(axisName, out fedValue) && fedValue != 0f) return fedValue;
			if (axisName == "Horizontal") return Pair(KeyCode.RightArrow, KeyCode.D) - Pair(KeyCode.LeftArrow, KeyCode.A);
			if (axisName == "Vertical") return Pair(KeyCode.UpArrow, KeyCode.W) - Pair(KeyCode.DownArrow, KeyCode.S);
			return 0f;
		}

		static float Pair(KeyCode a, KeyCode b) { return GetKey(a) || GetKey(b) ? 1f : 0f; }

		// Fire1 is left control or the left mouse button, Fire2 and Fire3 the other mouse buttons.
		public static bool GetButtonDown(string buttonName)
		{
			if (buttonName == "Fire1") return GetKeyDown(KeyCode.LeftControl) || GetMouseButtonDown(0);
			if (buttonName == "Fire2") return GetMouseButtonDown(1);
			if (buttonName == "Fire3") return GetMouseButtonDown(2);
			// An unknown button name gives false in this stub, where the engine throws
			// ArgumentException for a button that is not set up in its input settings.
			return false;
		}

		internal static void SetTouch(int fingerId, Vector2 position, TouchPhase phase)
		{
			fed[fingerId] = new Touch { fingerId = fingerId, position = position, phase = phase };
		}

		internal static void ReleaseTouch(int fingerId)
		{
			Touch t;
			if (!fed.TryGetValue(fingerId, out t)) return;
			t.phase = TouchPhase.Ended;
			fed[fingerId] = t;
		}

		internal static void SetKey(KeyCode key, bool down)
		{
			if (down) keysFed.Add(key);
			else keysFed.Remove(key);
		}

		internal static void SetMouse(Vector2 position, int button, bool down)
		{
			mouseFedPosition = position;
			mouseFed[button] = down;
		}

		internal static void SetAxis(string name, float value) { axes[name] = value; }

		internal static void BeginFrame()
		{
			lastKeys = keys;
			keys = new HashSet<KeyCode>(keysFed);
			frameTouches = fed.Values.ToArray();
			lastMouse = mouse;
			mouse = (bool[])mouseFed.Clone();
			mouseAt = mouseFedPosition;
			if (frameTouches.Length > 0)
			{
				Touch first = frameTouches[0];
				mouseAt = first.position;
				mouse[0] |= first.phase != TouchPhase.Ended && first.phase != TouchPhase.Canceled;
			}
			typed = Host.InputString;
			Host.InputString = string.Empty;
		}

		internal static void EndFrame()
		{
			foreach (Touch t in fed.Values.ToArray())
			{
				if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) fed.Remove(t.fingerId);
				else if (t.phase != TouchPhase.Stationary) SetTouch(t.fingerId, t.position, TouchPhase.Stationary);
			}
		}

		internal static void Reset()
		{
			fed.Clear();
			keysFed.Clear();
			axes.Clear();
			for (int i = 0; i < 3; i++) mouseFed[i] = false;
			mouseFedPosition = Vector2.zero;
			frameTouches = new Touch[0];
			keys = new HashSet<KeyCode>();
			lastKeys = new HashSet<KeyCode>();
			mouse = new bool[3];
			lastMouse = new bool[3];
			mouseAt = Vector2.zero;
			typed = string.Empty;
		}
	}
}
