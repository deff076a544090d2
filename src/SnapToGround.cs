using UnityEngine;

/// <summary>
/// Puts an object on the ground under it.
/// </summary>
public static class SnapToGround
{
	/// <summary>
	/// The ray starts this far above the object, so ground that has risen above the object's old height is still
	/// found (a ray that starts inside a collider does not hit it).
	/// </summary>
	private const float c_fRayStartHeight = 100.0f;

	/// <summary>
	/// Casts a ray straight down through poTransform on the given layers and moves it, in y only, onto the nearest
	/// solid (non-trigger) collider hit. Returns false, leaving the object where it is, when there is no ground.
	/// </summary>
	public static bool bSnapToGround(Transform poTransform, LayerMask oLayerMask)
	{
		if (!poTransform)
		{
			return false;
		}

		Vector3 vecPosition = poTransform.position;
		Vector3 vecStart = vecPosition + Vector3.up * c_fRayStartHeight;
		RaycastHit[] aoHits = Physics.RaycastAll(vecStart, Vector3.down, Mathf.Infinity, oLayerMask);

		bool bFound = false;
		float fNearest = Mathf.Infinity;
		for (int nHit = 0; nHit < aoHits.Length; nHit++)
		{
			Collider poCollider = aoHits[nHit].collider;
			if (!poCollider || poCollider.isTrigger || aoHits[nHit].distance >= fNearest)
			{
				continue;
			}
			fNearest = aoHits[nHit].distance;
			vecPosition.y = aoHits[nHit].point.y;
			bFound = true;
		}

		if (bFound)
		{
			poTransform.position = vecPosition;
		}
		return bFound;
	}
}
