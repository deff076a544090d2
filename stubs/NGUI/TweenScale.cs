// Stand-in for NGUI 2.x's TweenScale: tweens the object's localScale.
using UnityEngine;

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public Vector3 scale
	{
		get { return transform.localScale; }
		set { transform.localScale = value; }
	}

	protected override void OnUpdate(float fFactor, bool bIsFinished)
	{
		scale = from * (1f - fFactor) + to * fFactor;
	}
}
