// The scenes of the game, built in code (there are no scene files): each builder makes the objects that the scene's
// components need, with their inspector values, then activates its root.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	public const string c_szFirstScene = "Startup";

	private static readonly Dictionary<string, Action> s_dictBuilders = new Dictionary<string, Action>();

	public static void vRegisterAll()
	{
		foreach (KeyValuePair<string, Action> kvScene in s_dictBuilders)
		{
			Engine.vRegisterScene(kvScene.Key, kvScene.Value);
		}
	}

	public static IEnumerable<string> aszGetNames()
	{
		return s_dictBuilders.Keys;
	}
}
