using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// The player's commands, one a line. PATH is an object's name or the end of its path ("a/b"); only
// what is shown (active) can be used. A PATH or TEXT with spaces may be put in double quotes.
//   wait S          run frames for S seconds
//   click PATH      press a Button (its onClick, if interactable, its image shown and its scale not zero)
//   slide PATH V    set a Slider's value
//   type PATH TEXT  type into an InputField, then end the edit
//   touch X Y S     hold a touch at screen X,Y (origin bottom-left) for S seconds, then release;
//                   touch X Y S X2 Y2 drags it to X2,Y2 over the S seconds
//   key KEY S       hold a key (a KeyCode name) for S seconds
//   touch ... & key ... & touch ...   hold several fingers and keys at once, each for its own S
//   show            the scene, its active Texts, Sliders and Buttons; in a match also the ball
//                   and the controlled player
//   prefs           every PlayerPrefs key and value
//   quit            quit the application
public static class Commands
{
	// Runs one command line; returns what it has to show ("" when nothing).
	public static string Execute(string line)
	{
		List<string> args = Split(line);
		if (args.Count == 0 || args[0].StartsWith("#")) return string.Empty;
		string rest = string.Join(" ", args.Skip(1));
		float s;
		if (args[0] == "touch" || args[0] == "key") return Hold(line.Split('&'));
		switch (args[0])
		{
			case "wait":
				if (args.Count != 2 || !Number(args[1], out s)) return "usage: wait S";
				Host.Run(s);
				return string.Empty;
			case "click":
				if (args.Count < 2) return "usage: click PATH";
				return Use<Button>(rest, b => b.onClick.Invoke());
			case "slide":
				if (args.Count < 3 || !Number(args[args.Count - 1], out s)) return "usage: slide PATH V";
				return Use<Slider>(string.Join(" ", args.Skip(1).Take(args.Count - 2)), sl => sl.value = s);
			case "type":
				if (args.Count < 2) return "usage: type PATH TEXT";
				string text = string.Join(" ", args.Skip(2));
				return Use<InputField>(args[1], f =>
				{
					Host.InputString = text;
					f.text = text;
					f.onEndEdit.Invoke(f.text);
				});
			case "show":
				return Show();
			case "prefs":
				return string.Join("\n", Host.AllPrefs().Select(p => p.Key + " = " + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
			case "quit":
				Host.Quit();
				return string.Empty;
			default:
				return "unknown command: " + args[0];
		}
	}

	// Uses the first active T at path as a player would (not when it is not interactable), then
	// lets the frame in which that happened run to its end.
	static string Use<T>(string path, Action<T> use) where T : Selectable
	{
		T target = Object.FindObjectsOfType<T>().FirstOrDefault(c => Matches(c.transform, path));
		if (target == null) return "no " + typeof(T).Name + " " + path + " is shown";
		if (!target.interactable) return path + " is not interactable";
		if (Hidden(target)) return path + " is hidden";
		Host.Safely(() => use(target));
		Host.Step();
		return string.Empty;
	}

	// A finger (finger >= 0) or a key held for some seconds; a finger may move from one place to another.
	class Held
	{
		public int finger = -1;
		public KeyCode key;
		public Vector2 from, to;
		public int frames;
	}

	// touch and key, alone or several at once ("touch X Y S & key KEY S"): all go down in the same
	// frame and each is let go after its own seconds; then one more frame runs.
	static string Hold(string[] parts)
	{
		List<Held> held = new List<Held>();
		foreach (string part in parts)
		{
			List<string> args = Split(part);
			Held h = new Held();
			float x, y, s, x2 = 0, y2 = 0;
			if (args.Count > 0 && args[0] == "touch")
			{
				bool drag = args.Count == 6 && Number(args[4], out x2) && Number(args[5], out y2);
				if ((args.Count != 4 && !drag) || !Number(args[1], out x) || !Number(args[2], out y) || !Number(args[3], out s)) return "usage: touch X Y S [X2 Y2]";
				h.finger = held.Count(o => o.finger >= 0);
				h.from = new Vector2(x, y);
				h.to = drag ? new Vector2(x2, y2) : h.from;
			}
			else if (args.Count > 0 && args[0] == "key")
			{
				if (args.Count != 3 || !Number(args[2], out s)) return "usage: key KEY S";
				if (!Enum.TryParse(args[1], true, out h.key)) return "unknown key " + args[1];
			}
			else return "only touch and key can be held together";
			h.frames = Math.Max(1, (int)Math.Round(s / Host.FrameStep));
			held.Add(h);
		}
		foreach (Held h in held)
			if (h.finger >= 0) Host.SetTouch(h.finger, h.from, TouchPhase.Began);
			else Host.SetKey(h.key, true);
		for (int i = 1; i <= held.Max(h => h.frames); i++)
		{
			Host.Step();
			foreach (Held h in held.Where(h => i <= h.frames))
			{
				if (h.finger >= 0 && h.from != h.to)
				{
					// A drag: the finger moves in a straight line over its seconds.
					float f = (float)i / h.frames;
					Host.SetTouch(h.finger, new Vector2(h.from.x + (h.to.x - h.from.x) * f, h.from.y + (h.to.y - h.from.y) * f), TouchPhase.Moved);
				}
				if (i < h.frames) continue;
				if (h.finger >= 0) Host.ReleaseTouch(h.finger);
				else Host.SetKey(h.key, false);
			}
		}
		Host.Step();
		return string.Empty;
	}

	static string Show()
	{
		StringBuilder sb = new StringBuilder();
		sb.Append("scene ").Append(Application.loadedLevelName).Append(" (").Append(Application.loadedLevel).Append(')');
		foreach (Text t in Object.FindObjectsOfType<Text>())
			if (t.enabled) sb.Append("\ntext ").Append(PathOf(t.transform)).Append(": ").Append(t.text.Replace("\n", "\\n"));
		// In a match, what the pitch shows: the ball, and the player under the control marker.
		MainGame game = Object.FindObjectOfType<MainGame>();
		if (game != null && game.Ball != null)
		{
			sb.Append("\nball at ").Append(At(game.Ball.pos));
			GBSprite c = game.ControlPlayer;
			if (c != null)
				sb.Append("\ncontrolled ").Append(c.type).Append(" at ").Append(At(c.pos)).Append(' ').Append(c.state)
					.Append(c == game.BallPlayer ? " with the ball" : string.Empty);
		}
		foreach (Slider sl in Object.FindObjectsOfType<Slider>())
			sb.Append("\nslider ").Append(PathOf(sl.transform)).Append(": ").Append(sl.value.ToString("0.00", CultureInfo.InvariantCulture));
		foreach (Button b in Object.FindObjectsOfType<Button>())
			sb.Append("\nbutton ").Append(PathOf(b.transform)).Append(b.interactable ? string.Empty : " (not interactable)")
				.Append(Hidden(b) ? " (hidden)" : string.Empty);
		return sb.ToString();
	}

	// A control whose own image is switched off, or that is shrunk to nothing (it or a parent at zero
	// scale), is not drawn, so a touch cannot reach it.
	static bool Hidden(Component control)
	{
		Image image = control.GetComponent<Image>();
		if (image != null && !image.enabled) return true;
		for (Transform t = control.transform; t != null; t = t.parent)
			if (t.localScale.x == 0f || t.localScale.y == 0f) return true;
		return false;
	}

	static string At(Vector2 pos)
	{
		return string.Format(CultureInfo.InvariantCulture, "{0:0},{1:0}", pos.x, pos.y);
	}

	static bool Matches(Transform t, string path)
	{
		string p = PathOf(t);
		return p == path || p.EndsWith("/" + path);
	}

	static string PathOf(Transform t)
	{
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}

	static bool Number(string s, out float value)
	{
		return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
	}

	// Words, with "double quoted" runs kept whole.
	static List<string> Split(string line)
	{
		List<string> words = new List<string>();
		StringBuilder word = null;
		bool quoted = false;
		foreach (char c in line.Trim())
		{
			if (c == '"') { quoted = !quoted; word = word ?? new StringBuilder(); continue; }
			if (char.IsWhiteSpace(c) && !quoted)
			{
				if (word != null) words.Add(word.ToString());
				word = null;
				continue;
			}
			(word = word ?? new StringBuilder()).Append(c);
		}
		if (word != null) words.Add(word.ToString());
		return words;
	}
}
