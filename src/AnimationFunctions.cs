using UnityEngine;

/// <summary>
/// Helpers shared by everything that plays clips: playing a clip on an Animation (adding it first when the Animation
/// lacks it) and telling its AnimationEventList, finding the bone of a named part, and reading a state's time within
/// its clip.
/// </summary>
public static class AnimationFunctions
{
	/// <summary>
	/// Plays poClip on poAnimation with the given wrap mode, cross-fading over fCrossFade seconds (0 plays at once).
	/// A clip the Animation does not hold yet is added under its own name, so callers can index
	/// poAnimation[poClip.name] afterwards. The event list, when given, is told the clip is now the primary one.
	/// Returns false, doing nothing, when the Animation or the clip is missing.
	/// </summary>
	public static bool bPlay(Animation poAnimation, AnimationClip poClip, AnimationEventList poAnimationEventList, WrapMode eWrapMode, float fCrossFade)
	{
		if (!poAnimation || !poClip)
		{
			return false;
		}

		string szName = poClip.name;
		if (!poAnimation[szName])
		{
			poAnimation.AddClip(poClip, szName);
		}
		poAnimation[szName].wrapMode = eWrapMode;

		if (fCrossFade > 0.0f)
		{
			poAnimation.CrossFade(szName, fCrossFade);
		}
		else
		{
			poAnimation.Play(szName);
		}

		if (poAnimationEventList)
		{
			poAnimationEventList.vSetPrimaryAnimationClip(poClip);
		}
		return true;
	}

	/// <summary>
	/// The transform of the bone that carries szPart: a child path under poTransform, or else the first descendant of
	/// that name. An empty name, or a part that is not found, gives poTransform itself, so effects still have a place.
	/// </summary>
	public static Transform poGetBoneTransformForPart(Transform poTransform, string szPart)
	{
		if (!poTransform || string.IsNullOrEmpty(szPart))
		{
			return poTransform;
		}

		Transform poBone = poTransform.FindChild(szPart);
		if (!poBone)
		{
			poBone = poFindDescendant(poTransform, szPart);
		}
		return poBone ? poBone : poTransform;
	}

	/// <summary>
	/// The state's time within its clip, in seconds: wrapped into the clip for a looping state, so that it goes back
	/// down when the clip wraps, and held at the clip's end otherwise.
	/// </summary>
	public static float fGetTime(AnimationState poState)
	{
		if (!poState)
		{
			return 0.0f;
		}

		float fLength = poState.length;
		float fTime = poState.time;
		if (fLength <= 0.0f)
		{
			return 0.0f;
		}
		if (poState.wrapMode == WrapMode.Loop)
		{
			return Mathf.Repeat(fTime, fLength);
		}
		return Mathf.Clamp(fTime, 0.0f, fLength);
	}

	private static Transform poFindDescendant(Transform poTransform, string szName)
	{
		for (int nChild = 0; nChild < poTransform.childCount; nChild++)
		{
			Transform poChild = poTransform.GetChild(nChild);
			if (poChild.name == szName)
			{
				return poChild;
			}
			Transform poFound = poFindDescendant(poChild, szName);
			if (poFound)
			{
				return poFound;
			}
		}
		return null;
	}
}
