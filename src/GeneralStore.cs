using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Shop screen for one store category at a time. The category comes from
/// LeCryptMenuScreen.selectedStore on enable, and switching category reloads the whole scene
/// instead of rebuilding the list in place.
/// </summary>
public class GeneralStore : MonoBehaviour
{
	[System.Serializable]
	public enum eStoreType
	{
		None = -1,
		Clothes,
		Charms,
		PowerUps,
		Upgrades,
		Bank
	}

	/// <summary>
	/// Price tables are indexed by the enum value of the item, not by its list row. Each table must
	/// have at least as many entries as the matching count or icon array, or building the list
	/// throws.
	/// </summary>
	public static int[] m_PowerUpPrices = new int[] { 0, 2100, 2200, 2300, 2400, 2500 };
	public static int[] m_HatPrices = new int[] { 0, 1125, 1125, 1125, 4050, 4050, 4050, 9500, 9500, 12150 };
	/// <summary>
	/// Read with the same index as m_ClothesColorIcons and EClothesColor, so the order of all three
	/// must match.
	/// </summary>
	public static int[] m_ClothesColorPrices = new int[] { 0, 1800, 450, 450, 450, 450, 720, 720, 1800, 720, 1800, 1125, 1125, 1125, 720, 1125, 1125, 1800, 720, 225 };
	/// <summary>
	/// Indexed by the raw ESkinColor value, including the skipped Black entry, so removing that
	/// entry here would shift every later price.
	/// </summary>
	public static int[] m_SkinColorPrices = new int[] { 0, 1350, 400, 400, 400, 400, 675, 675, 1350, 675, 1350, 950, 950, 950, 675, 950, 950, 1350, 675, 180 };
	/// <summary>
	/// The first Charm_MAX entries are single prices and the next Charm_MAX are the x5 pack prices.
	/// The 14 entries here therefore assume Charm_MAX is 7.
	/// </summary>
	public static int[] m_CharmCursePrices = new int[] { 725, 725, 725, 725, 825, 1125, 1125, 3400, 3400, 3400, 3400, 3920, 5340, 5340 };

	/// <summary>
	/// Static so that OpenStore can set it before the scene exists. OnEnable overwrites it from
	/// LeCryptMenuScreen.selectedStore, so that field is the one that decides.
	/// </summary>
	private static eStoreType m_storeType = eStoreType.None;

	public UILabel m_titleLabel;
	public StoreListItem m_listItemTemplate;
	public UITable m_itemTable;
	public GameObject m_CoinsButton;
	public GameObject m_restorePurchasesButton;
	private GameObject m_lastSelectedItem;

	private List<StoreListItem> m_listItems = new List<StoreListItem>();

	private bool m_PreviousPurchaseFailed = false;
	public GameObject ExitButton;

	public UISprite[] m_PowerUpIcons;
	public UISprite[] m_HatIcons;
	public UISprite[] m_ClothesColorIcons;
	public UISprite[] m_SkinColorIcons;
	public UISprite[] m_CharmCurseIcons;
	public CoinPackIconDef[] m_CoinPackIcons;

	private void Update()
	{
		if( Input.GetKeyDown( KeyCode.Escape ) )
		{
			// Escape (the Android back key) goes through the same OnClick path as the on-screen
			// exit button.
			ExitButton.SendMessage( "OnClick" );
		}
	}

	private void OnApplicationFocus( bool p_fFocus )
	{
		// Regaining focus, for example after the platform purchase dialog, reloads the store scene
		// so that coins, purchases and inventory are read again.
		if( p_fFocus == true )
		{
			LeCryptMenuScreen.CryptOpen = true;
			MainMenuScreen.Instance.SetStartButtonEnabled( false );
			ReloadStore( m_storeType );
		}
		else
		{
			UnityEngine.Debug.Log( "Focus Lost by GeneralStore." );
		}
	}

	private void OnEnable()
	{
		// OnEnable runs again on every scene reload, which resets the list each time.
		m_storeType = LeCryptMenuScreen.selectedStore;

		if( m_CoinsButton )
		{
			m_CoinsButton.collider.enabled = false;			// Disable the coin button
		}

		// Set the failed purchase status
		m_PreviousPurchaseFailed = LeCryptMenuScreen.m_PreviousPurchaseFailed;
		// The flag is cleared after it has been copied, so a failure only affects the next opening
		// of the store.
		LeCryptMenuScreen.m_PreviousPurchaseFailed = false;

		GoogleIABManager.purchaseFailedEvent += purchaseFailed;
		StartCoroutine( vInitialize() );
	}
	private void OnDisable()
	{
		GoogleIABManager.purchaseFailedEvent -= purchaseFailed;
		CleanupListItems();
	}

	private void purchaseFailed( string error )
	{
		Debug.LogError( "General Store p_Purchase failed with p_strError: " + error );
		// Only bank (real-money) failures reopen the store. Failures from other categories are
		// only logged.
		if( m_storeType == eStoreType.Bank )
		{
			LeCryptMenuScreen.m_PreviousPurchaseFailed = true;				// Open the Bank again
			OpenLeBankMenu();			// display the store, so the player will see the error message
		}
	}

