using System;
using System.Globalization;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The obstacles and creatures of a run, each through its owner and state machine in the real run: the spawners are
	/// stopped and the object spawned from its bucket, then driven by the host's taps and swipes and by the runner.
	/// </summary>
	public class ObstacleTests
	{
		// A run on a level of one kind of segment after the start.
		private static void vStartRun(string szSegment = "SegmentMeadow", bool bRunTutorials = false)
		{
			TestGame.vStartFresh(150, bRunTutorials);
			TestGame.vRun("tap 640 360", "frames 60", "click StartButton");
			TestGame.vRunUntil(() => LeVamp.eGetCurrentState() == EStateMachineState.Run, 300);
			foreach (SpawnManager poManager in UnityEngine.Object.FindObjectsOfType(typeof(SpawnManager)))
			{
				poManager.enabled = false;
			}
			foreach (Transform poChild in poSpawned())
			{
				poChild.gameObject.SetActive(false);
			}
			BLSEnvironmentManager.poGetInstance().m_Scenes = new string[] { szSegment };
			Host.vRunFrames(30);
			LeVamp.poGetHealth().vSetHealth(3.0f);
		}

		private static Transform poSpawned()
		{
			return GameObject.Find("/Root_Gameplay/Treadmill/Spawned").transform;
		}

		// Spawned from its bucket on the spawn line, as the foreground spawner does.
		private static T poSpawn<T>(string szType) where T : Component
		{
			SpawnManager poManager = GameObject.Find("/Root_Gameplay/GameplayAnchor/SpawnManagerForeground").GetComponent<SpawnManager>();
			poManager.poGetBucket(szType).vSpawn(poSpawned());
			T poSpawn = null;
			foreach (Transform poChild in poSpawned())
			{
				if (poChild.name == szType && poChild.gameObject.activeSelf && (!poSpawn || poChild.position.x > poSpawn.transform.position.x))
				{
					poSpawn = poChild.GetComponent<T>();
				}
			}
			return poSpawn;
		}

		// Back in the pool, or destroyed when the pool is full.
		private static bool bGone(Component poObject)
		{
			return !poObject || !poObject.gameObject.activeInHierarchy;
		}

		private static float fAhead(Component poObject)
		{
			return poObject.transform.position.x - LeVamp.poGetTransform().position.x;
		}

		private static string szPoint(Vector3 vecWorld, float fDX = 0.0f, float fDY = 0.0f)
		{
			Vector3 vecScreen = Camera.main.WorldToScreenPoint(vecWorld);
			return (vecScreen.x + fDX).ToString(CultureInfo.InvariantCulture) + " " + (vecScreen.y + fDY).ToString(CultureInfo.InvariantCulture);
		}

		private static Vector3 vecCenter(Component poObject, string szChild)
		{
			return (szChild == null ? poObject.transform : poObject.transform.Find(szChild)).GetComponent<Collider>().bounds.center;
		}

		private static EStateMachineState eState(Component poOwner)
		{
			return poOwner.GetComponent<StateMachine>().eGetCurrentState();
		}

		private static float fStat(EStat eStat)
		{
			Stat poStat = null;
			return StatManager.fGetStatSession(ref poStat, eStat);
		}

		[Fact]
		public void CliffBoulderBreaksUnderThreeTapsTripsTheRunnerAndGivesWayToTheBat()
		{
			vStartRun();
			CliffBoulder poBoulder = poSpawn<CliffBoulder>("CliffBoulder");
			TestGame.vRunUntil(() => fAhead(poBoulder) < 12.0f, 200);
			float fScore = fStat(EStat.Score);
			TestGame.vRun("tap " + szPoint(vecCenter(poBoulder, "TouchA")));
			Assert.Equal(EStateMachineState.HitOne, eState(poBoulder));
			Assert.False(poBoulder.transform.Find("PartA").gameObject.activeSelf);
			Transform poEffect = GameObject.Find("/Root_Gameplay/GameplayAnchor/VFXPumpkinBreak").transform;
			// The top gourd's collider is gone: a tap there hits nothing; the next two gourds smash it.
			TestGame.vRun("tap " + szPoint(vecCenter(poBoulder, "TouchA")));
			Assert.Equal(EStateMachineState.HitOne, eState(poBoulder));
			TestGame.vRun("tap " + szPoint(vecCenter(poBoulder, "TouchB")), "tap " + szPoint(vecCenter(poBoulder, "TouchC")));
			Assert.Equal(EStateMachineState.Success, eState(poBoulder));
			Assert.Equal(fScore + 100.0f, fStat(EStat.Score));
			Assert.Equal(1.0f, fStat(EStat.LeGourdeATroisSmashed));
			TestGame.vRunUntil(() => fAhead(poBoulder) < -2.0f, 100);
			Assert.Equal(3.0f, LeVamp.poGetHealth().fGetHealth());
			// The break effect has gone back to the pool once its particles were done.
			Assert.Equal("Recycler", poEffect.parent.name);
			Assert.False(poEffect.gameObject.activeSelf);

			// A Bat pick-up on the path puts him in bat form (the power-up background and timer sound on): he attacks it on
			// reaching it, unhurt. The form ends after its time, and the background and the sound with it.
			Recycler.poGetObject("PowerupBat", LeVamp.poGetTransform().position + new Vector3(2.0f, 1.0f, 0.0f), Quaternion.identity, poSpawned());
			TestGame.vRunUntil(() => PowerUpManager.bPowerUpActive(EPowerUp.Bat), 30);
			float fBatStart = Time.time;
			AudioSource poTimer = AudioManager.poGetInstance().m_LoopingSFXVoice;
			Assert.True(poTimer.isPlaying && TestGame.bActive("/Root_Gameplay/HUD Camera/HUD/PowerUps/Background"));
			CliffBoulder poSecond = poSpawn<CliffBoulder>("CliffBoulder");
			TestGame.vRunUntil(() => eState(poSecond) == EStateMachineState.Success, 300);
			Assert.Equal(EStateMachineState.Attack, LeVamp.eGetCurrentState());
			Assert.Equal(fScore + 300.0f, fStat(EStat.Score));
			TestGame.vRunUntil(() => !PowerUpManager.bPowerUpActive(EPowerUp.Bat), 300);
			Assert.Equal(8.0, Time.time - fBatStart, 1);
			Assert.False(poTimer.isPlaying || TestGame.bActive("/Root_Gameplay/HUD Camera/HUD/PowerUps/Background"));

			// Reached whole, it trips him: its damage comes off his health.
			CliffBoulder poThird = poSpawn<CliffBoulder>("CliffBoulder");
			TestGame.vRunUntil(() => eState(poThird) == EStateMachineState.TripLeVamp, 300);
			Assert.True(fAhead(poThird) > 0.0f);
			Assert.Equal(2.0f, LeVamp.poGetHealth().fGetHealth());
			Assert.Equal(0, Engine.s_nExceptionCount);
		}

		[Fact]
		public void TheFirstGourdStackHoldsTheRunWithItsTutorialUntilTappedOnce()
		{
			vStartRun(bRunTutorials: true);
			CliffBoulder poBoulder = poSpawn<CliffBoulder>("CliffBoulder");
			// In view, it holds the run still with its prompt.
			TestGame.vRunUntil(() => Time.timeScale == 0.0f, 300);
			TestGame.vRun("frames 1");
			string szPrompt = Host.szGetPath(poBoulder.transform) + "/PumpkinHazardTutorialPrompt(Clone)/Label";
			Assert.Equal("Tap the gourds to smash the stack!", TestGame.szText(szPrompt));
			float fX = poBoulder.transform.position.x;
			TestGame.vRun("frames 30");
			Assert.Equal(fX, poBoulder.transform.position.x);
			Assert.False(TestGame.bActive("/Root_Gameplay/HUD Camera/HUD/PauseButton"));
			// The tap smashes the top gourd and ends it.
			TestGame.vRun("tap " + szPoint(vecCenter(poBoulder, "TouchA")));
			Assert.Equal(EStateMachineState.HitOne, eState(poBoulder));
			Assert.Equal(1.0f, Time.timeScale);
			Assert.False(TestGame.bActive(szPrompt));
			// Done for good: the next stack lets the run go on, and a new start finds it done.
			CliffBoulder poSecond = poSpawn<CliffBoulder>("CliffBoulder");
			TestGame.vRunUntil(() => fAhead(poSecond) < 6.0f, 300);
			Assert.Equal(1.0f, Time.timeScale);
			Assert.Null(poSecond.transform.Find("PumpkinHazardTutorialPrompt(Clone)"));
			Assert.Equal(0, Engine.s_nExceptionCount);
			TestGame.vRestart(30);
			Assert.True(TutorialManager.bTutorialComplete(ETutorialObject.PumpkinHazard));
		}

		[Fact]
		public void ARunObjectsTutorialStartsOnlyWhileItsObjectIsInView()
		{
			vStartRun(bRunTutorials: true);
			Func<Component, float> fnScreenX = (poObject) => Camera.main.WorldToViewportPoint(poObject.transform.position).x;
			// Left of the screen, Le Wurst's tutorial does not hold the run.
			LeWurst poBehind = Recycler.poGetObject("LeWurst", LeVamp.poGetTransform().position - new Vector3(15.0f, 0.0f, 0.0f), Quaternion.identity, poSpawned()).GetComponent<LeWurst>();
			TestGame.vRun("frames 10");
			Assert.True(fnScreenX(poBehind) < 0.0f);
			Assert.Equal(EStateMachineState.Idle, eState(poBehind));
			Assert.Equal(1.0f, Time.timeScale);
			Assert.Null(poBehind.transform.Find("LeWurstTutorialPrompt(Clone)"));
			// The super Le Wurst's prompt waits while he is off screen: it first shows with him in view.
			LeWurst poSuper = poSpawn<LeWurst>("LeWurstSuper");
			string szPrompt = Host.szGetPath(poSuper.transform) + "/LeWurstSuperTutorialPrompt(Clone)/Label";
			TestGame.vRunUntil(() => TestGame.bActive(szPrompt), 300);
			Assert.InRange(fnScreenX(poSuper), 0.0f, 0.75f);
			Assert.Equal(0, Engine.s_nExceptionCount);
		}

		[Fact]
		public void TreeCutInTimeBridgesTheStreamLateItFallsInAndTheRunnerSwims()
		{
			vStartRun("SegmentStream");
			Func<TreeBridge> fnNextTree = () =>
			{
				foreach (TreeBridge poTree in UnityEngine.Object.FindObjectsOfType(typeof(TreeBridge)))
				{
					if (fAhead(poTree) > 10.0f && fAhead(poTree) < 16.0f)
					{
						return poTree;
					}
				}
				return null;
			};
			Func<TreeBridge, Pig> fnPigBefore = (poTree) => Recycler.poGetObject("GarlicPig", poTree.transform.position - new Vector3(3.0f, 0.0f, 0.0f), Quaternion.identity, poSpawned()).GetComponent<Pig>();
			TestGame.vRunUntil(() => fnNextTree() != null, 6000);
			TreeBridge poFirst = fnNextTree();
			Pig poPig = fnPigBefore(poFirst);
			float fScore = fStat(EStat.Score);
			Assert.Equal(EStateMachineState.Idle, eState(poFirst));
			TestGame.vRun("swipe " + szPoint(vecCenter(poFirst, null)) + " " + szPoint(vecCenter(poFirst, null), 200.0f));
			Assert.Equal(EStateMachineState.Success, eState(poFirst));
			Assert.True(poFirst.transform.Find("BridgeCollision").gameObject.activeSelf);
			Assert.Equal(1.0f, fStat(EStat.TreeCut));
			// The pig flees over the bridge, he runs across: the points once he is over.
			bool bDrowned = false;
			TestGame.vRunUntil(() => { bDrowned |= LeVamp.eGetCurrentState() == EStateMachineState.Drown || poPig.eGetCurrentState() == EStateMachineState.Drown; return fAhead(poFirst) < -8.0f; }, 200);
			Assert.False(bDrowned);
			Assert.True(poPig.bHasMoved());
			Assert.Equal(fScore + 200.0f, fStat(EStat.Score));

			// Not cut in time: the fleeing pig drowns, a late cut drops the tree in the water (its splash by animation
			// event), and he falls in: hurt, he swims on.
			TestGame.vRunUntil(() => fnNextTree() != null, 6000);
			TreeBridge poSecond = fnNextTree();
			Pig poDrowning = fnPigBefore(poSecond);
			TestGame.vRunUntil(() => poDrowning.eGetCurrentState() == EStateMachineState.Drown, 200);
			TestGame.vRunUntil(() => fAhead(poSecond) < -0.5f, 200);
			TestGame.vRun("swipe " + szPoint(vecCenter(poSecond, null)) + " " + szPoint(vecCenter(poSecond, null), 200.0f));
			Assert.Equal(EStateMachineState.Fail, eState(poSecond));
			Assert.Equal(2.0f, fStat(EStat.TreeCut));
			Assert.Equal(1.0, SocialManager.poGetAchievementDefinition(EAchievement.LumberJaques).fGetProgress(), 3);
			TestGame.vRunUntil(() => LeVamp.eGetCurrentState() == EStateMachineState.Drown, 30);
			Assert.Equal(2.0f, LeVamp.poGetHealth().fGetHealth());
			Host.vRunFrames(30);
			Assert.True(poSecond.GetComponent<AudioSource>().isPlaying);
			Assert.True(bGone(poDrowning));
			Assert.Equal(fScore + 200.0f, fStat(EStat.Score));
			TestGame.vRunUntil(() => LeVamp.eGetCurrentState() == EStateMachineState.Run, 200);
			Assert.Equal(0, Engine.s_nExceptionCount);
		}

		[Fact]
		public void PastryPileScoresOnceForATap()
		{
			vStartRun();
			PastryPile poPile = poSpawn<PastryPile>("PastryPile");
			TestGame.vRunUntil(() => fAhead(poPile) < 12.0f, 200);
			float fScore = fStat(EStat.Score);
			string szTap = "tap " + szPoint(vecCenter(poPile, null));
			TestGame.vRun(szTap);
			Assert.Equal(EStateMachineState.Success, eState(poPile));
			TestGame.vRun(szTap);
			Assert.Equal(fScore + 50.0f, fStat(EStat.Score));
			TestGame.vRunUntil(() => eState(poPile) == EStateMachineState.Done, 60);
			Assert.Equal(0, Engine.s_nExceptionCount);
		}

		[Fact]
		public void LeWurstPinnedOrHypnotisedIsDrainedOtherwiseHisBlowLandsMidAttack()
		{
			vStartRun();
			LeVamp.poGetHealth().vSetHealth(2.0f);
			LeWurst poPinned = poSpawn<LeWurst>("LeWurst");
			TestGame.vRunUntil(() => fAhead(poPinned) < 12.0f, 200);
			float fScore = fStat(EStat.Score);
			// A tap does not pin him; a swipe down does (squish effect, back to the pool after its time).
			TestGame.vRun("tap " + szPoint(vecCenter(poPinned, "Collider_Touch")));
			Assert.Equal(EStateMachineState.Idle, eState(poPinned));
			TestGame.vRun("swipe " + szPoint(vecCenter(poPinned, "Collider_Touch")) + " " + szPoint(vecCenter(poPinned, "Collider_Touch"), 0.0f, -200.0f));
			Assert.Equal(EStateMachineState.Pinned, eState(poPinned));
			Transform poSquish = GameObject.Find("/Root_Gameplay/GameplayAnchor/VFXSquish").transform;
			TestGame.vRunUntil(() => eState(poPinned) == EStateMachineState.WaitForDie, 100);
			Assert.Equal(EStateMachineState.Attack, LeVamp.eGetCurrentState());
			TestGame.vRunUntil(() => eState(poPinned) == EStateMachineState.Die, 30);
			Assert.Equal(3.0f, LeVamp.poGetHealth().fGetHealth());
			Assert.Equal(fScore + 150.0f, fStat(EStat.Score));
			Assert.Equal(1.0f, fStat(EStat.LeWurstKilled));
			Assert.Equal(100.0, SocialManager.poGetAchievementDefinition(EAchievement.UnderYourThumb).fGetProgress(), 3);
			Assert.False(poSquish.gameObject.activeSelf);

			// Left alone he attacks; the blow lands half way through the clip (its animation event).
			LeWurst poAttacker = poSpawn<LeWurst>("LeWurst");
			TestGame.vRunUntil(() => eState(poAttacker) == EStateMachineState.Attack, 300);
			Host.vRunFrames(10);
			Assert.Equal(3.0f, LeVamp.poGetHealth().fGetHealth());
			Host.vRunFrames(10);
			Assert.Equal(2.0f, LeVamp.poGetHealth().fGetHealth());

			// Under the Hypnosis power-up (its pick-up on the path) he stands hypnotised (his effects on), and the runner
			// drains him.
			Recycler.poGetObject("PowerupHypnosis", LeVamp.poGetTransform().position + new Vector3(2.0f, 1.0f, 0.0f), Quaternion.identity, poSpawned());
			TestGame.vRunUntil(() => PowerUpManager.bPowerUpActive(EPowerUp.Hypnosis), 30);
			LeWurst poHypnotised = poSpawn<LeWurst>("LeWurst");
			TestGame.vRunUntil(() => eState(poHypnotised) == EStateMachineState.Hypnosis, 10);
			Transform poSpiral = poHypnotised.transform.Find("Mesh/Head/VFXHypnosis");
			Assert.True(poSpiral.gameObject.activeInHierarchy);
			TestGame.vRunUntil(() => eState(poHypnotised) == EStateMachineState.Die, 300);
			Assert.Equal(2.0f, fStat(EStat.LeWurstKilled));
			Assert.Equal("Recycler", poSpiral.parent.name);
			Assert.Equal(0, Engine.s_nExceptionCount);
		}

		[Fact]
		public void PigsAndClovisRunTheirStates()
		{
			vStartRun();
			// A pig flees the runner, is caught and eaten, and goes back to the pool.
			Pig poBloodPig = poSpawn<Pig>("BloodPig");
			TestGame.vRunUntil(() => poBloodPig.eGetCurrentState() == EStateMachineState.Flee, 300);
			TestGame.vRunUntil(() => poBloodPig.eGetCurrentState() == EStateMachineState.Eat, 300);
			TestGame.vRunUntil(() => bGone(poBloodPig), 60);

			// Flicked back into a boulder it explodes.
			CliffBoulder poBoulder = poSpawn<CliffBoulder>("CliffBoulder");
			Host.vRunFrames(15);
			Pig poGarlicPig = poSpawn<Pig>("GarlicPig");
			TestGame.vRunUntil(() => fAhead(poGarlicPig) < 14.0f, 200);
			TestGame.vRun("swipe " + szPoint(vecCenter(poGarlicPig, null)) + " " + szPoint(vecCenter(poGarlicPig, null), -200.0f));
			TestGame.vRunUntil(() => poGarlicPig.eGetCurrentState() == EStateMachineState.Explode, 30);
			TestGame.vRunUntil(() => eState(poBoulder) == EStateMachineState.TripLeVamp, 300);
			Assert.Equal(2.0f, LeVamp.poGetHealth().fGetHealth());

			// Clovis, with his Spudzy, comes up, runs at the runner and hits him, then dies and goes back to the pool.
			Clovis poClovis = poSpawn<Clovis>("Clovis");
			Host.vRunFrames(1);
			Assert.Equal(poClovis, poClovis.poGetSpudzy().poGetClovis());
			Assert.Equal(EStateMachineState.IdleBelow, poClovis.eGetCurrentState());
			TestGame.vRunUntil(() => poClovis.eGetCurrentState() == EStateMachineState.Yank, 300);
			TestGame.vRunUntil(() => poClovis.eGetCurrentState() == EStateMachineState.Run, 60);
			TestGame.vRunUntil(() => poClovis.eGetCurrentState() == EStateMachineState.Attack, 120);
			Assert.Equal(1.0f, LeVamp.poGetHealth().fGetHealth());
			TestGame.vRunUntil(() => bGone(poClovis), 120);

			// Hypnosis holds a running Clovis and an idle pig.
			Clovis poRunner = poSpawn<Clovis>("Clovis");
			TestGame.vRunUntil(() => poRunner.eGetCurrentState() == EStateMachineState.Run, 300);
			PowerUpManager.vAddPowerUp(EPowerUp.Hypnosis);
			Pig poHeld = poSpawn<Pig>("GarlicPig");
			Host.vRunFrames(5);
			Assert.Equal(EStateMachineState.Hypnosis, poRunner.eGetCurrentState());
			Assert.Equal(EStateMachineState.Hypnosis, poHeld.eGetCurrentState());
			Assert.Equal(0, Engine.s_nExceptionCount);
		}

		[Fact]
		public void ATouchReachesTheTouchableAboveTheColliderItPressesOn()
		{
			vStartRun();
			LeWurst poWurst = poSpawn<LeWurst>("LeWurst");
			Host.vRunFrames(10);
			CliffBoulder poBoulder = poSpawn<CliffBoulder>("CliffBoulder");
			TouchRaycast poTouch = (TouchRaycast)UnityEngine.Object.FindObjectsOfType(typeof(TouchRaycast))[0];
			// Trigger zones are out of the touch mask: a swipe down on LeWurst's attack zone does not pin him.
			TestGame.vRunUntil(() => fAhead(poWurst) < 12.0f, 200);
			Vector3 vecZone = poWurst.transform.position + new Vector3(-2.25f, 1.0f, 0.0f);
			TestGame.vRun("swipe " + szPoint(vecZone) + " " + szPoint(vecZone, 0.0f, -200.0f));
			Assert.Equal(EStateMachineState.Idle, eState(poWurst));
			// A finger sliding onto the boulder enters without a press.
			TestGame.vRun("swipe " + szPoint(vecCenter(poBoulder, "TouchA"), -200.0f) + " " + szPoint(vecCenter(poBoulder, "TouchA")));
			Assert.Equal(EStateMachineState.Idle, eState(poBoulder));
			// Restricted to another object, a tap on the boulder is ignored.
			poTouch.theOnlyAllowedTransform = LeVamp.poGetTransform();
			TestGame.vRun("tap " + szPoint(vecCenter(poBoulder, "TouchA")));
			Assert.Equal(EStateMachineState.Idle, eState(poBoulder));
			// A press on a gourd's collider reaches the boulder above it.
			poTouch.theOnlyAllowedTransform = null;
			TestGame.vRun("tap " + szPoint(vecCenter(poBoulder, "TouchA")));
			Assert.Equal(EStateMachineState.HitOne, eState(poBoulder));
			Assert.Equal(0, Engine.s_nExceptionCount);
		}
	}
}
