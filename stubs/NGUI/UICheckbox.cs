// Stand-in for NGUI 2.x's UICheckbox: a click toggles isChecked (radio groups supported) and tells the event receiver.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
	/// <summary>
	/// The checkbox whose change is being reported (null otherwise).
	/// </summary>
	public static UICheckbox current;

	public bool startsChecked = true;
	/// <summary>
	/// Checkboxes with the same root form a radio group: checking one unchecks the others.
	/// </summary>
	public Transform radioButtonRoot;
	/// <summary>
	/// In a radio group, whether a click may uncheck the checked one.
	/// </summary>
	public bool optionCanBeNone = false;
	/// <summary>
	/// Receives functionName(bool isChecked) on each change; this object when null.
	/// </summary>
	public GameObject eventReceiver;
	public string functionName = "OnActivate";

	bool m_bChecked = true;
	bool m_bStarted = false;

	public bool isChecked
	{
		get { return m_bChecked; }
		set
		{
			if (radioButtonRoot == null || value || optionCanBeNone || !m_bStarted)
			{
				vSet(value);
			}
		}
	}

	void Awake()
	{
		m_bChecked = startsChecked;
	}

	/// <summary>
	/// As NGUI: the starting state is applied (and reported) when the checkbox starts.
	/// </summary>
	void Start()
	{
		if (eventReceiver == null)
		{
			eventReceiver = gameObject;
		}
		m_bChecked = !startsChecked;
		m_bStarted = true;
		vSet(startsChecked);
	}

	void OnClick()
	{
		if (enabled)
		{
			isChecked = !isChecked;
		}
	}

	void vSet(bool bState)
	{
		if (!m_bStarted)
		{
			m_bChecked = bState;
			startsChecked = bState;
			return;
		}
		if (m_bChecked == bState)
		{
			return;
		}
		if (radioButtonRoot != null && bState)
		{
			UICheckbox[] apoBoxes = radioButtonRoot.GetComponentsInChildren<UICheckbox>(true);
			for (int i = 0; i < apoBoxes.Length; ++i)
			{
				UICheckbox poBox = apoBoxes[i];
				if (poBox != this && poBox.radioButtonRoot == radioButtonRoot)
				{
					poBox.vSet(false);
				}
			}
		}
		m_bChecked = bState;
		if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
		{
			current = this;
			eventReceiver.SendMessage(functionName, m_bChecked, SendMessageOptions.DontRequireReceiver);
			current = null;
		}
	}
}
