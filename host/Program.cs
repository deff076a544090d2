// The start of the game outside the engine: the first scene, then the player's actions from standard input.
using System;
using UnityEngine;

public static class Program
{
	public static int Main(string[] aszArgs)
	{
		Host.vStart();
		string szLine;
		while ((szLine = Console.ReadLine()) != null)
		{
			if (!Host.bRunCommand(szLine))
			{
				break;
			}
		}
		// Leaving the game loses the focus, as closing the app does on the phone.
		Engine.vSendApplicationMessage("OnApplicationFocus", false);
		return 0;
	}
}
