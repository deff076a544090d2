/*
 * Fades a full-screen overlay sprite in and out by driving its NGUI TweenColor. Static calls act
 * on a singleton that is set in Start, so any fade requested before Start has run does nothing. A
 * fade out tweens the sprite from clear to the target color, and a fade in tweens from a color
 * back to clear. When the tween ends, it calls callWhenFinished on eventReceiver. By default, a
 * fade to black calls FadeFromBlackDefaultCallback, so the screen goes black and then clears
 * again.
 */
using UnityEngine;

[RequireComponent (typeof(UISprite))]
[RequireComponent (typeof(TweenColor))]
public class FullscreenFade : MonoBehaviour
{

	// Constants
	// -----------------------------------
	private const string	c_szAARScene				= "AAR";
	private const string	c_szMissionCompleteScreenScene	= "MissionCompleteScreen";


	// Member vars
	// -----------------------------------
	//Singleton Instance
	private static FullscreenFade s_poSingleton = null;

	/// <summary>
	/// Inspector toggle: setting it true starts one fade to black on the next Update and then
	/// clears the flag.
	/// </summary>
	public bool		m_test;
	
	public float m_defaultFadeOutDuration		= 1.0f;
	public float m_defaultFadeInDuration		= 0.5f;
	private UISprite m_sprite;
	private TweenColor m_tween;


	// Static functions
	// -----------------------------------
	
	//Get the singleton instance
	public static FullscreenFade poGetInstance(){
		return s_poSingleton;
	}
	
	/// <summary>
	/// A duration of zero or less falls back to m_defaultFadeOutDuration, so FadeTo(Color.black, 0,
	/// ...) runs for 1 second. Reset restarts the tween from its new from color.
	/// </summary>
	public static void FadeTo(Color toColor, float duration, string callWhenFinished, GameObject eventReceiver) {
		if (s_poSingleton) {
			//use default duration if duration was 0;
			if (duration <= 0.0f) {
				duration = s_poSingleton.m_defaultFadeOutDuration;
			}
			s_poSingleton.ConfigureTween(duration, callWhenFinished, eventReceiver);
			s_poSingleton.m_tween.from = Color.clear;
			s_poSingleton.m_tween.to = toColor;
			s_poSingleton.m_tween.Reset();
		}
	}
	
	/// <summary>
	/// With no callback given, the fade ends by calling FadeFromBlackDefaultCallback on the
	/// receiver. A null receiver is replaced by the fader's own object, which defines that method.
	/// </summary>
	public static void FadeToBlack(string callWhenFinished, GameObject eventReceiver, float duration = 0.0f) {
		if (string.IsNullOrEmpty(callWhenFinished)) { 
			callWhenFinished = "FadeFromBlackDefaultCallback"; 
		}
		if (eventReceiver == null && s_poSingleton) { 
			// Before Start has run there is no fader, and FadeTo does nothing.
			eventReceiver = s_poSingleton.gameObject;  
		}
		FullscreenFade.FadeTo( Color.black, duration, callWhenFinished, eventReceiver);
	}
	
	/// <summary>
	/// A duration of zero or less falls back to m_defaultFadeInDuration, which is 0.5 seconds by
	/// default.
	/// </summary>
	public static void FadeFrom(Color fromColor, float duration, string callWhenFinished, GameObject eventReceiver) {
		if (s_poSingleton) {
			//use default duration if duration was 0;
			
			if (duration <= 0.0f) {
				duration = s_poSingleton.m_defaultFadeInDuration;
			}
			s_poSingleton.ConfigureTween(duration, callWhenFinished, eventReceiver);
			s_poSingleton.m_tween.from = fromColor;
			s_poSingleton.m_tween.to = Color.clear;
			s_poSingleton.m_tween.Reset();
		}
	}
	
	public static void FadeFromBlack(string callWhenFinished = "", GameObject eventReceiver = null, float duration = 0.0f) {
		FullscreenFade.FadeFrom( Color.black, duration, callWhenFinished, eventReceiver);
	}



	// Member functions
	// -----------------------------------
	public void FadeFromBlackDefaultCallback(){
		FullscreenFade.FadeFromBlack(string.Empty, null, 0.0f);
	}
	
	//PublicFadeToBlack
	public void PublicFadeToBlack(){
		FullscreenFade.FadeToBlack(string.Empty, null, 0.0f);
	}
	
	/// <summary>
	/// Writes through the singleton rather than this, and re-enables the tween, because Start
	/// leaves it disabled.
	/// </summary>
	private void ConfigureTween(float duration, string callWhenFinished, GameObject eventReceiver ) {
		if (s_poSingleton) {
			s_poSingleton.m_tween.enabled = true;
			s_poSingleton.m_tween.duration = duration;
			s_poSingleton.m_tween.callWhenFinished = callWhenFinished;
			s_poSingleton.m_tween.eventReceiver = eventReceiver;
		}
	}


	// Mono overrides
	// -----------------------------------

	//Function: Start
	private void Start () {
		// Whichever fader runs Start last becomes the singleton. The sprite starts clear and the
		// tween starts disabled, so nothing shows until a fade is requested.
		s_poSingleton = this;
		m_sprite = GetComponent <UISprite>();
		m_sprite.color = Color.clear;
		m_tween = GetComponent <TweenColor>();
		m_tween.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (m_test) { 
			FadeToBlack(string.Empty, null, 0.0f);
			m_test = false;
		}
	}
}
