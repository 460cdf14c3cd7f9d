/*
 * Serializable location and time fields; TimeOfDay starts at 12, JulianDate at 180.
 */
using System;

[Serializable]
public class CycleParameters {
	public float Latitude;
	public float Longitude;
	public float TimeOfDay = 12.0f;
	public float JulianDate = 180.0f;
}
