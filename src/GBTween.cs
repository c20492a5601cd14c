using UnityEngine;

/// <summary>
/// Easing curves: t is the time so far, b the start value, c the change from the start value and
/// d the duration, so t = 0 gives b and t = d gives b + c.
/// </summary>
public static class GBTween
{
	public static float LinearEaseNone(float t, float b, float c, float d)
	{
		return c * t / d + b;
	}

	// fast at the start, slowing to a stop
	public static float QuadEaseOut(float t, float b, float c, float d)
	{
		t /= d;
		return -c * t * (t - 2f) + b;
	}

	// very fast at the start, then creeping up on the end value
	public static float ExpoEaseOut(float t, float b, float c, float d)
	{
		if (t >= d)
			return b + c;

		return c * (1f - Mathf.Pow(2f, -10f * t / d)) + b;
	}
}
