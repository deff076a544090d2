// The store scenes (GeneralStore, and GeneralStoreWithClipping: the same store in a clipped panel), and the store's data
// in Startup's managers: the upgrades (power-ups among them) with their levels, and the charms and curses.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	private const int c_nCharmCurseMax = 10;

	private static void vBuildGeneralStore()
	{
		vBuildStore("GeneralStore", false);
	}

	private static void vBuildGeneralStoreWithClipping()
	{
		vBuildStore("GeneralStoreWithClipping", true);
	}

	// The store: title, coins, the list (a table in a panel) and its row template, the icons, restore and exit.
	private static void vBuildStore(string szScene, bool bClip)
	{
		GameObject poRootObject = poRoot(szScene);
		GeneralStore poStore = poAdd<GeneralStore>("Store", poRootObject);
		GameObject poStoreObject = poStore.gameObject;
		poStore.m_titleLabel = poLabel("Title", poStoreObject, string.Empty);

		UIButton poCoins = poButton("Coins", poStoreObject, null, null);
		poCoins.gameObject.AddComponent<StoreCoinsLabel>().m_Label = poCoins.transform.Find("Label").GetComponent<UILabel>();
		poStore.m_CoinsButton = poCoins.gameObject;
		// Restore, left out of m_restorePurchasesButton (which the list hides), is cached by the store when clicked.
		poButton("Restore", poStoreObject, poStoreObject, "RestoreButtonClicked", "StoreRestore");
		poStore.ExitButton = poButton("Exit", poStoreObject, poStoreObject, "ExitButtonPressed", "StoreExit").gameObject;

		UIPanel poPanel = poAdd<UIPanel>("Panel", poStoreObject);
		if (bClip)
		{
			poPanel.clipping = UIDrawCall.Clipping.SoftClip;
			poPanel.clipRange = new Vector4(0f, -60f, 640f, 480f);
		}
		poStore.m_itemTable = poAdd<UITable>("Table", poPanel.gameObject);
		poStore.m_itemTable.columns = 1;
		poStore.m_itemTable.padding = new Vector2(4f, 4f);
		poStore.m_listItemTemplate = poRow(poStoreObject, poStore);

		GameObject poIcons = poChild("Icons", poStoreObject);
		poIcons.SetActive(false);
		poStore.m_HatIcons = apoIcons(poIcons, "Hat_", Enum.GetNames(typeof(EHatType)), (int)EHatType.NumHats);
		poStore.m_ClothesColorIcons = apoIcons(poIcons, "Clothes_", Enum.GetNames(typeof(EClothesColor)), (int)EClothesColor.NumClothesColors);
		poStore.m_SkinColorIcons = apoIcons(poIcons, "Skin_", Enum.GetNames(typeof(ESkinColor)), (int)ESkinColor.NumSkinColors);
		poStore.m_CharmCurseIcons = apoIcons(poIcons, "CharmCurse_", Enum.GetNames(typeof(ECharmCurse)), (int)ECharmCurse.Num);
		poStore.m_PowerUpIcons = apoIcons(poIcons, "PowerUp_", Enum.GetNames(typeof(EPowerUp)), Enum.GetNames(typeof(EPowerUp)).Length);
		int[] anPackSizes = { 5000, 11000, 18000, 34000, 100000 };
		poStore.m_CoinPackIcons = new CoinPackIconDef[anPackSizes.Length];
		for (int i = 0; i < anPackSizes.Length; ++i)
		{
			poStore.m_CoinPackIcons[i] = new CoinPackIconDef();
			poStore.m_CoinPackIcons[i].m_UsedWhenSizeAtOrBelow = anPackSizes[i];
			poStore.m_CoinPackIcons[i].m_CoinPackIcon = poStoreSprite("CoinPack" + anPackSizes[i], poIcons, "CoinPack" + anPackSizes[i], 64f);
		}
		poRootObject.SetActive(true);
	}

	// The row template: its labels, icon, buy and equip buttons (to the row, which passes them to the store), the marks of
	// its states, and its checkbox (one row selected at a time) that shows the description.
	private static StoreListItem poRow(GameObject poParent, GeneralStore poStore)
	{
		StoreListItem poRow = poAdd<StoreListItem>("Row", poParent);
		GameObject poRowObject = poRow.gameObject;
		poRow.m_store = poStore;
		poRowObject.AddComponent<BoxCollider>();
		UICheckbox poCheckbox = poRowObject.AddComponent<UICheckbox>();
		poCheckbox.startsChecked = false;
		poCheckbox.optionCanBeNone = true;
		poCheckbox.radioButtonRoot = poStore.m_itemTable.transform;
		UIButtonMessage poMessage = poRowObject.AddComponent<UIButtonMessage>();
		poMessage.target = poStore.gameObject;
		poMessage.functionName = "OnItemClicked";
		poStoreSprite("Background", poRowObject, "StoreRow", 1f).transform.localScale = new Vector3(600f, 110f, 1f);
		poRow.m_IconSprite = poStoreSprite("Icon", poRowObject, string.Empty, 64f);
		poRow.m_NameLabel = poLabel("Name", poRowObject, string.Empty);
		poRow.m_PriceLabel = poLabel("Price", poRowObject, string.Empty);
		poRow.m_CountLabel = poLabel("Count", poRowObject, string.Empty);
		poRow.m_ActivatedDetails = poChild("Details", poRowObject);
		poRow.m_DescriptionLabel = poLabel("Description", poRow.m_ActivatedDetails, string.Empty);
		poRow.m_PurchaseButton = poButton("Buy", poRowObject, poRowObject, "PurchaseButtonClicked", "StoreBuy").gameObject;
		poRow.m_EquipButton = poButton("Equip", poRowObject, poRowObject, "EquipButtonClicked", "StoreEquip").gameObject;
		poRow.m_LockedMark = poLabel("Locked", poRowObject, "StoreLocked", "StoreLocked").gameObject;
		poRow.m_PurchasedMark = poLabel("Purchased", poRowObject, "StorePurchased", "StorePurchased").gameObject;
		poRow.m_MaxedMark = poLabel("Maxed", poRowObject, "StoreMaxed", "StoreMaxed").gameObject;
		poRow.m_WarningMark = poLabel("Warning", poRowObject, "StoreWarning", "StoreWarning").gameObject;
		poRow.m_EquippedMark = poLabel("Equipped", poRowObject, "StoreEquipped", "StoreEquipped").gameObject;
		poRowObject.SetActive(false);
		return poRow;
	}

	private static UISprite poStoreSprite(string szName, GameObject poParent, string szSprite, float fSize)
	{
		UISprite poSprite = Scenes.poSprite(szName, poParent, szSprite);
		poSprite.atlas = s_poAtlas;
		poSprite.transform.localScale = new Vector3(fSize, fSize, 1f);
		return poSprite;
	}

	private static UISprite[] apoIcons(GameObject poParent, string szPrefix, string[] aszNames, int nCount)
	{
		UISprite[] apoIcons = new UISprite[nCount];
		List<string> listNames = new List<string>(aszNames);
		listNames.Remove("Nil");
		for (int i = 0; i < nCount; ++i)
		{
			apoIcons[i] = poStoreSprite(szPrefix + listNames[i], poParent, szPrefix + listNames[i], 64f);
		}
		return apoIcons;
	}

	// The upgrades: starting health, the coin upgrades sold in the bank, and a power-up per EPowerUp priced by the
	// store's table; a level's text key is the upgrade's name and the level number.
	static partial void vSetupUpgrades(UpgradeManager poManager)
	{
		GameObject poIcons = poChild("UpgradeIcons", poManager.gameObject);
		poIcons.SetActive(false);
		List<Upgrade> listUpgrades = new List<Upgrade>();
		listUpgrades.Add(poUpgrade("UpgradeStartingHealth", poIcons, false, false, new int[] { 2500, 7500 }, new float[] { 2f, 3f }));
		listUpgrades.Add(poUpgrade("UpgradeCopperToSilver", poIcons, false, true, new int[] { 1 }, new float[] { 1f }));
		listUpgrades.Add(poUpgrade("UpgradeSilverToGold", poIcons, false, true, new int[] { 1 }, new float[] { 1f }));
		int nPowerUpLevels = GeneralStore.m_PowerUpPrices.Length - 1;
		int[] anCosts = new int[nPowerUpLevels];
		float[] afTimes = new float[nPowerUpLevels];
		for (int i = 0; i < nPowerUpLevels; ++i)
		{
			anCosts[i] = GeneralStore.m_PowerUpPrices[i + 1];
			afTimes[i] = 12f + 2f * i;
		}
		foreach (string szPowerUp in Enum.GetNames(typeof(EPowerUp)))
		{
			listUpgrades.Add(poUpgrade("Upgrade" + szPowerUp, poIcons, true, false, anCosts, afTimes));
		}
		poManager.m_Upgrades = listUpgrades.ToArray();
	}

	private static Upgrade poUpgrade(string szLookup, GameObject poIcons, bool bPowerUp, bool bIAP, int[] anCosts, float[] afValues)
	{
		Upgrade poUpgrade = new Upgrade();
		poUpgrade.m_Lookup = szLookup;
		poUpgrade.m_IsPowerup = bPowerUp;
		poUpgrade.m_IsIAP = bIAP;
		poUpgrade.m_Icon = poStoreSprite(szLookup, poIcons, szLookup, 64f);
		poUpgrade.m_Levels = new Upgrade.Level[anCosts.Length];
		for (int i = 0; i < anCosts.Length; ++i)
		{
			poUpgrade.m_Levels[i] = new Upgrade.Level();
			poUpgrade.m_Levels[i].m_Cost = anCosts[i];
			poUpgrade.m_Levels[i].m_Value = afValues[i];
			poUpgrade.m_Levels[i].m_TextLookup = szLookup + (i + 1);
		}
		return poUpgrade;
	}

	// The charms (activated when picked before a run; Livre Free when the pick closes) and the curses (a score bonus).
	static partial void vSetupCharmCurses(CharmCurseManager poManager)
	{
		poManager.m_CharmCurseData = new CharmCurseManager.CharmCurseData[(int)ECharmCurse.Num];
		for (int i = 0; i < (int)ECharmCurse.Num; ++i)
		{
			ECharmCurse eCharmCurse = (ECharmCurse)i;
			CharmCurseManager.CharmCurseData poData = new CharmCurseManager.CharmCurseData();
			poData.m_Type = eCharmCurse;
			poData.m_Charm = CharmCurseManager.bIsCharm(eCharmCurse);
			poData.m_Max = c_nCharmCurseMax;
			poData.m_ScoreMultiplier = poData.m_Charm ? 0f : 0.25f * (i - (int)ECharmCurse.NumCurses + 1);
			poData.m_ActivateImmediately = poData.m_Charm && eCharmCurse != ECharmCurse.LivreFree;
			poData.m_SingleActivation = true;
			poManager.m_CharmCurseData[i] = poData;
		}
	}
}
