// Part of the engine stand-in (stands in for Unity's assets and rendering/audio components):
// Material, Texture, Texture2D, TextAsset, Sprite, Font, AudioClip, AudioSource, Camera, Animation,
// Animator, GUIText, TextMesh, ParticleSystem, Renderer, LayerMask, TextAnchor. Nothing is drawn or
// played: these only keep the state the scripts set.

namespace UnityEngine
{
	public class Material : Object
	{
		// Stands in for a material asset (scene builders make the prefab's material with it).
		public Material() { color = Color.white; }

		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
		}

		public Color color { get; set; }
		public Texture mainTexture { get; set; }
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public sealed class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class TextAsset : Object
	{
		readonly string m_Text;

		internal TextAsset(string text) { m_Text = text; }

		public string text { get { return m_Text; } }
	}

	// A blank sprite: scene builders make them with new Sprite().
	public sealed class Sprite : Object
	{
	}

	public sealed class Font : Object
	{
		public Font() { }
		public Font(string name) { this.name = name; }
	}

	public sealed class AudioClip : Object
	{
		public float length { get; internal set; }
	}

	public sealed class AudioSource : Behaviour
	{
		bool m_Playing;

		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public int priority { get; set; } = 128;
		public float volume { get; set; } = 1f;
		public bool isPlaying { get { return m_Playing && clip != null; } }

		public void Play() { m_Playing = true; }
		public void Stop() { m_Playing = false; }
	}

	public sealed class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;

		// The first active camera.
		public static Camera main { get { return Object.FindObjectOfType<Camera>(); } }
	}

	// Play records the clip or state name (lastPlayed, the stand-in's record); nothing moves.
	public sealed class Animation : Behaviour
	{
		public string lastPlayed { get; private set; }

		public bool Play(string animation)
		{
			lastPlayed = animation;
			return true;
		}
	}

	public class Animator : Behaviour
	{
		public string lastPlayed { get; private set; }

		public void Play(string stateName) { lastPlayed = stateName; }
	}

	public sealed class GUIText : Behaviour
	{
		public string text { get; set; }
	}

	public sealed class TextMesh : Component
	{
		public string text { get; set; }
	}

	public sealed class ParticleSystem : Component
	{
	}

	public class Renderer : Component
	{
		public int sortingOrder { get; set; }
	}

	public struct LayerMask
	{
		// The engine's built-in layers and the project's "GUI" layer (the first user layer).
		public static int NameToLayer(string layerName)
		{
			switch (layerName)
			{
				case "Default": return 0;
				case "TransparentFX": return 1;
				case "Ignore Raycast": return 2;
				case "Water": return 4;
				case "UI": return 5;
				case "GUI": return 8;
				default: return -1;
			}
		}
	}

	public enum TextAnchor
	{
		UpperLeft = 0,
		UpperCenter = 1,
		UpperRight = 2,
		MiddleLeft = 3,
		MiddleCenter = 4,
		MiddleRight = 5,
		LowerLeft = 6,
		LowerCenter = 7
	}
}
