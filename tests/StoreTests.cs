/*
 * Drives the store through the clicks a player makes, from a fresh game holding a chosen number of
 * coins, and checks the rows, the coins, the saved items and the stats. vStart gives each test its
 * own data folder and balance, vOpen reaches a tab through the crypt menu, and vExit returns to
 * that menu, so a test switches tabs with vExit then vOpen. Rows are found by their child name
 * under the table, and bShown tells which of a row's buttons or marks is active. Each test ends by
 * checking that the engine counted no exceptions.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The store, opened as the player does (main menu, crypt menu, a tab): its lists, buying with coins, the bank and
	/// the billing, and the ways out.
	/// </summary>
	public class StoreTests
	{
		private const string c_szStore = "/Root_GeneralStoreWithClipping/Store";
		private const string c_szTable = c_szStore + "/Panel/Table";
		/// <summary>
		/// Bank rows are named by this prefix plus a two-digit number, as in "…iap01".
		/// </summary>
		private const string c_szSku = "com.welnono.levamp.iap";

		// From the main menu (or the crypt menu, open after leaving the store) to a tab of the store.
		private static void vOpen(string szTab)
		{
			// After vExit the crypt menu is still showing, so the main menu's button is clicked
			// only on the first open.
			if (!TestGame.bSceneEnabled("LeCryptMenuScreen"))
			{
				TestGame.vRun("click /Root_Frontend/MainMenuScreen/LeCryptButton", "frames 5");
			}
			TestGame.vRun("click /Root_LeCryptMenuScreen/LeCryptMenuScreen/" + szTab + "Button", "frames 5");
		}

		private static void vStart(int nCoins)
		{
			TestGame.vStartFresh(200);
			// The tests take the balance to be exactly nCoins after this: vStart(1000) shows
			// "1000" in the store, and vStart(1125) leaves 0 after the 1125-coin beret.
			PersistentData.vAdjustCoins(nCoins);
		}

		private static StoreListItem poRow(string szRow)
		{
			GameObject poRow = GameObject.Find(c_szTable + "/" + szRow);
			// The message names the missing row instead of leaving a null reference further on.
			Assert.True(poRow != null, "no row " + szRow);
			return poRow.GetComponent<StoreListItem>();
		}

		private static int nRows()
		{
			// Every child of the table is counted as a row.
			return GameObject.Find(c_szTable).transform.childCount;
		}

		private static bool bShown(string szRow, string szPart)
		{
			// GameObject.Find finds active objects only, so a part that exists but is hidden
			// counts as not shown.
			return GameObject.Find(c_szTable + "/" + szRow + "/" + szPart) != null;
		}

		private static string szTitle()
		{
			return GameObject.Find(c_szStore + "/Title").GetComponent<UILabel>().text;
		}

		private static void vExit()
		{
			TestGame.vRun("click " + c_szStore + "/Exit", "frames 5");
		}

		private static void vBuy(string szRow)
		{
			TestGame.vRun("click " + c_szTable + "/" + szRow + "/Buy", "frames 2");
		}

		private static float fTotal(EStat eStat)
		{
			Stat poStat = null;
			// Only the total is used; the Stat passed by ref starts null.
			return StatManager.fGetStatTotal(ref poStat, eStat);
		}

		[Fact]
		public void EachTabListsItsRows()
		{
			vStart(1000);
			vOpen("Clothing");
			Assert.Equal("Clothes", szTitle());
			Assert.Equal(10 + 20 + 19, nRows());
			Assert.Equal("Beret", poRow("11").m_NameLabel.text);
			Assert.Equal("Very French.", poRow("11").m_DescriptionLabel.text);
			Assert.Equal("1125", poRow("11").m_PriceLabel.text);
			Assert.True(bShown("11", "Buy"));
			Assert.Equal("Red Clothes", poRow("22").m_NameLabel.text);
			Assert.Equal("Grey Skin", poRow("58").m_NameLabel.text);
			// A default item is equipped from the start, so its row shows Equipped and no Buy.
			Assert.True(bShown("10", "Equipped") && !bShown("10", "Buy"));
			Assert.True(GameObject.Find(c_szStore + "/Restore") != null);
			Assert.Equal("1000", GameObject.Find(c_szStore + "/Coins/Label").GetComponent<UILabel>().text);

			vExit();
			vOpen("Charms");
			Assert.Equal("Charms and Curses", szTitle());
			Assert.Equal(14, nRows());
			Assert.Equal("Armored Heart", poRow("10").m_NameLabel.text);
			Assert.Equal("Armored Heart x5", poRow("17").m_NameLabel.text);
			Assert.Equal("0", poRow("17").m_CountLabel.text);
			Assert.Equal("3400", poRow("17").m_PriceLabel.text);

			vExit();
			vOpen("PowerUps");
			Assert.Equal(3, nRows());
			Assert.Equal("Bat Form", poRow("10").m_NameLabel.text);
			Assert.Equal("Bat Form lasts 12 seconds.", poRow("10").m_DescriptionLabel.text);
			Assert.Equal("2100", poRow("10").m_PriceLabel.text);

			vExit();
			vOpen("Upgrades");
			Assert.Equal(1, nRows());
			Assert.Equal("Thick Blood", poRow("10").m_NameLabel.text);
			Assert.Equal("2500", poRow("10").m_PriceLabel.text);

			vExit();
			vOpen("Banc");
			Assert.Equal("Bank", szTitle());
			Assert.Equal(15, nRows());
			// Bank rows show a money price rather than coins.
			Assert.Equal("$0.99", poRow(c_szSku + "01").m_PriceLabel.text);
			Assert.Equal(0, Engine.s_nExceptionCount);
		}

		[Fact]
		public void BuyingWithCoins()
		{
			vStart(20000);
			vOpen("Clothing");
			vBuy("11");
			Assert.Equal(20000 - 1125, PersistentData.nCoins);
			Assert.True(ClothingManager.fIsUnlocked(EHatType.Hat1));
			Assert.True(bShown("11", "Equip") && !bShown("11", "Buy"));

			vExit();
			vOpen("Charms");
			vBuy("10");
			// Row 10 adds one Armored Heart and row 17 adds five, so the count is 1 + 5 = 6.
			vBuy("17");
			vBuy("14");
			Assert.Equal(6, CharmCurseManager.nGetCount(ECharmCurse.ArmoredHeart));
			Assert.Equal("6", poRow("10").m_CountLabel.text);
			Assert.Equal(1, CharmCurseManager.nGetCount(ECharmCurse.Curse1));
			// PurchasedCharm counts the charms, 6, not the two purchases.
			Assert.Equal(6f, fTotal(EStat.PurchasedCharm));
			Assert.Equal(1f, fTotal(EStat.PurchasedCurse));

			vExit();
			vOpen("Upgrades");
			vBuy("10");
			Assert.Equal(1, UpgradeManager.poGetUpgrade("UpgradeStartingHealth").nGetLevel());
			// The next level costs more, and the row shows the new price.
			Assert.Equal("7500", poRow("10").m_PriceLabel.text);
			vExit();
			vOpen("PowerUps");
			vBuy("11");
			Assert.Equal(1, UpgradeManager.poGetUpgrade("UpgradeHypnosis").nGetLevel());
			// Hat 1125, hearts 725 and 3400, row 14 825, upgrade 2500, power-up 2100: 12675 in
			// all.
			int nSpent = 1125 + 725 + 3400 + 825 + 2500 + 2100;
			Assert.Equal(20000 - nSpent, PersistentData.nCoins);
			Assert.Equal((float)nSpent, fTotal(EStat.FrancsSpent));
			Assert.Equal(0, Engine.s_nExceptionCount);

			// Kept across a restart: the hat, the charms, the upgrades, the coins; the store shows the hat equipped.
			TestGame.vRun("focus false");
			// The data folder survives vRestart, so only what the game has written there comes
			// back.
			TestGame.vRestart(200);
			Assert.True(ClothingManager.fIsUnlocked(EHatType.Hat1));
			Assert.Equal(6, CharmCurseManager.nGetCount(ECharmCurse.ArmoredHeart));
			Assert.Equal(1, UpgradeManager.poGetUpgrade("UpgradeStartingHealth").nGetLevel());
			Assert.Equal(20000 - nSpent, PersistentData.nCoins);
			vOpen("Clothing");
			Assert.True(bShown("11", "Equip"));
			Assert.Equal(0, Engine.s_nExceptionCount);
		}

		// From the store to a run: what the vampire wears there, his shown parts (only these, before "clothes") and his
		// clothes' and skin's colours.
		private static string szVampireInRun()
		{
			vExit();
			TestGame.vRun("click /Root_LeCryptMenuScreen/LeCryptMenuScreen/ExitButton", "frames 5", "click StartButton", "frames 60");
			Assert.True(TestGame.bSceneEnabled("Gameplay"));
			return TestGame.szOutput(() => TestGame.vRun("show"));
		}

		[Fact]
		public void TheEquippedItemIsWhatTheVampireWears()
		{
			vStart(20000);
			vOpen("Clothing");
			// On a first start the defaults are equipped.
			Assert.True(bShown("10", "Equipped") && bShown("20", "Equipped") && bShown("40", "Equipped"));
			// Each item is bought and then equipped; row 12 is equipped after row 11, so row 11
			// falls back to Equip.
			foreach (string szRow in new string[] { "11", "12", "22", "42" })
			{
				vBuy(szRow);
				TestGame.vRun("click " + c_szTable + "/" + szRow + "/Equip", "frames 2");
			}
			// What LeVamp puts on at his start; one item equipped per slot.
			Assert.Equal("Hat2", PlayerPrefs.GetString("m_HatVariant", ""));
			Assert.Equal("Red", PlayerPrefs.GetString("m_ClothesVariant", ""));
			Assert.Equal("Red", PlayerPrefs.GetString("m_SkinVariant", ""));
			Assert.True(bShown("12", "Equipped") && bShown("11", "Equip") && !bShown("11", "Equipped"));
			Assert.True(bShown("22", "Equipped") && bShown("42", "Equipped") && bShown("20", "Equip"));
			// Red is printed as the colour 1,0,0 for both clothes and skin.
			Assert.Contains("vampire Hat2 clothes 1,0,0 skin 1,0,0", szVampireInRun());
			Assert.Equal(0, Engine.s_nExceptionCount);

			TestGame.vRun("focus false");
			TestGame.vRestart(200);
			vOpen("Clothing");
			Assert.True(bShown("12", "Equipped") && bShown("22", "Equipped") && bShown("42", "Equipped"));
			Assert.Contains("vampire Hat2 clothes 1,0,0 skin 1,0,0", szVampireInRun());
			Assert.Equal(0, Engine.s_nExceptionCount);
		}

		[Fact]
		public void CountsAndLevelsStopAtTheirCaps()
		{
			vStart(30000);
			vOpen("Charms");
			vBuy("11");
			vBuy("18");
			Assert.True(bShown("11", "Buy"));
			// A second five-pack brings Rejuvenation to 10, where neither row offers Buy any more.
			vBuy("18");
			Assert.Equal(10, CharmCurseManager.nGetCount(ECharmCurse.Rejuvenation));
			Assert.False(bShown("11", "Buy") || bShown("18", "Buy"));
			Assert.True(bShown("11", "Purchased"));

			vExit();
			vOpen("Upgrades");
			vBuy("10");
			// The second buy reaches the last level, so the row shows Maxed.
			vBuy("10");
			Assert.Equal(2, UpgradeManager.poGetUpgrade("UpgradeStartingHealth").nGetLevel());
			Assert.True(bShown("10", "Maxed") && !bShown("10", "Buy"));
			// 725 for row 11, 3400 twice for row 18, then 2500 and 7500 for the two upgrade
			// levels.
			Assert.Equal(30000 - 725 - 3400 - 3400 - 2500 - 7500, PersistentData.nCoins);
			Assert.Equal(0, Engine.s_nExceptionCount);
		}

		[Fact]
		public void TooDearSendsToTheBank()
		{
			vStart(1125);
			vOpen("Clothing");
			// Row 17's price is above 1125: no coins are taken, nothing unlocks, and after a while
			// the store shows the bank.
			vBuy("17");
			TestGame.vRun("frames 60");
			Assert.Equal("Bank", szTitle());
			Assert.False(ClothingManager.fIsUnlocked(EHatType.Hat7));
			Assert.Equal(1125, PersistentData.nCoins);

			// A price equal to the coins held buys.
			vExit();
			vOpen("Clothing");
			// With 1125 coins the 1125 beret buys, leaving 0, and the store stays on the clothes.
			vBuy("11");
			Assert.True(ClothingManager.fIsUnlocked(EHatType.Hat1));
			Assert.Equal(0, PersistentData.nCoins);
			Assert.Equal("Clothes", szTitle());
			Assert.Equal(0, Engine.s_nExceptionCount);
		}

		[Fact]
		public void TheBankSellsOnlyWhatIsPaid()
		{
			vStart(0);
			vOpen("Banc");
			// An unpaid product fails with the error logged, and neither coins nor screen change.
			string szOut = TestGame.szOutput(() => TestGame.vRun("click " + c_szTable + "/" + c_szSku + "01/Buy", "frames 60"));
			Assert.Contains("General Store p_Purchase failed with p_strError: unpaid: " + c_szSku + "01", szOut);
			Assert.Equal(0, PersistentData.nCoins);
			Assert.Equal("Bank", szTitle());

			// Restore with nothing paid grants nothing.
			TestGame.vRun("click " + c_szStore + "/Restore", "frames 2");
			Assert.Equal(0, PersistentData.nCoins);

			GoogleIAB.vMarkPaid(c_szSku + "01");
			// Once marked paid, product 01 grants 5000 coins.
			vBuy(c_szSku + "01");
			Assert.Equal(5000, PersistentData.nCoins);
			Assert.Equal(0, Engine.s_nExceptionCount);
		}

		[Fact]
		public void ThePaidProductGrantsItsItems()
		{
			vStart(0);
			vOpen("Banc");
			foreach (string szSku in new string[] { "03", "06", "10", "13" })
			{
				GoogleIAB.vMarkPaid(c_szSku + szSku);
				vBuy(c_szSku + szSku);
			}
			// The four paid products together grant 18000 coins, plus the items checked below; one
			// upgrade level is granted and the next level stays at 0.
			Assert.Equal(18000, PersistentData.nCoins);
			Assert.Equal(1, UpgradeManager.poGetUpgrade("UpgradeCopperToSilver").nGetLevel());
			Assert.True(bShown(c_szSku + "06", "Purchased"));
			Assert.Equal(0, UpgradeManager.poGetUpgrade("UpgradeSilverToGold").nGetLevel());
			Assert.True(ClothingManager.fIsUnlocked(EHatType.Hat9) && !ClothingManager.fIsUnlocked(EClothesColor.Red));
			Assert.Equal(5, CharmCurseManager.nGetCount(ECharmCurse.LivreFree));
			Assert.Equal(0, CharmCurseManager.nGetCount(ECharmCurse.Curse1));

			// Paid once, granted once.
			TestGame.vRun("frames 60");
			// Buying 03 again does not grant its coins a second time.
			vBuy(c_szSku + "03");
			TestGame.vRun("frames 60");
			Assert.Equal(18000, PersistentData.nCoins);
			Assert.Equal(0, Engine.s_nExceptionCount);
		}

		[Fact]
		public void BackKeyAndFocus()
		{
			vStart(0);
			vOpen("Upgrades");
			// Escape unloads the store scene and leaves the main and crypt menus enabled.
			TestGame.vRun("key Escape", "frames 5");
			Assert.False(SceneManager.isSceneLoaded("GeneralStoreWithClipping"));
			Assert.True(TestGame.bSceneEnabled("Frontend") && TestGame.bSceneEnabled("LeCryptMenuScreen"));

			vOpen("PowerUps");
			GameObject poStore = GameObject.Find(c_szStore);
			// Losing and regaining focus rebuilds the store: a new object at the same path, still
			// on the same tab.
			TestGame.vRun("focus false", "focus true", "frames 30");
			Assert.True(GameObject.Find(c_szStore) != null && GameObject.Find(c_szStore) != poStore);
			Assert.Equal("Power-ups", szTitle());
			Assert.Equal(0, Engine.s_nExceptionCount);
		}
	}
}
