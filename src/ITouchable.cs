using UnityEngine;

/// <summary>
/// An object that TouchRaycast tells about the finger that touches it. Exit gets the normalised screen position and
/// velocity of the finger as it leaves.
/// </summary>
public interface ITouchable
{
	void vOnFingerEnter(RaycastHit oRaycastHit);
	void vOnFingerPress(RaycastHit oRaycastHit);
	void vOnFingerHold(RaycastHit oRaycastHit);
	void vOnFingerRelease();
	void vOnFingerExit(Vector2 vecNormalizedScreenPosition, Vector2 vecNormalizedScreenVelocity);
}
