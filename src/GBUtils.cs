using UnityEngine;

/// <summary>
/// Shared helpers: resource loading, sprite manager copies, maths on angles and vectors, and
/// parsing of values stored in the XML data. Angles are in degrees, clockwise from "up" in the
/// game's y-down space, so (0,-1) is 0 and (1,0) is 90.
/// </summary>
public static class GBUtils
{
	// loads a texture by its Resources path without extension; null for no path or a missing file
	public static Texture LoadTexture(string path)
	{
		if (string.IsNullOrEmpty(path))
			return null;

		return Resources.Load(path, typeof(Texture2D)) as Texture;
	}

	// loads a text file by its Resources path without extension; a texture of the same name is not taken
	public static TextAsset LoadTextFile(string path)
	{
		if (string.IsNullOrEmpty(path))
			return null;

		return Resources.Load(path, typeof(TextAsset)) as TextAsset;
	}

	/// <summary>
	/// Makes a new sprite manager from the prefab with its own copy of the material, so that each
	/// copy can take its own texture. Returns null without a prefab.
	/// </summary>
	public static LinkedSpriteManager CopySpriteManager(int allocBlockSize, LinkedSpriteManager spriteManagerPrefab, Material spriteMaterialPrefab)
	{
		if (spriteManagerPrefab == null)
			return null;

		LinkedSpriteManager spriteManager = UnityEngine.Object.Instantiate(spriteManagerPrefab);
		if (spriteManager != null)
		{
			spriteManager.material = new Material(spriteMaterialPrefab);
			spriteManager.allocBlockSize = allocBlockSize;
		}

		return spriteManager;
	}

	// adds a quad that follows client; null when there is no manager or no client
	public static Sprite2 AddSpriteToSpriteManager(LinkedSpriteManager spriteManager, GameObject client)
	{
		if (spriteManager == null || client == null)
			return null;

		return spriteManager.AddSprite(client);
	}

	/// <summary>
	/// Maps value from the range inMin..inMax onto outMin..outMax, clamped to the output range.
	/// Either range may run backwards: Lerp(0.25, 1, 0, 0, 100) gives 75.
	/// </summary>
	public static float Lerp(float value, float inMin, float inMax, float outMin, float outMax)
	{
		float t = Mathf.Clamp((value - inMin) / (inMax - inMin), 0f, 1f);
		return outMin + (outMax - outMin) * t;
	}

	// eases 0..1 in and out along half a cosine wave
	public static float BellCurveInterpolate(float t)
	{
		return (1f - Mathf.Cos(t * Mathf.PI)) * 0.5f;
	}

	// turns v by degrees the same way Quaternion.Euler(0, 0, degrees) turns a sprite
	public static Vector2 RotateVector(Vector2 v, float degrees)
	{
		float radians = degrees * Mathf.Deg2Rad;
		float sin = Mathf.Sin(radians);
		float cos = Mathf.Cos(radians);
		return new Vector2(v.x * cos - v.y * sin, v.x * sin + v.y * cos);
	}

	// angle of v in 0..360
	public static float GetAngleFromVector(Vector2 v)
	{
		float angle = (float)System.Math.Atan2(v.x, -v.y) * Mathf.Rad2Deg;
		if (angle < 0f)
			angle += 360f;
		return angle;
	}

	// unit vector at the angle, the inverse of GetAngleFromVector
	public static Vector2 GetVectorFromAngle(float degrees)
	{
		float radians = degrees * Mathf.Deg2Rad;
		return new Vector2(Mathf.Sin(radians), -Mathf.Cos(radians));
	}

	// signed angle (-180..180) that RotateVector turns from by to point along to
	public static float GetAngleBetween(Vector2 from, Vector2 to)
	{
		return (float)System.Math.Atan2(from.x * to.y - from.y * to.x, from.x * to.x + from.y * to.y) * Mathf.Rad2Deg;
	}

	/// <summary>
	/// Tests the segment a1-a2 against the segment b1-b2. On a hit, intersection is the crossing
	/// point; parallel segments never hit.
	/// </summary>
	public static bool LineSegmentIntersection(Vector2 a1, Vector2 a2, Vector2 b1, Vector2 b2, out Vector2 intersection)
	{
		intersection = Vector2.zero;

		Vector2 a = a2 - a1;
		Vector2 b = b2 - b1;
		float denominator = a.x * b.y - a.y * b.x;
		if (denominator == 0f)
			return false;

		Vector2 c = b1 - a1;
		float ta = (c.x * b.y - c.y * b.x) / denominator;
		float tb = (c.x * a.y - c.y * a.x) / denominator;
		if (ta < 0f || ta > 1f || tb < 0f || tb > 1f)
			return false;

		intersection = a1 + a * ta;
		return true;
	}

	// only this one overload: GBDpad passes a Vector3 and a Vector2
	public static float SqrDistance(Vector2 a, Vector2 b)
	{
		return (a - b).sqrMagnitude;
	}

	// rounds halves up, so 15.5 gives 16
	public static float Round(float value)
	{
		return Mathf.Floor(value + 0.5f);
	}

	public static bool Approximately(float a, float b, float epsilon)
	{
		return Mathf.Abs(a - b) < epsilon;
	}

	// reads "x,y"; brackets and spaces around the numbers are allowed, e.g. "(1.5, -2)"
	public static Vector2 ReadVector2FromString(string s)
	{
		float[] values = ReadFloats(s);
		return new Vector2(values.Length > 0 ? values[0] : 0f, values.Length > 1 ? values[1] : 0f);
	}

	// reads "r,g,b" or "r,g,b,a" with each part from 0 to 1; alpha defaults to 1
	public static Color ReadColourFromString(string s)
	{
		float[] values = ReadFloats(s);
		return new Color(values[0], values[1], values[2], values.Length > 3 ? values[3] : 1f);
	}

	private static float[] ReadFloats(string s)
	{
		string[] parts = s.Trim('(', ')', ' ').Split(new char[] { ',', ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
		float[] values = new float[parts.Length];
		for (int i = 0; i < parts.Length; i++)
			values[i] = float.Parse(parts[i], System.Globalization.CultureInfo.InvariantCulture);
		return values;
	}
}