	private IEnumerator vInitialize()
	{
		// Prices, unlock states and coins all come from PersistentData, so the list must not be
		// built before it has loaded.
		while( !PersistentData.isLoaded )
		{
			yield return null;
		}

		// Set the title, so people won't get confused later when they want to return to The Cript
		InitializeStoreTitle();


		// On a device the list waits until the inventory query finishes so that owned items show
		// as purchased. This can wait forever if the query never finishes.
		if( BatsStoreKitEventListener.BillingSupported )
		{
			// wait for the data request to complete before continuing
			while( !BatsStoreKitEventListener.datarequest( BatsStoreKitEventListener.EDataRequest.Inventory ).m_fFinished )
			{
				// Most of the time, whatever we're using to test on the editor doesn't support billing
				if( Application.isEditor )
				{
					// In the editor the list is built straight away with whatever product data is
					// present.
					break;
				}
				Debug.Log( "Waiting for BatsStoreKitEventListener to check Inventory..." );
				yield return null;
			}
		}

		InitializeListItems();

		// if the store is opened with fading, fade the view now
		if( LeCryptMenuScreen.openStoreWithFade )
		{
			// The fade-in happens only after the list is built, so the player never sees an empty
			// or half-filled table.
			FullscreenFade.FadeFromBlack( string.Empty );
			LeCryptMenuScreen.openStoreWithFade = false;
		}
	}

	private void InitializeStoreTitle()
	{
		string strLookup = "StoreTitle";

		switch( m_storeType )
		{
		case eStoreType.Clothes:
			strLookup += "Clothes";
			break;

		case eStoreType.Charms:
			strLookup += "Charms";
			break;

		case eStoreType.PowerUps:
			strLookup += "PowerUps";
			break;

		case eStoreType.Upgrades:
			strLookup += "Upgrades";
			break;

		case eStoreType.Bank:
			strLookup += "Bank";
			break;

		default:
			// An unknown category looks up the key "Undefined" instead of "StoreTitle"+suffix.
			strLookup = "Undefined";
			break;
		}

		if( m_titleLabel )
		{
			m_titleLabel.text = Localization.instance.Get( strLookup );
		}
	}


	private void InitializeListItems()
	{
		// We need to set the template active because otherwise the template won't return from NGUITools.Destroy in CleanupListItems
		if( m_listItemTemplate != null )
		{
			// New rows are cloned from the template, and the clones copy its active state. The
			// template is therefore active while rows are added and hidden again afterwards.
			m_listItemTemplate.gameObject.SetActive( true );
		}

		// Never set to true here. InitializeBankList turns the button on after this line has
		// already hidden it.
		bool bShowRestorePurchasesButton = false;

		switch( m_storeType )
		{
		case eStoreType.Clothes:
			InitializeClothingList();
			break;

		case eStoreType.Charms:
			InitializeCharmsList();
			break;

		case eStoreType.PowerUps:
			InitializePowerUpsList();
			break;

		case eStoreType.Upgrades:
			InitializeUpgradeList();
			break;

		case eStoreType.Bank:
			InitializeBankList();
			break;

		default:
			break;
		}

		if( m_restorePurchasesButton )
		{
			m_restorePurchasesButton.SetActive( bShowRestorePurchasesButton );
		}

		if( m_listItemTemplate != null )
		{
			m_listItemTemplate.gameObject.SetActive( false );
		}

		// Reposition the list to avoid spurious positioning.
		if( m_itemTable )
		{
			m_itemTable.Reposition();
		}

		// Gives every row a back reference to this store, without replacing one that is already
		// set.
		for( int i = 0; i < m_listItems.Count; ++i )
		{
			if( m_listItems[ i ].m_store == null )
			{
				m_listItems[ i ].m_store = this;
			}
		}
	}

	/// <summary>
	/// Row order is all hats, then clothes colors, then skin colors without Black. PurchaseItem,
	/// EquipItem and the vReset methods rebuild the enum value from the list index using this
	/// layout.
	/// </summary>
	private void InitializeClothingList()
	{
		// Set the player prefs to disable the NEW! labels on the clothing menu
		PlayerPrefs.SetInt( "NewLeCryptClothes", 1 );

		int nListCounter = 0;

		#region Hats
		for( int i = 0; i < ClothingManager.HatCount; ++i )
		{
			EHatType eHat = (EHatType)i;

			vAddStoreListItem( nListCounter );
			m_listItems[ nListCounter ].SetListIndex( nListCounter );

			m_listItems[ nListCounter ].SetLocked( false );
			m_listItems[ nListCounter ].SetPurchased( ClothingManager.fIsUnlocked( eHat ) );
			m_listItems[ nListCounter ].SetName( ClothingManager.strGetName( eHat ) );
			m_listItems[ nListCounter ].SetDescription( ClothingManager.strGetDesc( eHat ) );
			m_listItems[ nListCounter ].SetPrice( m_HatPrices[ i ] );
			m_listItems[ nListCounter ].SetIcon( m_HatIcons[ i ] );
			nListCounter++;
		}
		#endregion

		#region Clothes Colors
		for( int i = 0; i < ClothingManager.ClothesColorCount; ++i )
		{
			EClothesColor eColor = (EClothesColor)i;

			vAddStoreListItem( nListCounter );
			m_listItems[ nListCounter ].SetListIndex( nListCounter );

			m_listItems[ nListCounter ].SetLocked( false );
			m_listItems[ nListCounter ].SetPurchased( ClothingManager.fIsUnlocked( eColor ) );
			m_listItems[ nListCounter ].SetName( ClothingManager.strGetName( eColor ) );
			m_listItems[ nListCounter ].SetDescription( ClothingManager.strGetDesc( eColor ) );
			m_listItems[ nListCounter ].SetPrice( m_ClothesColorPrices[ i ] );
			m_listItems[ nListCounter ].SetIcon( m_ClothesColorIcons[ i ] );
			nListCounter++;
		}
		#endregion

		#region Skin Colors
		for( int i = 0; i < ClothingManager.SkinColorCount; ++i )
		{
			ESkinColor eColor = (ESkinColor)i;

			// We don't want players to purchase the Black skin, so skip it.
			if( eColor == ESkinColor.Black )
			{
				// Skipping Black leaves no row for it, so every skin after Black sits one row
				// earlier than HatCount + ClothesColorCount + its enum value.
				continue;
			}

			vAddStoreListItem( nListCounter );
			m_listItems[ nListCounter ].SetListIndex( nListCounter );

			m_listItems[ nListCounter ].SetLocked( false );
			m_listItems[ nListCounter ].SetPurchased( ClothingManager.fIsUnlocked( eColor ) );
			m_listItems[ nListCounter ].SetName( ClothingManager.strGetName( eColor ) );
			m_listItems[ nListCounter ].SetDescription( ClothingManager.strGetDesc( eColor ) );
			m_listItems[ nListCounter ].SetPrice( m_SkinColorPrices[ i ] );
			m_listItems[ nListCounter ].SetIcon( m_SkinColorIcons[ i ] );
			nListCounter++;
		}
		#endregion

		// Nil makes each reset method read the equipped variant from PlayerPrefs, so the equipped
		// item is marked when the store opens.
		vResetEquippableHats( EHatType.Nil );
		vResetEquippableClothes( EClothesColor.Nil );
		vResetEquippableSkins( ESkinColor.Nil );
	}

