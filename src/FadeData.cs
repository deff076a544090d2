/// <summary>
/// The state of one volume fade run by AudioManager, counted in frames.
/// </summary>
public struct FadeData
{
	public float initialVolume;
	public float fadeTimer;
	public float fadeDurationInFrames;
	public float previousTargetVolume;
	public float targetVolume;
	public bool fadeTypeIsFadeIn;
	public bool fadeInProgress;
}
