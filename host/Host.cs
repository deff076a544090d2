// Plays the engine's part: registers the scene builders, loads the first scene, runs frames and turns the player's
// typed actions into taps, clicks, keys and application messages.
using System;
using System.Globalization;
using UnityEngine;

public static class Host
{
	public static void vStart()
	{
		Scenes.vRegisterAll();
		Application.LoadLevel(Scenes.c_szFirstScene);
		Engine.vRunFrame();
	}

	public static void vRunFrames(int nFrames)
	{
		for (int i = 0; i < nFrames; i++)
		{
			Engine.vRunFrame();
		}
	}

	/// <summary>
	/// Runs one action line; false on quit.
	/// </summary>
	public static bool bRunCommand(string szLine)
	{
		string[] aszWords = szLine.Trim().Split(new char[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (aszWords.Length == 0 || aszWords[0].StartsWith("#"))
		{
			return true;
		}
		string szArg = aszWords.Length > 1 ? aszWords[1].Trim() : string.Empty;
		switch (aszWords[0])
		{
		case "frames":
			vRunFrames(int.Parse(szArg));
			break;
		case "click":
			vClick(szArg);
			break;
		case "tap":
			string[] aszXY = szArg.Split(' ');
			vTap(new Vector2(float.Parse(aszXY[0], CultureInfo.InvariantCulture), float.Parse(aszXY[1], CultureInfo.InvariantCulture)));
			break;
		case "swipe":
			float[] afXY = Array.ConvertAll(szArg.Split(' '), szValue => float.Parse(szValue, CultureInfo.InvariantCulture));
			vSwipe(new Vector2(afXY[0], afXY[1]), new Vector2(afXY[2], afXY[3]));
			break;
		case "key":
			Input.vQueueKey((KeyCode)Enum.Parse(typeof(KeyCode), szArg));
			Engine.vRunFrame();
			break;
		case "focus":
			Engine.vSendApplicationMessage("OnApplicationFocus", bool.Parse(szArg));
			Engine.vRunFrame();
			break;
		case "pause":
			Engine.vSendApplicationMessage("OnApplicationPause", bool.Parse(szArg));
			Engine.vRunFrame();
			break;
		case "show":
			vShow();
			break;
		case "quit":
			return false;
		default:
			Console.WriteLine("Unknown command: " + szLine);
			break;
		}
		return true;
	}

	/// <summary>
	/// A tap on an NGUI button, as UICamera sends it: press, release, click, to the active object of that name or path
	/// whose collider is on.
	/// </summary>
	public static void vClick(string szName)
	{
		GameObject poButton = GameObject.Find(szName);
		if (!poButton || (poButton.collider && !poButton.collider.enabled))
		{
			Console.WriteLine("No button to click: " + szName);
			return;
		}
		poButton.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		poButton.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		poButton.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		Engine.vRunFrame();
	}

	/// <summary>
	/// A touch at a screen point: down for one frame, up the next.
	/// </summary>
	public static void vTap(Vector2 vecPosition)
	{
		UICamera.lastTouchPosition = vecPosition;
		Input.vQueueTouch(vecPosition, TouchPhase.Began);
		Engine.vRunFrame();
		Input.vQueueTouch(vecPosition, TouchPhase.Ended);
		Engine.vRunFrame();
	}

	/// <summary>
	/// A finger drawn from one screen point to another: down, moved, up, a frame each.
	/// </summary>
	public static void vSwipe(Vector2 vecFrom, Vector2 vecTo)
	{
		UICamera.lastTouchPosition = vecFrom;
		Input.vQueueTouch(vecFrom, TouchPhase.Began);
		Engine.vRunFrame();
		Input.vQueueTouch(vecTo, TouchPhase.Moved);
		Engine.vRunFrame();
		Input.vQueueTouch(vecTo, TouchPhase.Ended);
		Engine.vRunFrame();
	}

	/// <summary>
	/// The loaded scenes and whether each is enabled, then every active label with its path and text, and what the
	/// vampire wears in the run: his shown parts (hat, bat) and his clothes' and skin's colours (r,g,b).
	/// </summary>
	public static void vShow()
	{
		foreach (string szScene in Scenes.aszGetNames())
		{
			if (SceneManager.isSceneLoaded(szScene))
			{
				GameObject poRoot = GameObject.Find("/Root_" + szScene);
				Console.WriteLine("scene " + szScene + (poRoot && poRoot.activeInHierarchy ? " enabled" : " disabled"));
			}
		}
		foreach (UnityEngine.Object poObject in UnityEngine.Object.FindObjectsOfType(typeof(UILabel)))
		{
			UILabel poLabel = (UILabel)poObject;
			Console.WriteLine("label " + szGetPath(poLabel.transform) + " = " + poLabel.text);
		}
		Transform poVampMesh = LeVamp.poGetTransform() ? LeVamp.poGetTransform().FindChild("Mesh") : null;
		if (poVampMesh && poVampMesh.gameObject.activeInHierarchy)
		{
			string szParts = string.Empty;
			foreach (Transform poPart in poVampMesh)
			{
				szParts += poPart.gameObject.activeSelf ? poPart.name + " " : string.Empty;
			}
			Material[] aoMaterials = poVampMesh.GetComponent<Renderer>().sharedMaterials;
			Console.WriteLine("vampire " + szParts + "clothes " + szColor(aoMaterials[0].color) + " skin " + szColor(aoMaterials[1].color));
		}
	}

	private static string szColor(Color clrColor)
	{
		return string.Format(CultureInfo.InvariantCulture, "{0:0.##},{1:0.##},{2:0.##}", clrColor.r, clrColor.g, clrColor.b);
	}

	public static string szGetPath(Transform poTransform)
	{
		return poTransform.parent ? szGetPath(poTransform.parent) + "/" + poTransform.name : "/" + poTransform.name;
	}
}