	private void InitializeCharmsList()
	{
		// Set the player prefs to disable the NEW! labels on the clothing menu
		PlayerPrefs.SetInt( "NewLeCryptCharms", 1 );

		// Rows 0..Charm_MAX-1 are singles and rows Charm_MAX..2*Charm_MAX-1 are x5 packs of the
		// same charm. PurchaseItem depends on this offset.
		int nCharmCount = (int)ECharmCurse.Charm_MAX;
		int nListIndex = 0;
		for( int i = 0; i < nCharmCount; ++i )
		{
			nListIndex = i;
			ECharmCurse eCharmCurse = (ECharmCurse)i;
			vAddStoreListItem( nListIndex );
			m_listItems[ nListIndex ].SetListIndex( nListIndex );

			// A charm that is maxed shows as purchased, which blocks buying it.
			m_listItems[ nListIndex ].SetPurchased( CharmCurseManager.bItemMaxed( eCharmCurse ) );
			m_listItems[ nListIndex ].SetName( CharmCurseManager.strGetName( eCharmCurse ) );
			m_listItems[ nListIndex ].SetDescription( CharmCurseManager.strGetDesc( eCharmCurse ) );
			m_listItems[ nListIndex ].SetCount( CharmCurseManager.nGetCount( eCharmCurse ) );
			m_listItems[ nListIndex ].SetPrice( m_CharmCursePrices[ nListIndex ] );
			m_listItems[ nListIndex ].SetIcon( m_CharmCurseIcons[ nListIndex ] );
		}

		// Charms and Curse Multi-Packs
		int nPackCount = nCharmCount;
		for( int i = 0; i < nPackCount; ++i )
		{
			nListIndex = i + nCharmCount;
			ECharmCurse eCharmCurse = (ECharmCurse)i;
			vAddStoreListItem( nListIndex );
			m_listItems[ nListIndex ].SetListIndex( nListIndex );

			m_listItems[ nListIndex ].SetPurchased( CharmCurseManager.bItemMaxed( eCharmCurse ) );
			m_listItems[ nListIndex ].SetName( CharmCurseManager.strGetName( eCharmCurse ) + " x5" );
			m_listItems[ nListIndex ].SetDescription( CharmCurseManager.strGetDesc( eCharmCurse ) );
			m_listItems[ nListIndex ].SetCount( CharmCurseManager.nGetCount( eCharmCurse ) );
			m_listItems[ nListIndex ].SetPrice( m_CharmCursePrices[ nListIndex ] );
			// The pack uses the single item's icon, so only Charm_MAX icons are needed.
			m_listItems[ nListIndex ].SetIcon( m_CharmCurseIcons[ i ] );
		}
	}

