/*
 * Places a distance marker ahead of the runner as the treadmill's total distance grows, labels it
 * with the next milestone and plays a pass effect once the vamp's x position reaches it. OnEnable
 * puts it back at its starting position and starts vGetReady, which keeps the renderer hidden.
 * Update then moves the marker forward one milestone at a time and snaps it to the ground.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DistanceSign : MonoBehaviour {

	public	float					m_DistanceBetween;
	public	float					m_SpawnAheadDistance;
	public	float					m_RetryOffset;
	public	LayerMask				m_RaycastLayerMask;
	public	GameObject				m_VFXPass;
	public	AudioHelper.AudioClipContainer		m_SoundGlint;
	private	Transform				m_Transform;
	private	UILabel					m_UILabel;
	private	Renderer				m_Renderer;
	private	float					m_LastDistance;
	private	bool					m_Passed;
	/// <summary>
	/// Captured in Awake, which runs before OnEnable, so each re-enable restores the same spot.
	/// </summary>
	private Vector3				        m_OriginalPosition = Vector3.zero;
	
	#region (MonoBehaviour)
	void Awake() {
		m_Transform = transform;
		m_OriginalPosition = m_Transform.position;
		m_UILabel = gameObject.GetComponentInChildren<UILabel>();
	}
	void OnEnable() {
		m_LastDistance = 0.0f;
		m_Transform.position = m_OriginalPosition;
		m_Passed = false;
		StartCoroutine(vGetReady());
	}
	IEnumerator vGetReady() {
		// Polls once per frame until a child Renderer appears, and Update does nothing until then.
		while (!m_Renderer) {
			m_Renderer = gameObject.GetComponentInChildren<Renderer>();
			if (m_Renderer) {
				break;
			}
			yield return (true);
		}
		m_Renderer.enabled = false;
		yield return (true);
	}
	void OnDisable() {
		if (m_Renderer) {
			m_Renderer.enabled = false;
		}
		if (m_UILabel) {
			m_UILabel.text = string.Empty;
		}
	}
	void Update() {
		if (!m_Renderer || m_DistanceBetween <= 0.0f || !Treadmill.poGetInstance() || !SessionData.bGameReady()) {
			return;
		}
		float fDistance = Treadmill.poGetInstance().fGetTotalDistance();
		// Fires when the distance comes within m_SpawnAheadDistance of the next milestone. With a
		// spacing of 100 and a lead of 20, it first fires at distance 80 and places the sign at x
		// 100. It advances at most one milestone per frame.
		if ((fDistance - m_LastDistance - m_DistanceBetween + m_SpawnAheadDistance) >= 0.0f) {
			m_Passed = false;
			m_Renderer.enabled = true;
			m_LastDistance += m_DistanceBetween;
			Vector3 vecPosition = m_Transform.position;
			// Max keeps the sign from moving backward past a position that vRetry or an earlier
			// step set.
			vecPosition.x = Mathf.Max(vecPosition.x, m_LastDistance);
			m_Transform.position = vecPosition;
			SnapToGround.bSnapToGround(m_Transform, m_RaycastLayerMask);
			if (m_UILabel) {
				if (m_LastDistance < 1000) {
					m_UILabel.text = ((int)(m_LastDistance)).ToString() + " #";
				}
				else {
					int nKilo = (int)(m_LastDistance / 1000);
					// For example, 2350 gives nKilo 2 and nFracKilo 3, which shows "2.3 k#". The
					// tenths are truncated, not rounded.
					int nFracKilo = (int)((m_LastDistance - nKilo * 1000) / 100);
					m_UILabel.text = nKilo + "." + nFracKilo + " k#";
				}
			}
		}
		if (!m_Passed) {
			if (m_Transform.position.x <= LeVamp.poGetTransform().position.x) {
				m_Passed = true;
				VFXManager.poPlayAttached(m_VFXPass, m_Transform, true);
				// The glint is skipped while the total distance is 99 or less.
				if (fDistance > 99) {
					AudioManager.vPlaySFXAtPoint(m_SoundGlint, m_Transform, 0.15f);
				}
			}
		}
	}
	#endregion // MonoBehaviour

	public void		vRetry() {
		m_Transform.position += new Vector3(m_RetryOffset, 0.0f, 0.0f);
		SnapToGround.bSnapToGround(m_Transform, m_RaycastLayerMask);
	}
}
