/*
 * Counts frames over each `frequency` seconds of real time and writes the rounded rate to a
 * UILabel on the same object, repeating forever.
 */
using UnityEngine;
using System.Collections;

public class FPSCounter : MonoBehaviour {
	public float frequency = 0.5f;

	public int FramesPerSec { get; protected set; }

	void Start()
	{
		StartCoroutine(FPS());
	}

	private IEnumerator FPS()
	{
		UILabel textObject = null;
		textObject = gameObject.GetComponent<UILabel>();
		
		for(;;){
			// Capture frame-per-second
			int lastFrameCount = Time.frameCount;
			float lastTime = Time.realtimeSinceStartup;
			yield return new WaitForSeconds(frequency);
			float timeSpan = Time.realtimeSinceStartup - lastTime;
			int frameCount = Time.frameCount - lastFrameCount;
			
			// Display it
			FramesPerSec = Mathf.RoundToInt(frameCount / timeSpan);
			textObject.text = FramesPerSec.ToString() + " fps";
		}
	}
}