	private void InitializeBankList()
	{
		// You must be on your phone to purchase coins
		if( BatsStoreKitEventListener.Products.Count > 0 )
		{
			// Add the buttons for all the listings we got from the IAP interface
			int nProductCount = BatsStoreKitEventListener.Products.Count;
			for( int i = 0; i < nProductCount; ++i )
			{
				vAddStoreListItem( i );
				m_listItems[ i ].SetListIndex( i );

				m_listItems[ i ].SetName( BatsStoreKitEventListener.Products[ i ].Name );
				// The SKU is also placed in the object name, so a click can be matched to its
				// product.
				m_listItems[ i ].SetObjectName( BatsStoreKitEventListener.Products[ i ].SKU );		// Used to identify the item when clicked
				m_listItems[ i ].SetDescription( BatsStoreKitEventListener.Products[ i ].Desc );
				// Replace a leading € with the localized currency text
				string strPrice = BatsStoreKitEventListener.Products[ i ].Price;
				string strEuroPrice = Localization.instance.Get( "UnitsEuroMoney" );
				// 8364 is the code point of the euro sign (U+20AC). An empty price string throws
				// at this line.
				if( strPrice[ 0 ] == 8364 )
				{
					strPrice = strEuroPrice + strPrice.Substring( 1, strPrice.Length - 1 );	// cut out the euro and replace it with money from the csv
				}
				m_listItems[ i ].SetPrice( strPrice );

				// Stash the icon depending on which prefab we're using
				int nCoinPackSize = BatsStoreKitEventListener.GetCoinPackSize( BatsStoreKitEventListener.Products[ i ].SKU );
				string strUpgradeName = BatsStoreKitEventListener.GetIAPUpgradeName( BatsStoreKitEventListener.Products[ i ].SKU );
				ContentPack cpContentPack = BatsStoreKitEventListener.GetIAPContentPack( BatsStoreKitEventListener.Products[ i ].SKU );

				if( nCoinPackSize != 0 )
				{
					foreach( CoinPackIconDef cpidPackDef in m_CoinPackIcons )
					{
						// The icon is chosen by exact match on the pack size, not by "at or
						// below". A size that matches no entry leaves the template icon.
						if( nCoinPackSize == cpidPackDef.m_UsedWhenSizeAtOrBelow )
						{
							m_listItems[ i ].SetIcon( cpidPackDef.m_CoinPackIcon );
							break;
						}
					}

					m_listItems[ i ].SetPurchased( false );
				}
				else if( strUpgradeName != string.Empty )
				{
					BatsStoreKitEventListener.SetIAPStoreItem( strUpgradeName, m_listItems[ i ] );
					Upgrade uUpgrade = UpgradeManager.poGetUpgrade( strUpgradeName );

					if( uUpgrade != null )
					{
						// Set the used up property
						int nUpgradeCost = UpgradeManager.nGetUpgradeCost( uUpgrade );
						// A cost of zero or less means no level is left to buy.
						if( nUpgradeCost <= 0 )
						{
							// Multi-level upgrades show as maxed
							if( uUpgrade.m_Levels.Length > 1 )
							{
								m_listItems[ i ].SetMaxed( true );
							}
							// Single-level upgrades show as purchased
							else
							{
								m_listItems[ i ].SetPurchased( true );
							}
						}
						// There's still another level we can have
						else
						{
							m_listItems[ i ].SetMaxed( false );
							m_listItems[ i ].SetPurchased( false );
						}

						// Set the appropriate icon
						UISprite uspriteIconSprite = uUpgrade.m_Icon;
						m_listItems[ i ].SetIcon( uspriteIconSprite );
					}
				}
				else if( cpContentPack != null )
				{
					m_listItems[i].SetIcon( cpContentPack.Icon );
					if( cpContentPack.fShouldDisable() )
					{
						m_listItems[ i ].SetPurchased( true );
						m_listItems[ i ].SetWarning( false );
					}
					else if( cpContentPack.fShouldWarn() )
					{
						m_listItems[ i ].SetPurchased( false );
						m_listItems[ i ].SetWarning( true );
					}
					else
					{
						m_listItems[ i ].SetPurchased( false );
						m_listItems[ i ].SetWarning( false );
					}
				}
			}
		}
		else
		{
			// With no product list (editor or no billing), a single text-only row explains why.
			// PurchaseItem sends a click on it to OpenLeBankMenu.
			int nListCounter = 0;

			vAddStoreListItem( nListCounter );
			m_listItems[ nListCounter ].SetListIndex( nListCounter );

			m_listItems[ nListCounter ].SetName( Localization.instance.Get( "IAPNotAvailable" ) );
			m_listItems[ nListCounter ].SetObjectName( nListCounter.ToString().PadLeft( 2, '0' ) + ' ' + "IAPNotAvailable" );
			m_listItems[ nListCounter ].SetDescription( Localization.instance.Get( "IAPNotAvailableDescription" ) );
			m_listItems[ nListCounter ].SetPrice( string.Empty );
			m_listItems[ nListCounter ].SetTextOnly( true );
			m_listItems[ nListCounter ].SetPurchased( false );
			m_listItems[ nListCounter ].SetActivated( true );
		}

		if( m_restorePurchasesButton )
		{
			m_restorePurchasesButton.SetActive( true );
		}

		// The bank list itself is the place where the failure was shown, so the flag does not need
		// to outlive this build.
		m_PreviousPurchaseFailed = false;      //just clear the flag
	}

	private void InitializeUpgradeList()
	{
		// Add the Stat listings
		int nUpgrades = UpgradeManager.nGetUpgrades();
		int nListCounter = 0;
		for( int i = 0; i < nUpgrades; ++i )
		{
			Upgrade uUpgrade = UpgradeManager.poGetUpgrade( i );

			// Power-ups and IAP upgrades have their own lists. Because of this filter, the row
			// number and the upgrade index differ.
			if( !uUpgrade.m_IsPowerup && !uUpgrade.m_IsIAP )
			{
				vAddStoreListItem( nListCounter );
				// The list index stores the upgrade index i, not the row number, because
				// PurchaseItem passes it to poGetUpgrade.
				m_listItems[ nListCounter ].SetListIndex( i );

				bool bLocked = UpgradeManager.bUpgradeLocked( uUpgrade );
				m_listItems[ nListCounter ].SetLocked( bLocked );

				string strStatNameText = UpgradeManager.szGetUpgradeNameText( uUpgrade );
				m_listItems[ nListCounter ].SetName( strStatNameText );

				string strStatDescText = UpgradeManager.szGetNextUpgradeLevelText( uUpgrade );
				m_listItems[ nListCounter ].SetDescription( strStatDescText );

				int nCost = UpgradeManager.nGetUpgradeCost( uUpgrade );
				m_listItems[ nListCounter ].SetPrice( nCost );

				// Single level upgrades don't have levels, so we'll have to check here if they're purchased
				if( nCost <= 0 && uUpgrade.m_Levels.Length == 1 )
				{
					m_listItems[ nListCounter ].SetPurchased( true );
				}
				else
				{
					m_listItems[ nListCounter ].SetMaxed( nCost <= 0 );
				}

				UISprite uspriteIconSprite = uUpgrade.m_Icon;
				m_listItems[ nListCounter ].SetIcon( uspriteIconSprite );

				nListCounter++;
			}
		}



	}

