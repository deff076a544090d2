// Stand-in for NGUI 2.x's TweenScale: tweens the object's localScale.
using UnityEngine;

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float fFactor, bool bIsFinished)
	{
		transform.localScale = from * (1f - fFactor) + to * fFactor;
	}
}
