// Stand-in for the Unity Flurry analytics wrapper's FlurryAgent: no analytics service, each call prints one line.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Calls keep no session state, so events print even before onStartSession or after onEndSession;
/// Instance creates one shared object on first use.
/// </summary>
public class FlurryAgent
{
	private static FlurryAgent s_poInstance = null;

	public static FlurryAgent Instance
	{
		get
		{
			if (s_poInstance == null)
			{
				s_poInstance = new FlurryAgent();
			}
			return s_poInstance;
		}
	}

	public void onStartSession(string apiKey)
	{
		Debug.Log("Flurry: start session " + apiKey);
	}

	public void onEndSession()
	{
		Debug.Log("Flurry: end session");
	}

	public void logEvent(string eventId)
	{
		Debug.Log("Flurry: event " + eventId);
	}

	public void logEvent(string eventId, Dictionary<string, string> parameters)
	{
		StringBuilder poText = new StringBuilder();
		if (parameters != null)
		{
			foreach (KeyValuePair<string, string> oPair in parameters)
			{
				if (poText.Length > 0)
				{
					poText.Append(", ");
				}
				poText.Append(oPair.Key).Append('=').Append(oPair.Value);
			}
		}
		Debug.Log("Flurry: event " + eventId + " {" + poText.ToString() + "}");
	}

	public void onError(string errorId, string message, string errorClass)
	{
		Debug.Log("Flurry: error " + errorId + " [" + errorClass + "] " + message);
	}
}