	private void InitializePowerUpsList()
	{
		// Add the Stat listings
		int nUpgrades = UpgradeManager.nGetUpgrades();
		int nListCounter = 0;
		for( int i = 0; i < nUpgrades; ++i )
		{
			Upgrade uUpgrade = UpgradeManager.poGetUpgrade( i );
			if( uUpgrade.m_IsPowerup )
			{
				vAddStoreListItem( nListCounter );
				// As in the upgrade list, the index is the upgrade index so PurchaseItem can look
				// it up.
				m_listItems[ nListCounter ].SetListIndex( i );

				string strStatNameText = UpgradeManager.szGetUpgradeNameText( uUpgrade );
				string strStatDescText = UpgradeManager.szGetNextUpgradeLevelText( uUpgrade );

				m_listItems[ nListCounter ].SetName( strStatNameText );
				m_listItems[ nListCounter ].SetDescription( strStatDescText );

				int nCost = UpgradeManager.nGetUpgradeCost( uUpgrade );
				m_listItems[ nListCounter ].SetPrice( nCost );
				m_listItems[ nListCounter ].SetMaxed( nCost <= 0 );

				UISprite uspriteIconSprite = uUpgrade.m_Icon;
				m_listItems[ nListCounter ].SetIcon( uspriteIconSprite );

				nListCounter++;
			}
		}

	}

	// Gives the player some free coins to buy the item with
	private void FreeCoins()
	{
		PersistentData.vAdjustCoins( 1234 );
	}

	// remove and the destroy the game objects in the m_listItems
	private void CleanupListItems()
	{
		StoreListItem listItem = null;
		for( int i = 0; i < m_listItems.Count; ++i )
		{
			listItem = m_listItems[ i ];
			if( listItem )
			{
				// Deactivates the row before destroying it. The template is kept so the next build
				// can clone it again.
				listItem.OnActivate( false );

				// don't destroy the template itself, only its instances
				if( listItem != m_listItemTemplate )
				{
					NGUITools.Destroy( listItem.gameObject );
				}
			}
		}

		m_listItems.Clear();
		// Frees the list's capacity as well, since the rows are rebuilt on every reload.
		m_listItems.TrimExcess();
	}

	/// <summary>
	/// Overwritten by OnEnable from LeCryptMenuScreen.selectedStore, so calling this alone does not
	/// choose the store that opens.
	/// </summary>
	public static void OpenStore( eStoreType type = eStoreType.None )
	{
		m_storeType = type;
	}

	private void OnSelectionChange( string selection )
	{

	}

	private void SetAllItemsPurchasedState( bool state )
	{
		for( int i = 0; i < m_listItems.Count; ++i )
		{
			StoreListItem listItem = m_listItems[ i ];
			listItem.SetPurchased( state );
		}
	}

