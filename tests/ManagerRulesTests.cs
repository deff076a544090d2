using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The rules of the upgrade and tutorial managers, on the data the start gives them.
	/// </summary>
	public class ManagerRulesTests
	{
		[Fact]
		public void UpgradeCostAndLockFollowTheLevel()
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

			// A tutorial with nothing to show is complete at once.
			Assert.False(TutorialManager.bTutorialComplete(ETutorialObject.Store));
			TutorialManager.vInitTutorial(new GameObject("Store").transform, ETutorialObject.Store);
			Assert.True(TutorialManager.bTutorialComplete(ETutorialObject.Store));
			Assert.Equal(0, Engine.s_nExceptionCount);
		}
	}
}
