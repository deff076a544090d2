using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This script makes it possible to see Debug.Log calls produced by your code.
/// </summary>

[AddComponentMenu("NGUI/Internal/Debug")]
public class NGUIDebug : MonoBehaviour
{
	static List<string> mLines = new List<string>();
	static NGUIDebug mInstance = null;

	/// <summary>
	/// Log the specified text.
	/// </summary>

	static public void Log (string text)
	{
		if (Application.isPlaying)
		{
			// Trims before adding, so at most 21 lines are kept: with 21 stored, one is dropped
			// and one added.
			if (mLines.Count > 20) mLines.RemoveAt(0);
			mLines.Add(text);

			// Created on the first play-mode log and kept across scene loads so OnGUI keeps
			// drawing.
			if (mInstance == null)
			{
				GameObject go = new GameObject("_NGUI Debug");
				mInstance = go.AddComponent<NGUIDebug>();
				DontDestroyOnLoad(go);
			}
		}
		else Debug.Log(text);
	}

	/// <summary>
	/// Draws only the rectangle at the box's center depth, in red, ignoring its z extent.
	/// </summary>
	static public void DrawBounds (Bounds b)
	{
		Vector3 center = b.center;
		Vector3 v0 = center - b.extents;
		Vector3 v1 = center + b.extents;

		Debug.DrawLine(new Vector3(v0.x, v0.y, center.z), new Vector3(v1.x, v0.y, center.z), Color.red);
		Debug.DrawLine(new Vector3(v0.x, v0.y, center.z), new Vector3(v0.x, v1.y, center.z), Color.red);
		Debug.DrawLine(new Vector3(v1.x, v0.y, center.z), new Vector3(v1.x, v1.y, center.z), Color.red);
		Debug.DrawLine(new Vector3(v0.x, v1.y, center.z), new Vector3(v1.x, v1.y, center.z), Color.red);
	}

	/// <summary>
	/// Display the log on the screen.
	/// </summary>

	void OnGUI ()
	{
		for (int i = 0, imax = mLines.Count; i < imax; ++i)
			GUILayout.Label(mLines[i]);
	}
}
