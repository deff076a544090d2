/*
 * Places the camera at (xOffset, yOffset) on Start, keeping its depth, then copies the target's x
 * and y exactly each frame. smoothTime and the offsets play no part in following.
 */
using UnityEngine;

public class BatsMenuCamera : MonoBehaviour {
	public Transform target;
	public float smoothTime = 0.3f;
	public float xOffset;
	public float yOffset;
	private Transform thisTransform;
	private Vector2 velocity;
	
	// Use this for initialization
	void Start() {
		thisTransform = transform;
		float camPosZ = thisTransform.position.z;
		thisTransform.position = new Vector3(xOffset, yOffset, camPosZ);
		velocity.x = xOffset;
		velocity.y = yOffset;
	}
	
	public void SetFollowTarget(Transform newTarget) {
		target = newTarget;
	}
	
	// Update is called once per frame
	void Update() {
		if(target != null) {
			Vector3 position = thisTransform.position;
			position.x = target.position.x;
			position.y = target.position.y;			
			thisTransform.position = position;		
		}
	}
}