	// These purchases will be from clothes, charms and power-ups
	private void PurchaseItem( GameObject go )
	{
		// Called from the row's buy button, so the StoreListItem sits on the button's parent.
		StoreListItem listItem = go.transform.parent.GetComponent<StoreListItem>();
		if( listItem != null )
		{
			// If this button/item is used to send players to the Bank, open the Bank
			if( listItem.GetShouldSendToBank() )
			{
				OpenLeBankMenu();	// Handles closing the store as well
				return;
			}

			switch( m_storeType )
			{
			case eStoreType.Clothes:
				{
					// Example with 10 hats and 20 clothes colors: index 12 is clothes color 2, and
					// index 31 is row 1 of the skins.
					int eIx = listItem.GetListIndex();

					// Check if we're dealing with a hat
					if( eIx >= ClothingManager.HatCount )
					{
						eIx -= ClothingManager.HatCount;

						// Check if we're dealing with a skin color or a clothes color
						if( eIx >= ClothingManager.ClothesColorCount )
						{
							// Rows after Black are one lower than their enum value, so this
							// subtraction uses the row number as an ESkinColor. Skins after Black
							// therefore map to the previous enum value and its price.
							eIx -= ClothingManager.ClothesColorCount;

							if( eIx >= ClothingManager.SkinColorCount )
							{
								Debug.LogError( "Attempting to unlock item with #" + listItem.GetListIndex() );
								return;
							}

							listItem.SetPurchased( true );
							listItem.SetEquippable( true );
							// Coins are taken without checking the balance here. The row's own buy
							// state is relied on to stop a purchase the player cannot afford.
							PersistentData.vAdjustCoins( -GeneralStore.m_SkinColorPrices[ eIx ] );
							ESkinColor eColor = (ESkinColor)eIx;
							ClothingManager.vUnlock( eColor );
							Debug.Log( "Unlocking " + eColor.ToString() );
						}
						else
						{
							listItem.SetPurchased( true );
							listItem.SetEquippable( true );
							PersistentData.vAdjustCoins( -GeneralStore.m_ClothesColorPrices[ eIx ] );
							EClothesColor eColor = (EClothesColor)eIx;
							ClothingManager.vUnlock( eColor );
							Debug.Log( "Unlocking " + eColor.ToString() );
						}
					}
					else
					{
						listItem.SetPurchased( true );
						listItem.SetEquippable( true );
						PersistentData.vAdjustCoins( -GeneralStore.m_HatPrices[ eIx ] );
						EHatType eHat = (EHatType)eIx;
						ClothingManager.vUnlock( eHat );
						Debug.Log( "Unlocking " + eHat.ToString() );
					}
				}
				break;

			case eStoreType.Charms:
				{
					// Single or Multipacks?
					int eIx = listItem.GetListIndex();
					int nQuantity = 1;
					// Example with Charm_MAX 7: list index 9 is a x5 pack of charm 2.
					if( eIx >= (int)ECharmCurse.Charm_MAX )
					{
						nQuantity = 5;
						eIx -= (int)ECharmCurse.Charm_MAX;
					}

					if( -1 < eIx && eIx < (int)ECharmCurse.Charm_MAX )
					{
						ECharmCurse eCharmCurse = (ECharmCurse)eIx;

						// The price uses the full list index, so the pack price comes from the
						// second half of the table.
						PersistentData.vAdjustCoins( -GeneralStore.m_CharmCursePrices[ listItem.GetListIndex() ] );

						CharmCurseManager.vIncrementItem( (ECharmCurse)eIx, nQuantity );

						Stat statCharmocrate = null;

						if( CharmCurseManager.bIsCharm( (ECharmCurse)eIx ) )
						{
							StatManager.vAdjustStat( ref statCharmocrate, EStat.PurchasedCharm, nQuantity );
						}
						else
						{
							StatManager.vAdjustStat( ref statCharmocrate, EStat.PurchasedCurse, nQuantity );
						}

						PersistentData.vSave();

						// Retrieve the new maximum value for the Charm Curse, the charms and the muliti-packs
						m_listItems[ eIx ].SetCount( CharmCurseManager.nGetCount( eCharmCurse ) );
						// Singles and packs share one count, so both rows for the charm are
						// updated.
						m_listItems[ eIx + (int)ECharmCurse.Charm_MAX ].SetCount( CharmCurseManager.nGetCount( eCharmCurse ) );

						// Switch the buttons to the purchased state if appropriate
						m_listItems[ eIx ].SetPurchased( CharmCurseManager.bItemMaxed( (ECharmCurse)eIx ) );
						m_listItems[ eIx + (int)ECharmCurse.Charm_MAX ].SetPurchased( CharmCurseManager.bItemMaxed( (ECharmCurse)eIx ) );
					}
				}
				break;

			case eStoreType.PowerUps:
			case eStoreType.Upgrades:
				{
					// PowerUps and Upgrades store the upgrade index as the list index, so it can
					// be passed to poGetUpgrade directly.
					Upgrade uUpgrade = UpgradeManager.poGetUpgrade( listItem.GetListIndex() );

					// Buy the upgrade
					int nCost = UpgradeManager.nGetUpgradeCost( uUpgrade );
					PersistentData.vAdjustCoins( -nCost );
					UpgradeManager.vAcquireUpgrade( uUpgrade );

					// Disable the purchase button if the upgraded item is maxed out
					nCost = UpgradeManager.nGetUpgradeCost( uUpgrade );
					listItem.SetPrice( nCost );

					// Update the text for the next level
					string strStatDescText = UpgradeManager.szGetNextUpgradeLevelText( uUpgrade );
					listItem.SetDescription( strStatDescText );

					if( uUpgrade.m_Levels.Length == 1 )
					{
						listItem.SetPurchased( true );
					}
					else
					{
						listItem.SetMaxed( nCost <= 0 );
					}

					// A purchase can unlock other upgrades, so the locked state of every row is
					// checked again.
					for( int i = 0; i < m_listItems.Count; ++i )
					{
						int nListIx = m_listItems[ i ].GetListIndex();
						Upgrade uNewCheck = UpgradeManager.poGetUpgrade( nListIx );

						m_listItems[ i ].SetLocked( UpgradeManager.bUpgradeLocked( uNewCheck ) );
					}

					// Log to flurry what we bought
					FlurryAgent.Instance.logEvent( "Purchased",
													new Dictionary<string, string>
													{
														{ "Item", uUpgrade.m_Lookup + uUpgrade.nGetLevel() }
													} );

					PersistentData.vSave();

				}
				break;

			case eStoreType.Bank:
				// Bank rows use the product position as their list index, so it also indexes
				// Products.
				int nPurchased = listItem.GetListIndex();
				if( BatsStoreKitEventListener.Products.Count > 0 )
				{
					Callback<bool> cbFinishedWithPurchase =
					(bool t_fSuccess) =>
					{
						// The callback can run after the scene has reloaded. It uses nPurchased
						// captured at click time to index m_listItems.
						if( t_fSuccess )
						{
							// Immediately give players power-ups/ item upgrades in the store front
							if( !string.IsNullOrEmpty( BatsStoreKitEventListener.GetIAPUpgradeName( BatsStoreKitEventListener.Products[ nPurchased ].SKU ) ) )
							{
								// Only upgrade SKUs are marked here. Coin packs remain available
								// to buy again.
								m_listItems[ nPurchased ].SetPurchased( true );
							}
						}
					};
					BatsStoreKitEventListener.vPurchaseItem( BatsStoreKitEventListener.Products[ nPurchased ].SKU, cbFinishedWithPurchase );
				}
				else
				{
					// If you're not able to purchase things from the store, open the Bank menu where they'll be told to go to their device
					OpenLeBankMenu();
				}
				break;

			default:
				break;
			}
		}
	}

