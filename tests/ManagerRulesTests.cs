using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The rules of the upgrade and tutorial managers, on the data the start gives them, kept through a save and a load.
	/// </summary>
	public class ManagerRulesTests
	{
		[Fact]
		public void UpgradeCostAndLockFollowTheLevelAndTheLevelIsKept()
		{
			TestGame.vStartFresh();
			Upgrade poHealth = UpgradeManager.poGetUpgrade("UpgradeStartingHealth");
			Assert.Equal(2500, UpgradeManager.nGetUpgradeCost(poHealth));
			Assert.Equal(0.0f, UpgradeManager.fGetUpgradeValue(poHealth));
			UpgradeManager.vAcquireUpgrade(poHealth);
			Assert.Equal(7500, UpgradeManager.nGetUpgradeCost(poHealth));
			Assert.Equal(2.0f, UpgradeManager.fGetUpgradeValue(poHealth));
			UpgradeManager.vAcquireUpgrade(poHealth);
			UpgradeManager.vAcquireUpgrade(poHealth);
			Assert.Equal(2, poHealth.nGetLevel());
			Assert.Equal(0, UpgradeManager.nGetUpgradeCost(poHealth));
			Assert.False(UpgradeManager.bUpgradeLocked(poHealth));

			// A level that waits for another upgrade's level is locked until that one has it.
			Upgrade poGold = UpgradeManager.poGetUpgrade("UpgradeSilverToGold");
			poGold.m_Levels[0].m_RequiredUpgrade = "UpgradeCopperToSilver";
			poGold.m_Levels[0].m_RequiredLevel = 1;
			Assert.True(UpgradeManager.bUpgradeLocked(poGold));
			UpgradeManager.vAcquireUpgrade(UpgradeManager.poGetUpgrade("UpgradeCopperToSilver"));
			Assert.False(UpgradeManager.bUpgradeLocked(poGold));

			// A tutorial with nothing to show is complete at once; both are there after a restart.
			Assert.False(TutorialManager.bTutorialComplete(ETutorialObject.PumpkinHazard));
			TutorialManager.vInitTutorial(new GameObject("Pumpkin").transform, ETutorialObject.PumpkinHazard);
			Assert.True(TutorialManager.bTutorialComplete(ETutorialObject.PumpkinHazard));
			TestGame.vRun("focus false", "focus true");
			TestGame.vRestart();
			Assert.Equal(2, UpgradeManager.poGetUpgrade("UpgradeStartingHealth").nGetLevel());
			Assert.Equal(1, UpgradeManager.poGetUpgrade("UpgradeCopperToSilver").nGetLevel());
			Assert.True(TutorialManager.bTutorialComplete(ETutorialObject.PumpkinHazard));
			Assert.False(TutorialManager.bTutorialComplete(ETutorialObject.TreeBridge));
			Assert.Equal(0, Engine.s_nExceptionCount);
		}
	}
}
