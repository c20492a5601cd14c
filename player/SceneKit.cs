using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Hosting;
using UnityEngine.UI;

// Small builders for scene objects. A scene's Build() makes its objects with these; the scripts'
// Awake and Start run after Build returns, as on a scene load. Other helpers add their own builders
// in their own partial files (e.g. SceneKit.Menus.cs).
public static partial class SceneKit
{
	// An object (with a RectTransform, as UI objects have) under parent, or a root when parent is null.
	public static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		GameObject go = new GameObject(name, typeof(RectTransform));
		if (parent != null) go.transform.SetParent(parent.transform);
		go.SetActive(active);
		return go;
	}

	// An object holding one script.
	public static T Script<T>(string name, GameObject parent = null) where T : MonoBehaviour
	{
		return Obj(name, parent).AddComponent<T>();
	}

	public static Text Text(string name, GameObject parent = null, string text = "")
	{
		Text t = Obj(name, parent).AddComponent<Text>();
		t.text = text;
		return t;
	}

	public static Image Image(string name, GameObject parent = null, Sprite sprite = null)
	{
		Image i = Obj(name, parent).AddComponent<Image>();
		i.sprite = sprite;
		return i;
	}

	// A button (with its Image, as the engine makes one) whose onClick calls onClick.
	public static Button Button(string name, GameObject parent, UnityAction onClick)
	{
		GameObject go = Obj(name, parent);
		go.AddComponent<Image>();
		Button b = go.AddComponent<Button>();
		if (onClick != null) b.onClick.AddListener(onClick);
		return b;
	}

	public static Slider Slider(string name, GameObject parent = null, UnityAction<float> onValueChanged = null)
	{
		Slider s = Obj(name, parent).AddComponent<Slider>();
		if (onValueChanged != null) s.onValueChanged.AddListener(onValueChanged);
		return s;
	}

	// n blank sprites.
	public static Sprite[] Sprites(int n)
	{
		Sprite[] sprites = new Sprite[n];
		for (int i = 0; i < n; i++) sprites[i] = new Sprite { name = "sprite" + i };
		return sprites;
	}

	// Makes go a prefab: out of the scene, to be cloned by Instantiate.
	public static GameObject Prefab(GameObject go)
	{
		return Host.Prefab(go);
	}
}
