// Stands in for the accelerometer calibration helper (global FunkyCalibrate): it keeps the rest reading of
// Input.acceleration and reports the tilt relative to it.
using UnityEngine;
using UnityEngine.Hosting;

public static class FunkyCalibrate
{
	static Vector3 rest;

	static FunkyCalibrate()
	{
		Host.Resetting += delegate { rest = Vector3.zero; };
	}

	public static void RestoreCalibration(Vector3 calibration)
	{
		rest = calibration;
	}

	// The device as it is held now becomes the rest position.
	public static Vector3 Calibrate()
	{
		rest = Input.acceleration;
		return rest;
	}

	public static Vector2 GetAccelerometerXY()
	{
		Vector3 tilt = Input.acceleration - rest;
		return new Vector2(tilt.x, tilt.y);
	}
}
