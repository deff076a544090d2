using UnityEngine;

/// <summary>
/// One row of GeneralStore's list, cloned from the store's template. The Set calls keep the row's
/// state and show it on its labels, sprite and marks. Its buy and equip buttons, direct children of
/// the row, pass their clicks to the store (PurchaseItem, EquipItem) with the button, from which
/// the store finds the row.
/// </summary>
public class StoreListItem : MonoBehaviour
{
	public GeneralStore m_store;

	public UILabel m_NameLabel;
	public UILabel m_DescriptionLabel;
	public UILabel m_PriceLabel;
	public UILabel m_CountLabel;
	public UISprite m_IconSprite;

	public GameObject m_PurchaseButton;
	public GameObject m_EquipButton;

	// Marks shown for each state.
	public GameObject m_LockedMark;
	public GameObject m_PurchasedMark;
	public GameObject m_MaxedMark;
	public GameObject m_WarningMark;
	public GameObject m_EquippedMark;
	// What the row shows only while it is activated (selected), such as its description.
	public GameObject m_ActivatedDetails;

	private int m_nListIndex;
	private int m_nPrice;
	private bool m_bCoinPrice;
	private bool m_bHasCount;
	private bool m_bLocked;
	private bool m_bPurchased;
	private bool m_bMaxed;
	private bool m_bWarning;
	private bool m_bEquippable;
	private bool m_bEquipped;
	private bool m_bActivated;
	private bool m_bTextOnly;

	void Awake()
	{
		vRefresh();
	}

	public void SetListIndex(int nIndex)
	{
		m_nListIndex = nIndex;
	}

	public int GetListIndex()
	{
		return m_nListIndex;
	}

	public void SetObjectName(string szName)
	{
		gameObject.name = szName;
	}

	public void SetName(string szName)
	{
		if (m_NameLabel)
		{
			m_NameLabel.text = szName;
		}
	}

	public void SetDescription(string szDescription)
	{
		if (m_DescriptionLabel)
		{
			m_DescriptionLabel.text = szDescription;
		}
	}

	/// <summary>
	/// A price in coins.
	/// </summary>
	public void SetPrice(int nPrice)
	{
		m_nPrice = nPrice;
		m_bCoinPrice = true;
		if (m_PriceLabel)
		{
			m_PriceLabel.text = nPrice.ToString();
		}
	}

	/// <summary>
	/// A price in money, as the platform's store gives it.
	/// </summary>
	public void SetPrice(string szPrice)
	{
		m_nPrice = 0;
		m_bCoinPrice = false;
		if (m_PriceLabel)
		{
			m_PriceLabel.text = szPrice;
		}
	}

	public void SetCount(int nCount)
	{
		m_bHasCount = true;
		if (m_CountLabel)
		{
			m_CountLabel.text = nCount.ToString();
		}
		vRefresh();
	}

	public void SetIcon(UISprite poSprite)
	{
		if (!m_IconSprite || !poSprite)
		{
			return;
		}
		m_IconSprite.atlas = poSprite.atlas;
		m_IconSprite.spriteName = poSprite.spriteName;
	}

	public void SetLocked(bool bLocked)
	{
		m_bLocked = bLocked;
		vRefresh();
	}

	public void SetPurchased(bool bPurchased)
	{
		m_bPurchased = bPurchased;
		vRefresh();
	}

	public void SetMaxed(bool bMaxed)
	{
		m_bMaxed = bMaxed;
		vRefresh();
	}

	public void SetWarning(bool bWarning)
	{
		m_bWarning = bWarning;
		vRefresh();
	}

	public void SetEquippable(bool bEquippable)
	{
		m_bEquippable = bEquippable;
		vRefresh();
	}

	public void SetEquipped(bool bEquipped)
	{
		m_bEquipped = bEquipped;
		vRefresh();
	}

	public void SetTextOnly(bool bTextOnly)
	{
		m_bTextOnly = bTextOnly;
		vRefresh();
	}

	/// <summary>
	/// Selects or deselects the row as a click on its checkbox would.
	/// </summary>
	public void SetActivated(bool bActivated)
	{
		UICheckbox poCheckbox = GetComponent<UICheckbox>();
		if (poCheckbox)
		{
			poCheckbox.isChecked = bActivated;
		}
		OnActivate(bActivated);
	}

	/// <summary>
	/// The row's checkbox message: the row is selected or deselected.
	/// </summary>
	public void OnActivate(bool bActivated)
	{
		m_bActivated = bActivated;
		vRefresh();
	}

	/// <summary>
	/// True when the coin price is more than the coins held: buying then sends the player to the
	/// bank instead.
	/// </summary>
	public bool GetShouldSendToBank()
	{
		return m_bCoinPrice && m_nPrice > PersistentData.nCoins;
	}

	private void PurchaseButtonClicked(GameObject goSender)
	{
		if (m_store)
		{
			m_store.SendMessage("PurchaseItem", goSender);
		}
	}

	private void EquipButtonClicked(GameObject goSender)
	{
		if (m_store)
		{
			m_store.SendMessage("EquipItem", goSender);
		}
	}

	private void vRefresh()
	{
		bool bForSale = !m_bTextOnly && !m_bPurchased && !m_bMaxed;
		vShow(m_PriceLabel ? m_PriceLabel.gameObject : null, bForSale);
		vShow(m_PurchaseButton, bForSale && !m_bLocked);
		vShow(m_LockedMark, bForSale && m_bLocked);
		vShow(m_IconSprite ? m_IconSprite.gameObject : null, !m_bTextOnly);
		vShow(m_CountLabel ? m_CountLabel.gameObject : null, !m_bTextOnly && m_bHasCount);
		vShow(m_PurchasedMark, !m_bTextOnly && m_bPurchased && !m_bEquippable && !m_bEquipped);
		vShow(m_MaxedMark, !m_bTextOnly && m_bMaxed);
		vShow(m_WarningMark, !m_bTextOnly && m_bWarning);
		vShow(m_EquipButton, !m_bTextOnly && m_bEquippable && !m_bEquipped);
		vShow(m_EquippedMark, !m_bTextOnly && m_bEquipped);
		vShow(m_ActivatedDetails, m_bActivated);
	}

	private static void vShow(GameObject poObject, bool bShow)
	{
		if (poObject)
		{
			poObject.SetActive(bShow);
		}
	}
}
