/*
 * Builds a scrolling credits roll and lets the player scrub it by touch. Start turns the lines of
 * a language-matched text asset into UILabel children of a table. A later Update lays out the
 * table and builds a clip that moves it upward over m_creditsAnimationDuration. Pressing freezes
 * the scroll and dragging moves the clip's normalized time. After release, a countdown in Update
 * restores the original speed.
 */
using System;
using UnityEngine;

public class CreditsScreen : MonoBehaviour
{
	private const string c_animClipName = "CreditsScroll";

	public Animation m_anim;

	private AnimationState m_animState;

	private ActiveAnimation m_activeAnimation;

	private float m_animClipInitialNormalizedSpeed;

	private bool m_pressed;

	private Vector2 m_pressPos = Vector2.zero;

	private float m_timer;

	public float m_timeToWaitBeforeScrollResumes = 1f;

	public float m_normalizedTimeDragFactor = 0.001f;

	public float m_fontScaleFactorSD = 1f;

	public float m_fontScaleFactorHD = 1f;

	private float m_fontScaleFactor = 1f;

	public UILabel m_headingLabelPrefab;

	public UILabel m_normalLabelPrefab;

	public UITable m_table;

	private int m_sortIndex = 10;

	public UIPanel m_clippingPanel;

	public TextAsset[] m_creditsFiles;

	private float m_totalCreditsHeightInPixels;

	public float m_creditsAnimationDuration;

	private bool m_animationClipInitialized;

	/// <summary>
	/// Shared by all instances and never reset, so the delay before building the clip applies only
	/// until the count first passes 1.
	/// </summary>
	private static int updateCount;

	private void Awake()
	{
	}

	private void Start()
	{
		if (this.m_table != null && this.m_table.GetComponent<UIAnchor>() != null)
		{
			this.m_table.GetComponent<UIAnchor>().enabled = false;
		}
		this.m_fontScaleFactor = this.m_fontScaleFactorHD;
		this.InitializeCredits();
	}

	private void OnEnable()
	{
	}

	/// <summary>
	/// Returns the first file whose asset name contains the current language name, or null when
	/// none does.
	/// </summary>
	private TextAsset GetLocalizedCreditsFile()
	{
		string currentLanguage = Localization.instance.currentLanguage;
		for (int i = 0; i < this.m_creditsFiles.Length; i++)
		{
			if (this.m_creditsFiles[i].name.Contains(currentLanguage))
			{
				return this.m_creditsFiles[i];
			}
		}
		return null;
	}

	private void InitializeCredits()
	{
		if (this.m_clippingPanel)
		{
			this.m_clippingPanel.clipping = UIDrawCall.Clipping.None;
		}
		TextAsset localizedCreditsFile = this.GetLocalizedCreditsFile();
		// Falls back to the first file when no name matches the language.
		if (localizedCreditsFile == null && this.m_creditsFiles[0] != null)
		{
			localizedCreditsFile = this.m_creditsFiles[0];
		}
		ByteReader byteReader = new ByteReader(localizedCreditsFile);
		string szLine = byteReader.ReadLine();
		while (szLine != null)
		{
			UILabel poLabelPrefab = this.m_normalLabelPrefab;
			// Lines starting with "/" are skipped. A "+" marks a heading and is stripped. Lines
			// starting with "." have every dot replaced by a space, so a lone "." becomes a blank
			// line.
			if (szLine.StartsWith("/"))
			{
				szLine = byteReader.ReadLine();
			}
			else
			{
				if (szLine.StartsWith("+"))
				{
					szLine = szLine.Substring(1);
					poLabelPrefab = this.m_headingLabelPrefab;
				}
				else if (szLine.StartsWith("."))
				{
					szLine = szLine.Replace(".", " ");
				}
				Vector2 vecPrintedSize;
				vecPrintedSize = poLabelPrefab.font.CalculatePrintedSize(szLine, false, UIFont.SymbolStyle.None);
				// The printed line height is scaled by the prefab's y scale, then the table's
				// vertical padding is added.
				float fLineHeight = vecPrintedSize.y * poLabelPrefab.cachedTransform.localScale.y + this.m_table.padding.y;
				this.m_totalCreditsHeightInPixels += (float)Mathf.FloorToInt(fLineHeight);
				this.CreateNewLabel(poLabelPrefab.gameObject, szLine);
				szLine = byteReader.ReadLine();
			}
		}
		// The templates stay in the scene but are hidden, so only the cloned lines show.
		this.m_headingLabelPrefab.GetComponent<UILabel>().enabled = false;
		this.m_normalLabelPrefab.GetComponent<UILabel>().enabled = false;
	}

	private bool CreateNewLabel(GameObject prefab, string szText)
	{
		GameObject goLabel = null;
		if (this.m_table && prefab)
		{
			goLabel = NGUITools.AddChild(this.m_table.gameObject, prefab);
			if (goLabel)
			{
				goLabel.name = (this.m_sortIndex++).ToString();
				UILabel poLabel = goLabel.GetComponent<UILabel>();
				if (poLabel)
				{
					poLabel.cachedTransform.localPosition = prefab.transform.localPosition;
					UILocalize poLocalize = goLabel.GetComponent<UILocalize>();
					if (poLocalize)
					{
						poLocalize.key = szText;
						poLocalize.Localize();
					}
					else
					{
						poLabel.text = szText;
					}
					if (this.m_clippingPanel != null)
					{
						// Text wraps inside the clip width minus its soft edge on both sides, with
						// 1% slack. A width of 800 and a softness of 10 give (800 - 20) * 0.99 =
						// 772.2, floored to 772.
						float fClipWidth = this.m_clippingPanel.clipRange.z;
						float fSoftness = this.m_clippingPanel.clipSoftness.x;
						poLabel.lineWidth = Mathf.FloorToInt((fClipWidth - 2f * fSoftness) * 0.99f);
					}
					poLabel.MakePixelPerfect();
					Vector3 localScale = poLabel.cachedTransform.localScale;
					localScale.x *= this.m_fontScaleFactor;
					localScale.y *= this.m_fontScaleFactor;
					poLabel.cachedTransform.localScale = localScale;
				}
			}
		}
		return goLabel != null;
	}

