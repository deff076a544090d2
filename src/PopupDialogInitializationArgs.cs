/*
 * Carries a popup's message plus, for each of three button slots, its label, callback name,
 * receiver object and delegate.
 */
using UnityEngine;

public class PopupDialogInitializationArgs
{
	public const int c_numButtons = 3;
	public string message = string.Empty;
	public string[] buttonTexts = new string[c_numButtons];
	public string[] buttonCallbacks = new string[c_numButtons];
	public GameObject[] buttonEventReceivers = new GameObject[c_numButtons];
	public Callback[] buttonDelegates = new Callback[c_numButtons];
}
