using UnityEngine;

/// <summary>
/// A pack sold in the bank, named by its product (BatsStoreKitEventListener's m_IAPPacks):
/// - "Blue", "Red": the clothes and skin colours whose names hold that word;
/// - "AllHats": every hat; "AllClothes": every clothes colour;
/// - "Starter": coins and one of each charm;
/// - "Charm": five of each charm; "Curse": five of each curse;
/// - "Sampler": one of each charm and of each curse.
/// Defaults, which everyone owns, are never part of a pack. A pack that would give nothing is to
/// be disabled; one that would give only part of its contents warns.
/// </summary>
public class ContentPack
{
	private const int c_nStarterCoins = 5000;
	private const int c_nMultiPackCount = 5;

	private string m_szName;

	public ContentPack(string szName)
	{
		m_szName = szName;
	}

	public UISprite Icon { get; set; }

	public override string ToString()
	{
		return m_szName;
	}

	private int nGetCoins()
	{
		return (m_szName == "Starter") ? c_nStarterCoins : 0;
	}

	private int nGetCharmCount()
	{
		switch (m_szName)
		{
		case "Charm":
			return c_nMultiPackCount;
		case "Starter":
		case "Sampler":
			return 1;
		default:
			return 0;
		}
	}

	private int nGetCurseCount()
	{
		switch (m_szName)
		{
		case "Curse":
			return c_nMultiPackCount;
		case "Sampler":
			return 1;
		default:
			return 0;
		}
	}

	private bool bHasHat(EHatType eHat)
	{
		return eHat != EHatType.Default && m_szName == "AllHats";
	}

	private bool bHasClothes(EClothesColor eColor)
	{
		if (eColor == EClothesColor.Default)
		{
			return false;
		}
		return m_szName == "AllClothes" || bIsColourPack(eColor.ToString());
	}

	private bool bHasSkin(ESkinColor eColor)
	{
		return eColor != ESkinColor.Default && bIsColourPack(eColor.ToString());
	}

	private bool bIsColourPack(string szItemName)
	{
		return (m_szName == "Blue" || m_szName == "Red") && szItemName.Contains(m_szName);
	}

	private int nGetCount(ECharmCurse eCharmCurse)
	{
		return CharmCurseManager.bIsCharm(eCharmCurse) ? nGetCharmCount() : nGetCurseCount();
	}

	/// <summary>
	/// Counts the pack's items and those of them it cannot give (owned, or at their maximum).
	/// </summary>
	private void vCountItems(out int nItems, out int nUseless)
	{
		nItems = 0;
		nUseless = 0;
		for (int i = 0; i < (int)EHatType.NumHats; ++i)
		{
			if (bHasHat((EHatType)i))
			{
				++nItems;
				nUseless += ClothingManager.fIsUnlocked((EHatType)i) ? 1 : 0;
			}
		}
		for (int i = 0; i < (int)EClothesColor.NumClothesColors; ++i)
		{
			if (bHasClothes((EClothesColor)i))
			{
				++nItems;
				nUseless += ClothingManager.fIsUnlocked((EClothesColor)i) ? 1 : 0;
			}
		}
		for (int i = 0; i < (int)ESkinColor.NumSkinColors; ++i)
		{
			if (bHasSkin((ESkinColor)i))
			{
				++nItems;
				nUseless += ClothingManager.fIsUnlocked((ESkinColor)i) ? 1 : 0;
			}
		}
		for (int i = 0; i < (int)ECharmCurse.Num; ++i)
		{
			if (nGetCount((ECharmCurse)i) > 0)
			{
				++nItems;
				nUseless += CharmCurseManager.bItemMaxed((ECharmCurse)i) ? 1 : 0;
			}
		}
	}

	public bool fShouldDisable()
	{
		int nItems, nUseless;
		vCountItems(out nItems, out nUseless);
		return nGetCoins() <= 0 && nUseless >= nItems;
	}

	public bool fShouldWarn()
	{
		int nItems, nUseless;
		vCountItems(out nItems, out nUseless);
		return nUseless > 0;
	}

	/// <summary>
	/// Gives the pack's contents and saves.
	/// </summary>
	public void vUse()
	{
		if (nGetCoins() > 0)
		{
			PersistentData.vAdjustCoins(nGetCoins());
		}
		for (int i = 0; i < (int)EHatType.NumHats; ++i)
		{
			if (bHasHat((EHatType)i))
			{
				ClothingManager.vUnlock((EHatType)i);
			}
		}
		for (int i = 0; i < (int)EClothesColor.NumClothesColors; ++i)
		{
			if (bHasClothes((EClothesColor)i))
			{
				ClothingManager.vUnlock((EClothesColor)i);
			}
		}
		for (int i = 0; i < (int)ESkinColor.NumSkinColors; ++i)
		{
			if (bHasSkin((ESkinColor)i))
			{
				ClothingManager.vUnlock((ESkinColor)i);
			}
		}
		for (int i = 0; i < (int)ECharmCurse.Num; ++i)
		{
			ECharmCurse eCharmCurse = (ECharmCurse)i;
			int nCount = nGetCount(eCharmCurse);
			if (nCount > 0 && !CharmCurseManager.bItemMaxed(eCharmCurse))
			{
				CharmCurseManager.vIncrementItem(eCharmCurse, nCount);
			}
		}
		PersistentData.vSave();
	}
}
