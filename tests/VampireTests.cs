using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The vampire's rules in a run begun from the main menu: his health and armour, his power-ups' time, his speed.
	/// </summary>
	public class VampireTests
	{
		private static void vStartRun()
		{
			TestGame.vStartFresh(200);
			TestGame.vRun("click StartButton", "frames 45");
			Assert.Equal(EStateMachineState.Run, LeVamp.eGetCurrentState());
		}

		[Fact]
		public void DamageLowersHealthArmourTakesAHitAndTheLastPointEndsTheRun()
		{
			vStartRun();
			LeVampHealth poHealth = LeVamp.poGetHealth();
			poHealth.vSetHealth(2.0f);
			SDamageInfo oHit = new SDamageInfo();
			oHit.m_fDamage = 1.0f;
			poHealth.vGiveArmor();
			poHealth.bGetHurt(oHit);
			Assert.Equal(2.0f, poHealth.fGetHealth());
			poHealth.bGetHurt(oHit);
			Assert.Equal(1.0f, poHealth.fGetHealth());
			Assert.True(poHealth.bAlive());
			poHealth.bGetHurt(oHit);
			Assert.False(poHealth.bAlive());
			Assert.Equal(EStateMachineState.Dead, LeVamp.eGetCurrentState());
			TestGame.vRun("frames 600");
			Assert.True(TestGame.bSceneEnabled("AAR"));
			Assert.False(TestGame.bSceneEnabled("Gameplay"));
		}

		[Fact]
		public void APowerUpEndsAfterItsTimeAndTheSpeedFollowsTheDifficulty()
		{
			vStartRun();
			LeVamp poVamp = LeVamp.poGetInstance();
			PowerUpManager.vAddPowerUp(EPowerUp.Jitterbean);
			Assert.True(PowerUpManager.bPowerUpActive(EPowerUp.Jitterbean));
			for (int i = 0; i < 6 * 30 + 5; i++)
			{
				LeVamp.poGetHealth().vGiveArmor();
				Engine.vRunFrame();
			}
			Assert.False(PowerUpManager.bPowerUpActive(EPowerUp.Jitterbean));

			// At the hardest the treadmill moves him at his hard speed.
			SessionData.poGetInstance().m_SecondsToMaxDifficulty = 0.01f;
			LeVamp.poGetHealth().vGiveArmor();
			Engine.vRunFrame();
			Assert.Equal(1.0f, SessionData.fGetBaseDifficulty());
			float fBefore = Treadmill.poGetInstance().fGetTotalDistance();
			for (int i = 0; i < 30; i++)
			{
				LeVamp.poGetHealth().vGiveArmor();
				Engine.vRunFrame();
			}
			float fExpected = poVamp.m_WalkSpeedHard * 30 * Engine.s_fFrameStep;
			Assert.InRange(Treadmill.poGetInstance().fGetTotalDistance() - fBefore, fExpected * 0.95f, fExpected * 1.05f);
			Assert.Equal(0, Engine.s_nExceptionCount);
		}
	}
}