	// These items will be our owned clothes, charms and power-ups (only if you've unlocked some of them)
	private void EquipItem( GameObject go )
	{
		StoreListItem listItem = go.transform.parent.GetComponent<StoreListItem>();

		switch( m_storeType )
		{
		case eStoreType.Clothes:
			if( listItem != null )
			{
				int eIx = listItem.GetListIndex();

				// Check if we're dealing with a hat
				if( eIx >= ClothingManager.HatCount )
				{
					eIx -= ClothingManager.HatCount;

					// Check if we're dealing with a skin color or a clothes color
					if( eIx >= ClothingManager.ClothesColorCount )
					{
						eIx -= ClothingManager.ClothesColorCount;

						if( eIx >= ClothingManager.SkinColorCount )
						{
							Debug.LogError( "Attempting to equip item with #" + listItem.GetListIndex() );
							return;
						}

						ESkinColor eColor = (ESkinColor)eIx;
						// The enum name is passed as the variant name, so enum names must match
						// the variant names.
						LeVamp.poGetInstance().vSetSkinVariant( eColor.ToString() );
						vResetEquippableSkins( eColor );
						listItem.SetEquippable( false );
						Debug.Log( "[GENERALSTORE] Equip Skin: " + eColor.ToString() );
					}
					else
					{
						EClothesColor eColor = (EClothesColor)eIx;
						LeVamp.poGetInstance().vSetClothingVariant( eColor.ToString() );
						vResetEquippableClothes( eColor );
						listItem.SetEquippable( false );
						Debug.Log( "[GENERALSTORE] Equip Clothes: " + eColor.ToString() );
					}
				}
				else
				{
					EHatType eHat = (EHatType)eIx;
					LeVamp.poGetInstance().vSetHatVariant( eHat.ToString() );
					vResetEquippableHats( eHat );
					listItem.SetEquippable( false );
					Debug.Log( "[GENERALSTORE] Equip Hat: " + eHat.ToString() );
				}
			}
			break;

		default:
			break;
		}
	}


	private void vResetEquippableHats( EHatType p_eEquipped = EHatType.Nil )
	{
		if( m_storeType == eStoreType.Clothes )
		{
			if( p_eEquipped == EHatType.Nil )
			{
				try
				{
					// The saved variant is a string. A value that does not parse falls back to
					// Nil, and then no hat shows as equipped.
					p_eEquipped = (EHatType)System.Enum.Parse( typeof( EHatType ), PlayerPrefs.GetString( "m_HatVariant", "Normal" ) );
				}
				catch( System.Exception ex )
				{
					p_eEquipped = EHatType.Nil;
				}
			}

			for( int i = 0; i < ClothingManager.HatCount; ++i )
			{
				EHatType eType = (EHatType)i;
				// Hats occupy rows 0..HatCount-1, so the enum value and the row number are the
				// same.
				StoreListItem poStoreItem = m_listItems[ i ];
				if( eType == p_eEquipped )
				{
					poStoreItem.SetEquipped( true );
					poStoreItem.SetEquippable( false );
				}
				else
				{
					poStoreItem.SetEquipped( false );
					poStoreItem.SetEquippable( ClothingManager.fIsUnlocked( eType ) );
				}
			}
		}
	}

	private void vResetEquippableClothes( EClothesColor p_eEquipped = EClothesColor.Nil )
	{
		if( m_storeType == eStoreType.Clothes )
		{
			if( p_eEquipped == EClothesColor.Nil )
			{
				try
				{
					p_eEquipped = (EClothesColor)System.Enum.Parse( typeof( EClothesColor ), PlayerPrefs.GetString( "m_ClothesVariant", "Normal" ) );
				}
				catch( System.Exception ex )
				{
					p_eEquipped = EClothesColor.Nil;
				}
			}

			int nListCounter = 0;
			for( int i = 0; i < ClothingManager.ClothesColorCount; ++i )
			{
				EClothesColor eType = (EClothesColor)i;
				// Clothes colors start right after the hats and are never skipped.
				StoreListItem poStoreItem = m_listItems[ ClothingManager.HatCount + nListCounter ];
				if( eType == p_eEquipped )
				{
					poStoreItem.SetEquipped( true );
					poStoreItem.SetEquippable( false );
				}
				else
				{
					poStoreItem.SetEquipped( false );
					poStoreItem.SetEquippable( ClothingManager.fIsUnlocked( eType ) );
				}

				nListCounter++;
			}
		}
	}

