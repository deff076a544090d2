using System;
using UnityEngine;

/// <summary>
/// Builds credit labels from a text file, then scrolls them with a clip generated at runtime;
/// pressing pauses and dragging scrubs.
/// </summary>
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

	/// <summary>
	/// Labels are named from 10 upward, giving them a creation order by name.
	/// </summary>
	private int m_sortIndex = 10;

	public UIPanel m_clippingPanel;

	public TextAsset[] m_creditsFiles;

	private float m_totalCreditsHeightInPixels;

	public float m_creditsAnimationDuration;

	private bool m_animationClipInitialized;

	private static int updateCount;

	private void Awake()
	{
	}

	private void Start()
	{
		// The anchor is disabled so it cannot move the table that the generated clip animates.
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
		// Falls back to the first file when no file name contains the current language name.
		if (localizedCreditsFile == null && this.m_creditsFiles[0] != null)
		{
			localizedCreditsFile = this.m_creditsFiles[0];
		}
		ByteReader byteReader = new ByteReader(localizedCreditsFile);
		string text = byteReader.ReadLine();
		while (text != null)
		{
			UILabel uILabel = this.m_normalLabelPrefab;
			// Lines starting with "/" are skipped; "+" marks a heading, and a leading "." line has
			// every "." replaced by a space.
			if (text.StartsWith("/"))
			{
				text = byteReader.ReadLine();
			}
			else
			{
				if (text.StartsWith("+"))
				{
					text = text.Substring(1);
					uILabel = this.m_headingLabelPrefab;
				}
				else if (text.StartsWith("."))
				{
					text = text.Replace(".", " ");
				}
				Vector2 vector;
				vector = uILabel.font.CalculatePrintedSize(text, false, UIFont.SymbolStyle.None);
				// Height is accumulated per line as scaled glyph height plus table padding,
				// floored.
				float num = vector.y * uILabel.cachedTransform.localScale.y + this.m_table.padding.y;
				this.m_totalCreditsHeightInPixels += (float)Mathf.FloorToInt(num);
				this.CreateNewLabel(uILabel.gameObject, text);
				text = byteReader.ReadLine();
			}
		}
		// The prefabs are hidden so only the generated copies render.
		this.m_headingLabelPrefab.GetComponent<UILabel>().enabled = false;
		this.m_normalLabelPrefab.GetComponent<UILabel>().enabled = false;
	}

	private bool CreateNewLabel(GameObject prefab, string text)
	{
		GameObject gameObject = null;
		if (this.m_table && prefab)
		{
			gameObject = NGUITools.AddChild(this.m_table.gameObject, prefab);
			if (gameObject)
			{
				int sortIndex;
				this.m_sortIndex = (sortIndex = this.m_sortIndex) + 1;
				gameObject.name = sortIndex.ToString();
				UILabel component = gameObject.GetComponent<UILabel>();
				if (component)
				{
					component.cachedTransform.localPosition = prefab.transform.localPosition;
					UILocalize component2 = gameObject.GetComponent<UILocalize>();
					if (component2)
					{
						component2.key = text;
						component2.Localize();
					}
					else
					{
						component.text = text;
					}
					if (this.m_clippingPanel != null)
					{
						float num = this.m_clippingPanel.clipRange.z;
						float softness = this.m_clippingPanel.clipSoftness.x;
						// Width is the clip width minus softness on both sides, less 1%; for width
						// 400 and softness 10, floor(380 * 0.99) = 376.
						component.lineWidth = Mathf.FloorToInt((num - 2f * softness) * 0.99f);
					}
					component.MakePixelPerfect();
					Vector3 localScale = component.cachedTransform.localScale;
					localScale.x *= this.m_fontScaleFactor;
					localScale.y *= this.m_fontScaleFactor;
					component.cachedTransform.localScale = localScale;
				}
			}
		}
		return gameObject != null;
	}

	private void InitializeAnimationClip()
	{
		if (this.m_table && this.m_clippingPanel)
		{
			// Repositioning first makes the measured table bounds reflect all labels.
			this.m_table.Reposition();
			Vector4 clipRange = this.m_clippingPanel.clipRange;
			float num = clipRange.w - clipRange.y;
			float num2 = num / -2f;
			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(this.m_table.transform);
			float y = bounds.size.y;
			AnimationClip animationClip = new AnimationClip();
			// The table moves from half the clip height below centre up by its own full height
			// over the set duration.
			AnimationCurve curve = AnimationCurve.Linear(0f, num2, this.m_creditsAnimationDuration, y);
			animationClip.SetCurve(string.Empty, typeof(Transform), "localPosition.y", curve);
			num2 = clipRange.z / -2f;
			// x stays fixed at minus half the clip width for the whole clip.
			AnimationCurve curve2 = AnimationCurve.Linear(0f, num2, this.m_creditsAnimationDuration, num2);
			animationClip.SetCurve(string.Empty, typeof(Transform), "localPosition.x", curve2);
			if (!string.IsNullOrEmpty("CreditsScroll") && this.m_anim != null)
			{
				this.m_anim.AddClip(animationClip, "CreditsScroll");
				this.m_animState = this.m_anim["CreditsScroll"];
				if (this.m_animState)
				{
					this.m_animClipInitialNormalizedSpeed = this.m_animState.normalizedSpeed;
				}
			}
			if (this.m_clippingPanel && this.m_clippingPanel.clipping != UIDrawCall.Clipping.SoftClip)
			{
				this.m_clippingPanel.clipping = UIDrawCall.Clipping.SoftClip;
			}
		}
		this.m_animationClipInitialized = true;
	}

	private void Update()
	{
		if (!this.m_animationClipInitialized)
		{
			CreditsScreen.updateCount++;
			// The static counter delays clip setup to the second Update overall; being static it
			// is shared across instances and never reset.
			if (CreditsScreen.updateCount > 1)
			{
				this.InitializeAnimationClip();
			}
		}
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
		// OnPress toggles, so each press and release alternate the state; release starts the
		// resume timer of at least 0.1 s.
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
		float num = UICamera.lastTouchPosition.y - this.m_pressPos.y;
		// Finger movement is scaled to a normalized-time step; upward movement adds time, downward
		// subtracts.
		float num2 = Mathf.Abs(num * this.m_normalizedTimeDragFactor);
		if (num > 0f)
		{
			num2 *= -1f;
		}
		AnimationState animState = this.m_animState;
		animState.normalizedTime -= num2;
		// Baseline is updated so each drag applies only the movement since the last call.
		this.m_pressPos.y = UICamera.lastTouchPosition.y;
	}

	public void ResetCreditsAnimation()
	{
		this.m_activeAnimation = ActiveAnimation.Play(this.m_anim, "CreditsScroll", AnimationOrTween.Direction.Forward);
		if (this.m_activeAnimation != null)
		{
			this.m_activeAnimation.Reset();
			this.m_activeAnimation.eventReceiver = base.gameObject;
			// On finishing, this method is called again, looping the credits.
			this.m_activeAnimation.callWhenFinished = "ResetCreditsAnimation";
		}
		if (this.m_animState != null)
		{
			this.m_animState.normalizedSpeed = this.m_animClipInitialNormalizedSpeed;
		}
	}

	public void StopCreditsAnimation()
	{
		if (this.m_animState != null)
		{
			this.m_animState.normalizedSpeed = 0f;
		}
	}
}
