// Stand-in for NGUI 2.x's TweenPosition: tweens the object's localPosition.
using UnityEngine;

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Vector3 position
	{
		get { return transform.localPosition; }
		set { transform.localPosition = value; }
	}

	protected override void OnUpdate(float fFactor, bool bIsFinished)
	{
		position = from * (1f - fFactor) + to * fFactor;
	}
}
