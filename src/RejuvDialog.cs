using UnityEngine;

/// <summary>
/// The rejuvenation dialog, under Root_RejuvDialog. Instance is the dialog while it is open
/// (enabled), null otherwise.
/// </summary>
public class RejuvDialog : MonoBehaviour
{
	private static RejuvDialog s_poInstance = null;

	public static RejuvDialog Instance
	{
		get { return s_poInstance; }
	}

	void OnEnable()
	{
		s_poInstance = this;
	}

	void OnDisable()
	{
		if (s_poInstance == this)
		{
			s_poInstance = null;
		}
	}
}