	private void InitializeAnimationClip()
	{
		if (this.m_table && this.m_clippingPanel)
		{
			// Reposition runs first so the measured bounds reflect the final layout.
			this.m_table.Reposition();
			Vector4 clipRange = this.m_clippingPanel.clipRange;
			// The start y is minus half of clipRange.w - clipRange.y. With w = 600 and y = 0, the
			// table begins at -300, and it ends at a y equal to the table's height.
			float fClipHeight = clipRange.w - clipRange.y;
			float fStartPos = fClipHeight / -2f;
			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(this.m_table.transform);
			float fTableHeight = bounds.size.y;
			AnimationClip animationClip = new AnimationClip();
			AnimationCurve curveY = AnimationCurve.Linear(0f, fStartPos, this.m_creditsAnimationDuration, fTableHeight);
			animationClip.SetCurve(string.Empty, typeof(Transform), "localPosition.y", curveY);
			fStartPos = clipRange.z / -2f;
			AnimationCurve curveX = AnimationCurve.Linear(0f, fStartPos, this.m_creditsAnimationDuration, fStartPos);
			animationClip.SetCurve(string.Empty, typeof(Transform), "localPosition.x", curveX);
			if (!string.IsNullOrEmpty(c_animClipName) && this.m_anim != null)
			{
				this.m_anim.AddClip(animationClip, c_animClipName);
				this.m_animState = this.m_anim[c_animClipName];
				if (this.m_animState)
				{
					// The speed is remembered so touch handling can restore it after freezing.
					this.m_animClipInitialNormalizedSpeed = this.m_animState.normalizedSpeed;
				}
			}
			// Soft clipping is switched on only now, because InitializeCredits turned clipping off
			// while the labels were built.
			if (this.m_clippingPanel && this.m_clippingPanel.clipping != UIDrawCall.Clipping.SoftClip)
			{
				this.m_clippingPanel.clipping = UIDrawCall.Clipping.SoftClip;
			}
		}
		// The flag is set even when the table or panel is absent, so this runs once.
		this.m_animationClipInitialized = true;
	}

	private void Update()
	{
		if (!this.m_animationClipInitialized)
		{
			CreditsScreen.updateCount++;
			if (CreditsScreen.updateCount > 1)
			{
				this.InitializeAnimationClip();
			}
		}
		// The timer counts down only while not pressed; when it reaches zero, the stored speed is
		// restored.
		if (!this.m_pressed && this.m_timer > 0f)
		{
			this.m_timer -= Time.deltaTime;
			if (this.m_timer <= 0f)
			{
				this.m_animState.normalizedSpeed = this.m_animClipInitialNormalizedSpeed;
			}
		}
	}

	private void OnPress()
	{
		// Each call flips the state, so press and release alternate. On release, the resume
		// countdown starts at no less than 0.1 seconds.
		this.m_pressed = !this.m_pressed;
		if (!this.m_pressed)
		{
			this.m_timer = Mathf.Max(0.1f, this.m_timeToWaitBeforeScrollResumes);
		}
		this.StopCreditsAnimation();
		this.m_pressPos = UICamera.lastTouchPosition;
	}

	private void OnDrag()
	{
		float fDeltaY = UICamera.lastTouchPosition.y - this.m_pressPos.y;
		// Dragging up gives a negative step, which moves normalized time forward. A 50-pixel
		// upward drag with a factor of 0.001 advances it by 0.05; dragging down rewinds.
		float fTimeStep = Mathf.Abs(fDeltaY * this.m_normalizedTimeDragFactor);
		if (fDeltaY > 0f)
		{
			fTimeStep *= -1f;
		}
		this.m_animState.normalizedTime -= fTimeStep;
		this.m_pressPos.y = UICamera.lastTouchPosition.y;
	}

	public void ResetCreditsAnimation()
	{
		// Plays the clip forward from the start and registers this method as its finish callback,
		// so the credits loop.
		this.m_activeAnimation = ActiveAnimation.Play(this.m_anim, c_animClipName, AnimationOrTween.Direction.Forward);
		if (this.m_activeAnimation != null)
		{
			this.m_activeAnimation.Reset();
			this.m_activeAnimation.eventReceiver = base.gameObject;
			this.m_activeAnimation.callWhenFinished = "ResetCreditsAnimation";
		}
		if (this.m_animState != null)
		{
			this.m_animState.normalizedSpeed = this.m_animClipInitialNormalizedSpeed;
		}
	}

	public void StopCreditsAnimation()
	{
		// Zero speed freezes the clip at its current time, so dragging can still move it.
		if (this.m_animState != null)
		{
			this.m_animState.normalizedSpeed = 0f;
		}
	}
}