	private void vResetEquippableSkins( ESkinColor p_eEquipped = ESkinColor.Nil )
	{
		if( m_storeType == eStoreType.Clothes )
		{
			if( p_eEquipped == ESkinColor.Nil )
			{
				try
				{
					p_eEquipped = (ESkinColor)System.Enum.Parse( typeof( ESkinColor ), PlayerPrefs.GetString( "m_SkinVariant", "Normal" ) );
				}
				catch( System.Exception ex )
				{
					p_eEquipped = ESkinColor.Nil;
				}
			}

			for( int i = 0; i < ClothingManager.SkinColorCount; ++i )
			{
				ESkinColor eType = (ESkinColor)i;

				// We don't want players to see Black in the from-end store yet
				if( eType == ESkinColor.Black )
				{
					continue;
				}

				// This row uses the enum value. Because Black has no row, skins after Black reach
				// the row one past their own and can run off the end of the list.
				StoreListItem poStoreItem = m_listItems[ ClothingManager.HatCount + ClothingManager.ClothesColorCount + i ];
				if( eType == p_eEquipped )
				{
					poStoreItem.SetEquipped( true );
					poStoreItem.SetEquippable( false );
				}
				else
				{
					poStoreItem.SetEquipped( false );
					poStoreItem.SetEquippable( ClothingManager.fIsUnlocked( eType ) );
				}
			}
		}
	}

	private void OpenLeBankMenu()
	{
		// The reload runs when the fade to black finishes, by a message sent to this object.
		FullscreenFade.FadeToBlack( "ReloadStoreAsBankMenu", gameObject );
	}

	private void ReloadStoreAsBankMenu()
	{
		// We have to unload both, because they use the same name
		if( SceneManager.isSceneLoaded( "GeneralStoreWithClipping" ) )
		{
			SceneManager.UnloadScene( "GeneralStoreWithClipping" );
		}
		else if( SceneManager.isSceneLoaded( "GeneralStore" ) )
		{
			SceneManager.UnloadScene( "GeneralStore" );
		}

		LeCryptMenuScreen.selectedStore = eStoreType.Bank;
		LeCryptMenuScreen.openStoreWithFade = true;
		// The reload restarts OnEnable, which reads selectedStore and the fade flag set just
		// before.
		SceneManager.LoadScene( "GeneralStoreWithClipping" );
	}

	private void ReloadStore( eStoreType type )
	{
		// We have to unload both, because they use the same name
		if( SceneManager.isSceneLoaded( "GeneralStoreWithClipping" ) )
		{
			SceneManager.UnloadScene( "GeneralStoreWithClipping" );
		}
		else if( SceneManager.isSceneLoaded( "GeneralStore" ) )
		{
			SceneManager.UnloadScene( "GeneralStore" );
		}

		LeCryptMenuScreen.openStoreWithFade = true;
		LeCryptMenuScreen.selectedStore = type;
		SceneManager.LoadScene( "GeneralStoreWithClipping" );
	}


	private void ExitButtonPressed()
	{
		AudioManager.vFadeInLoopingMusicCue( AudioManager.LoopingMusicCue.FrontEnd, 1f );

		MainMenuScreen.AutoOpenLeCryptMenu();
		// The front end is loaded before the store is unloaded, so at least one scene with a
		// camera stays loaded.
		SceneManager.LoadScene( "Frontend" );

		// We have to unload both, because they use the same name
		if( SceneManager.isSceneLoaded( "GeneralStoreWithClipping" ) )
		{
			SceneManager.UnloadScene( "GeneralStoreWithClipping" );
		}
		else if( SceneManager.isSceneLoaded( "GeneralStore" ) )
		{
			SceneManager.UnloadScene( "GeneralStore" );
		}

		// switch back to the menu camera
		CameraManager.Instance().SetActiveCamera( "Menu Camera" );
	}

	private void OnItemClicked( GameObject go )
	{
		// unselect previous selected item
		if( m_lastSelectedItem != null )
		{
			if( m_lastSelectedItem != go )	// selecting different item
			{
				m_lastSelectedItem = go;
			}
			else // selecting the same item
			{
				m_lastSelectedItem = null;
			}
		}
		else // first time selecting any item
		{
			m_lastSelectedItem = go;
		}

		UICheckbox checkbox = go.GetComponent<UICheckbox>();
		StoreListItem listItem = go.GetComponent<StoreListItem>();
	}

	public GameObject GetLastSelectedListItem()
	{
		return m_lastSelectedItem;
	}

	/// <summary>
	/// Adds a row only if index i does not exist yet, so calling it again for the same index does
	/// nothing. Callers index m_listItems[i] right after the call, which assumes the rows are added
	/// in order from 0.
	/// </summary>
	private void vAddStoreListItem( int i )
	{
		// isn't seen broken with sceneInit, but just in case...
		if( m_listItems.Count < i + 1 )
		{
			if( m_listItemTemplate )
			{
				GameObject goInstance = NGUITools.AddChild( m_itemTable.gameObject, m_listItemTemplate.gameObject );
				if( goInstance )
				{
					// set unique name, or NGUI will complain and screw up
					goInstance.name = ( i + 10 ).ToString();

					StoreListItem listItem = goInstance.GetComponent<StoreListItem>();
					if( listItem )
					{
						m_listItems.Add( listItem );
					}
				}
			}
		}
	}


	#region Store Event Handlers
	private void RestoreButtonClicked( GameObject sender )
	{
		//recache the restore button since it is now part of the event
		if( m_restorePurchasesButton == null )
		{
			m_restorePurchasesButton = sender;
		}

		// Check if you've got any bought products in your account.
		BatsStoreKitEventListener.vQueryInventory();
	}
	#endregion
}
