/*
 * Serializable night settings: haziness 0.5, black colors, clear cloud color.
 */
using System;
using UnityEngine;

[Serializable]
public class NightParameters {
	public float Haziness = 0.5f;
	public Color Color = Color.black;
	public Color HazeColor = Color.black;
	public Color CloudColor = Color.clear;
}
