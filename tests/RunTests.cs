using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// A run, begun from the main menu's start button: the vampire runs at the difficulty's speed, the level scrolls and
	/// fills, the mob chases, armour takes a hit and the run ends; and the rules under it: the pool, the spawner, the
	/// treadmill and the level's segments.
	/// </summary>
	public class RunTests : IDisposable
	{
		private readonly string m_szSeed = Environment.GetEnvironmentVariable("GAME_SEED");

		public void Dispose()
		{
			Environment.SetEnvironmentVariable("GAME_SEED", m_szSeed);
		}

		/// <summary>
		/// A fresh game on a fixed seed, past the intro to the main menu, then the start button and the camera's move.
		/// </summary>
		private static void vStartRun(int nSeed)
		{
			Environment.SetEnvironmentVariable("GAME_SEED", nSeed.ToString());
			TestGame.vStartFresh(200);
			Assert.True(TestGame.bSceneEnabled("Frontend"));
			Assert.False(SessionData.bGameReady());
			TestGame.vRun("click StartButton");
			vRunAlive(45, null);
		}

		/// <summary>
		/// Frames during which whatever hits the vampire meets his armour, so that a run lasts as long as a test needs.
		/// </summary>
		private static void vRunAlive(int nFrames, Action fnEachFrame)
		{
			for (int i = 0; i < nFrames; i++)
			{
				LeVamp.poGetHealth().vGiveArmor();
				Engine.vRunFrame();
				if (fnEachFrame != null)
				{
					fnEachFrame();
				}
			}
		}

		private static float fDistance()
		{
			return StatManager.poGetStat(EStat.DistanceTravelled).fGetSessionValue();
		}

		private static Transform poFind(string szPath)
		{
			return GameObject.Find(szPath).transform;
		}

		[Fact]
		public void TheStartButtonBeginsARunWhoseDistanceTheStatsShow()
		{
			vStartRun(1);
			Assert.True(TestGame.bSceneEnabled("Gameplay"));
			Assert.False(TestGame.bSceneEnabled("Frontend"));
			Assert.True(SessionData.bGameReady());
			Assert.Equal(EStateMachineState.Run, LeVamp.eGetCurrentState());
			Assert.Equal("Gameplay Camera", Camera.main.name);
			Assert.Same(LeVamp.poGetTransform(), Camera.main.GetComponent<BatsGameplayCamera>().target);

			// 3 seconds at his easy speed (the difficulty has hardly risen), he staying where he started.
			float fBefore = fDistance();
			vRunAlive(90, () => Assert.InRange(LeVamp.poGetTransform().position.x, -0.01f, 0.5f));
			float fExpected = LeVamp.poGetInstance().m_WalkSpeedEasy * 90 * Engine.s_fFrameStep;
			Assert.InRange(fDistance() - fBefore, fExpected * 0.99f, fExpected * 1.05f);

			// At the hardest the treadmill moves him at his hard speed.
			SessionData.poGetInstance().m_SecondsToMaxDifficulty = 0.01f;
			vRunAlive(1, null);
			Assert.Equal(1.0f, SessionData.fGetBaseDifficulty());
			fBefore = Treadmill.poGetInstance().fGetTotalDistance();
			vRunAlive(30, null);
			fExpected = LeVamp.poGetInstance().m_WalkSpeedHard * 30 * Engine.s_fFrameStep;
			Assert.InRange(Treadmill.poGetInstance().fGetTotalDistance() - fBefore, fExpected * 0.95f, fExpected * 1.05f);
			Assert.Equal(0, Engine.s_nExceptionCount);
		}

		private static string szPoint(Collider poCollider, float fDY)
		{
			Vector3 vecScreen = Camera.main.WorldToScreenPoint(poCollider.bounds.center);
			return vecScreen.x.ToString(CultureInfo.InvariantCulture) + " " + (vecScreen.y + fDY).ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// What the player does to an obstacle within reach ahead: a tap on its top gourd or on a pastry pile, a swipe down
		/// on LeWurst while that pins him.
		/// </summary>
		private static string szSolve(Transform poObject)
		{
			float fAhead = poObject.position.x - LeVamp.poGetTransform().position.x;
			if (fAhead < 2.0f || fAhead > 12.0f)
			{
				return null;
			}
			foreach (string szGourd in new string[] { "TouchA", "TouchB", "TouchC" })
			{
				Transform poGourd = poObject.Find(szGourd);
				if (poGourd && poGourd.gameObject.activeSelf)
				{
					return "tap " + szPoint(poGourd.collider, 0.0f);
				}
			}
			if (poObject.name == "PastryPile" && poObject.collider.enabled)
			{
				return "tap " + szPoint(poObject.collider, 0.0f);
			}
			Transform poWurst = poObject.Find("Collider_Touch");
			if (poWurst && poObject.GetComponent<StateMachine>().bStateHasEvent(EStateMachineEvent.Pinned))
			{
				return "swipe " + szPoint(poWurst.collider, 0.0f) + " " + szPoint(poWurst.collider, -200.0f);
			}
			return null;
		}

		[Fact]
		public void ObjectsAreSpawnedAheadAndRecycledBehindWithBoundedPools()
		{
			vStartRun(2);
			Transform poSpawned = poFind("/Root_Gameplay/Treadmill/Spawned");
			Transform poPool = poFind("/Root_Gameplay/Recycler");
			Recycler.SpawnData[] aoSpawnData = poPool.GetComponent<Recycler>().m_SpawnList;
			Dictionary<Transform, float> dictOut = new Dictionary<Transform, float>();
			int nSpawned = 0;
			int nRecycledBehind = 0;
			vRunAlive(3000, () =>
			{
				string szCommand = null;
				foreach (Transform poObject in new List<Transform>(dictOut.Keys))
				{
					if (poObject && poObject.parent == poSpawned)
					{
						continue;
					}
					nRecycledBehind += poObject && poObject.parent == poPool && dictOut[poObject] < Scenes.c_fRecycleX + 3.0f ? 1 : 0;
					dictOut.Remove(poObject);
				}
				foreach (Transform poObject in poSpawned)
				{
					if (!dictOut.ContainsKey(poObject))
					{
						// New out of the pool: at the spawn line ahead (less what it moved in its first frame).
						Assert.InRange(poObject.position.x, Scenes.c_fSpawnX - 6.0f, Scenes.c_fSpawnX + 1.0f);
						nSpawned++;
					}
					dictOut[poObject] = poObject.position.x;
					// Nothing gets past the recycle zone behind him but a solved obstacle, which goes back after its time.
					Assert.True(poObject.position.x > Scenes.c_fRecycleX - 3.0f || poObject.GetComponent<BLSAutoDestruct>(), poObject.name + " at " + poObject.position.x);
					szCommand = szCommand ?? szSolve(poObject);
				}
				Assert.InRange(poSpawned.childCount, 0, 30);
				foreach (Recycler.SpawnData poData in aoSpawnData)
				{
					int nPooled = 0;
					foreach (Transform poObject in poPool)
					{
						nPooled += poObject.name == poData.m_Prefab.name ? 1 : 0;
					}
					Assert.InRange(nPooled, 0, poData.m_Count);
					// Solved or not, no more boulders or pastry piles are out than their pool holds.
					int nOut = 0;
					foreach (Transform poObject in poSpawned)
					{
						nOut += poObject.name == poData.m_Prefab.name && (poObject.GetComponent<CliffBoulder>() || poObject.GetComponent<PastryPile>()) ? 1 : 0;
					}
					Assert.InRange(nOut, 0, poData.m_Count);
				}
				if (szCommand != null)
				{
					TestGame.vRun(szCommand);
				}
			});
			Assert.True(nSpawned > 100, "spawned " + nSpawned);
			Assert.True(nRecycledBehind > 50, "recycled behind " + nRecycledBehind);
			Assert.Equal(0, Engine.s_nExceptionCount);
		}

		[Fact]
		public void ACoinOnHisPathIsCollectedForItsValue()
		{
			vStartRun(1);
			// The spawners stopped, what they put out passes behind him; then the super coin comes from its bucket.
			foreach (SpawnManager poManager in UnityEngine.Object.FindObjectsOfType(typeof(SpawnManager)))
			{
				poManager.enabled = false;
			}
			vRunAlive(180, null);
			int nCoins = PersistentData.nCoins;
			poFind("/Root_Gameplay/GameplayAnchor/SpawnManagerPowerUps/BucketCoinSuper").GetComponent<SpawnBucket>().vSpawn(poFind("/Root_Gameplay/Treadmill/Spawned"));
			vRunAlive(180, null);
			Assert.Equal(nCoins + 10, PersistentData.nCoins);
			Assert.Equal(0, Engine.s_nExceptionCount);
		}

		[Fact]
		public void WhenHisHealthIsGoneTheMobCatchesHimAndTheAARComesUp()
		{
			vStartRun(3);
			LeVampHealth poHealth = LeVamp.poGetHealth();
			ChaseManager poMob = ChaseManager.poGetInstance();
			float fAspect = (float)Screen.width / Screen.height;
			// The mob keeps behind him the distance his health allows.
			foreach (float fHealth in new float[] { poHealth.fGetMaxHealth(), 1.0f })
			{
				vRunAlive(120, () => poHealth.vSetHealth(fHealth));
				Assert.Equal(poMob.m_FollowDistances[(int)fHealth] * fAspect, poMob.transform.position.x, 1);
			}

			// Armour takes one hit; the hit on his last point ends the run.
			SDamageInfo oHit = new SDamageInfo();
			oHit.m_fDamage = 1.0f;
			poHealth.vGiveArmor();
			poHealth.bGetHurt(oHit);
			Assert.Equal(1.0f, poHealth.fGetHealth());
			Assert.True(poHealth.bAlive());
			poHealth.bGetHurt(oHit);
			Assert.False(poHealth.bAlive());
			Assert.Equal(EStateMachineState.Dead, LeVamp.eGetCurrentState());
			// The step he took before he fell counts; he goes no further.
			Engine.vRunFrame();
			float fDistanceRun = fDistance();
			int nFrames = 0;
			for (; !poMob.bIsCaught(); nFrames++)
			{
				Assert.True(TestGame.bSceneEnabled("Gameplay"));
				Assert.True(nFrames < 300);
				Engine.vRunFrame();
			}
			Assert.True(nFrames > 5);
			for (nFrames = 0; !TestGame.bSceneEnabled("AAR"); nFrames++)
			{
				Assert.True(nFrames < 300);
				Engine.vRunFrame();
			}
			Assert.InRange(nFrames * Engine.s_fFrameStep, LeVamp.poGetInstance().m_DeathTime - 0.1f, LeVamp.poGetInstance().m_DeathTime + 0.2f);
			Assert.False(TestGame.bSceneEnabled("Gameplay"));
			Assert.Equal("Menu Camera", Camera.main.name);
			Assert.Equal(fDistanceRun, fDistance(), 3);
			Assert.Equal(0, Engine.s_nExceptionCount);
		}

		[Fact]
		public void ThePoolHandsAnObjectOutOnceAndTakesItBackAsItLeft()
		{
			vStartRun(4);
			vRunAlive(30, null);
			Transform poHolder = new GameObject("Holder").transform;
			List<Transform> listOut = new List<Transform>();
			for (int i = 0; i < 20; i++)
			{
				Transform poCoin = Recycler.poGetObject("Coin", new Vector3(1000.0f + 10.0f * i, 50.0f, 0.0f), Quaternion.identity, poHolder);
				Assert.Equal(-1, listOut.IndexOf(poCoin));
				Assert.True(poCoin.gameObject.activeInHierarchy);
				listOut.Add(poCoin);
			}

			// Back in the pool it is put away (its model parked in Limbo), then out again as it was, where it is asked for.
			Transform poBack = listOut[3];
			Transform poMesh = poBack.FindChild("Mesh");
			Recycler.vRecycle(poBack);
			Assert.False(poBack.gameObject.activeSelf);
			Assert.Same(poFind("/Root_Gameplay/Recycler"), poBack.parent);
			Assert.Same(poFind("/Root_Models/Limbo"), poMesh.parent);
			Recycler.vRecycle(poBack);
			Assert.Same(poBack, Recycler.poGetObject("Coin", new Vector3(-500.0f, 60.0f, 0.0f), Quaternion.identity, poHolder));
			Assert.True(poBack.gameObject.activeInHierarchy);
			Assert.Same(poHolder, poBack.parent);
			Assert.Equal(new Vector3(-500.0f, 60.0f, 0.0f), poBack.position);
			Assert.Same(poBack, poMesh.parent);
			Assert.Equal(poBack.position, poMesh.position);
			Assert.True(poMesh.gameObject.activeSelf);
			Assert.NotSame(poBack, Recycler.poGetObject("Coin", Vector3.zero, Quaternion.identity, poHolder));

			// The pool keeps no more than its count: the rest handed back are destroyed.
			for (int i = poHolder.childCount - 1; i >= 0; i--)
			{
				Recycler.vRecycle(poHolder.GetChild(i));
			}
			int nPooled = 0;
			foreach (Transform poObject in poFind("/Root_Gameplay/Recycler"))
			{
				nPooled += poObject.name == "Coin" ? 1 : 0;
			}
			Assert.Equal(15, nPooled);

			// An object got without a parent, alone or at a pose, leaves the pool, so that disabling it takes it back;
			// it is put at its own offset from where it is asked for, each time alike. A spawn list entry without a
			// prefab is passed over.
			Recycler poPool = poFind("/Root_Gameplay/Recycler").GetComponent<Recycler>();
			poPool.m_SpawnList = new List<Recycler.SpawnData>(poPool.m_SpawnList) { new Recycler.SpawnData() }.ToArray();
			Transform poThing = new GameObject("Thing").transform;
			poThing.position = new Vector3(1.0f, 2.0f, 0.0f);
			Recycler.vRecycle(poThing);
			Assert.Same(poThing, Recycler.poGetObject("Thing"));
			Assert.Equal(new Vector3(1.0f, 2.0f, 0.0f), poThing.position);
			poThing.gameObject.SetActive(false);
			vRunAlive(1, null);
			Assert.Same(poThing, Recycler.poGetObject("Thing", new Vector3(10.0f, 0.0f, 0.0f), Quaternion.identity, null));
			Assert.Equal(new Vector3(11.0f, 2.0f, 0.0f), poThing.position);
			poThing.gameObject.SetActive(false);
			vRunAlive(1, null);
			Assert.Same(poThing, Recycler.poGetObject("Thing"));
			Assert.Equal(new Vector3(1.0f, 2.0f, 0.0f), poThing.position);
			Assert.Null(Recycler.poGetObject("Nothing"));
			Assert.Equal(0, Engine.s_nExceptionCount);
		}

		// The Gameplay scene unloaded and loaded again: its level is laid afresh and its pool hands out live objects.
		[Fact]
		public void AReloadedGameplaySceneLaysItsLevelAndFillsItsPoolAfresh()
		{
			vStartRun(5);
			vRunAlive(30, null);
			BLSEnvironmentManager poOldLevel = BLSEnvironmentManager.poGetInstance();
			SceneManager.UnloadScene("Gameplay");
			Host.vRunFrames(1);
			SceneManager.LoadScene("Gameplay");
			Host.vRunFrames(120);
			Assert.NotSame(poOldLevel, BLSEnvironmentManager.poGetInstance());
			Assert.True(BLSEnvironmentManager.bReady());
			Assert.True(Recycler.poGetObject("Coin", Vector3.zero, Quaternion.identity, null));
			Assert.Equal(0, Engine.s_nExceptionCount);
		}

		[Fact]
		public void TheSpawnerPicksItsBucketsByWeightOnItsTimer()
		{
			vStartRun(5);
			// Weighted pick: a bucket is picked in proportion to its value, an empty one never, a disabled one only
			// when allowed; a scratch array too small picks nothing.
			GameObject poObject = new GameObject("Buckets");
			Bucket[] apoBuckets = new Bucket[3];
			for (int i = 0; i < apoBuckets.Length; i++)
			{
				apoBuckets[i] = poObject.AddComponent<Bucket>();
				apoBuckets[i].m_StartValue = i * i;
				apoBuckets[i].vInit();
			}
			Bucket[] apoTemp = new Bucket[3];
			int[] anPicks = new int[3];
			for (int i = 0; i < 4000; i++)
			{
				anPicks[Array.IndexOf(apoBuckets, Bucket.poPickBucket(apoBuckets, apoTemp, false))]++;
			}
			Assert.Equal(0, anPicks[0]);
			Assert.InRange(anPicks[2] / (float)anPicks[1], 3.4f, 4.6f);
			apoBuckets[2].enabled = false;
			Assert.Same(apoBuckets[1], Bucket.poPickBucket(apoBuckets, apoTemp, false));
			apoBuckets[1].enabled = false;
			Assert.Null(Bucket.poPickBucket(apoBuckets, apoTemp, false));
			Assert.NotNull(Bucket.poPickBucket(apoBuckets, apoTemp, true));
			Assert.Null(Bucket.poPickBucket(apoBuckets, new Bucket[2], true));

			// Timer: a spawn at once, then one a period (1 s at any difficulty here), and soon after a retry.
			GameObject poSpawner = new GameObject("Spawner");
			poSpawner.SetActive(false);
			SpawnManager poManager = poSpawner.AddComponent<SpawnManager>();
			poManager.m_SpawnTimeEasy = poManager.m_SpawnTimeHard = 1.0f;
			poManager.m_SpawnTimeVariance = poManager.m_SpawnTimeRandom = 0.0f;
			poManager.m_SpawnTimeRetry = 0.2f;
			poManager.m_ParentToObject = new GameObject("TestSpawned");
			SpawnBucket poBucket = Scenes.poChild("Bucket", poSpawner).AddComponent<SpawnBucket>();
			poBucket.m_Type = "Bush";
			poBucket.transform.position = new Vector3(1000.0f, 0.0f, 50.0f);
			poSpawner.SetActive(true);
			Transform poOut = poManager.m_ParentToObject.transform;
			List<int> listFrames = new List<int>();
			vRunAlive(100, () =>
			{
				if (poOut.childCount > listFrames.Count)
				{
					listFrames.Add(Time.frameCount);
				}
			});
			Assert.Equal(4, listFrames.Count);
			for (int i = 1; i < listFrames.Count; i++)
			{
				Assert.InRange(listFrames[i] - listFrames[i - 1], 29, 31);
			}
			Assert.Equal(new Vector3(1000.0f, 0.0f, 50.0f), poOut.GetChild(0).position);
			poManager.vRetry();
			int nBefore = poOut.childCount;
			vRunAlive(8, null);
			Assert.Equal(nBefore + 1, poOut.childCount);
			Assert.Equal(0, Engine.s_nExceptionCount);
		}

		[Fact]
		public void TheTreadmillCountsTheGroundCoveredAndTheLevelIsLaidAheadAndParkedBehind()
		{
			vStartRun(6);
			BLSEnvironmentManager poLevel = BLSEnvironmentManager.poGetInstance();
			Transform poEnvironment = poLevel.transform;
			float fStartX = poEnvironment.position.x;
			float fStartDistance = fDistance();
			float fLowest = 0.0f;
			float fHighest = 0.0f;
			vRunAlive(3000, () =>
			{
				Transform poVamp = LeVamp.poGetTransform();
				Assert.InRange(poVamp.position.x, -0.01f, 0.5f);
				fLowest = Mathf.Min(fLowest, poVamp.position.y);
				fHighest = Mathf.Max(fHighest, poVamp.position.y);

				// The segments in play follow one another from behind the recycle point to the desired width beyond it;
				// those left behind are parked, no more than the count to store of each.
				List<HVSEnvironment> listActive = new List<HVSEnvironment>();
				Dictionary<string, int> dictParked = new Dictionary<string, int>();
				foreach (HVSEnvironment poSegment in poEnvironment.GetComponentsInChildren<HVSEnvironment>(true))
				{
					if (poSegment.gameObject.activeSelf)
					{
						listActive.Add(poSegment);
					}
					else
					{
						dictParked[poSegment.name] = (dictParked.ContainsKey(poSegment.name) ? dictParked[poSegment.name] : 0) + 1;
					}
				}
				listActive.Sort((poA, poB) => poA.transform.position.x.CompareTo(poB.transform.position.x));
				for (int i = 1; i < listActive.Count; i++)
				{
					Assert.InRange(listActive[i].transform.position.x - listActive[i - 1].transform.position.x - listActive[i - 1].m_Width, -0.01f, 0.01f);
				}
				float fRecyclePoint = Camera.main.transform.position.x + poLevel.m_RecycleX;
				HVSEnvironment poLast = listActive[listActive.Count - 1];
				Assert.True(listActive[0].transform.position.x + listActive[0].m_Width > fRecyclePoint - 0.5f);
				Assert.True(poLast.transform.position.x + poLast.m_Width >= fRecyclePoint + poLevel.m_DesiredWidth - 0.5f);
				foreach (int nParked in dictParked.Values)
				{
					Assert.InRange(nParked, 0, poLevel.m_ChunksToStore);
				}
			});

			// The distance is what the level moved back along x: his climbs and falls count for nothing.
			Assert.True(fHighest > 0.5f && fLowest < -0.5f);
			float fMoved = fStartX - poEnvironment.position.x;
			Assert.True(fMoved > 600.0f);
			Assert.Equal(fMoved, fDistance() - fStartDistance, 0);
			Assert.Equal(0, Engine.s_nExceptionCount);
		}
	}
}
