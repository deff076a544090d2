// The run: the Gameplay scene (the vampire on the treadmill, the level laid ahead of him, the mob behind him, the
// spawners and their pools, the zones that hand objects back) and the Models scene (the models and their Limbo).
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Layers of the run: the ground the characters stand on; the recycle and no-spawn zones, which meet only the
	/// layers of the spawned objects' roots; the run's own spawned objects; the vampire.
	/// </summary>
	public const int c_nGroundLayer = 9;
	public const int c_nZoneLayer = 10;
	public const int c_nSpawnedLayer = 11;
	public const int c_nPlayerLayer = 12;

	public const float c_fSpawnX = 30.0f;
	public const float c_fRecycleX = -25.0f;

	/// <summary>
	/// The level's segments (Resources names), the first of them the one the run starts on.
	/// </summary>
	public static readonly string[] s_aszSegments = { "SegmentStart", "SegmentMeadow", "SegmentHill", "SegmentStream" };

	private static readonly string[] s_aszVampStates = { "Idle", "Run", "Attack", "Drown", "Dead" };

	// Models: the models that the run's objects copy, and the Limbo where recycled objects park theirs.
	private static void vBuildModels()
	{
		GameObject poRootObject = poRoot("Models");
		GameObject poLimbo = poChild("Limbo", poRootObject);
		poLimbo.transform.localPosition = new Vector3(0.0f, -1000.0f, 0.0f);
		foreach (string szModel in new string[] { "CoinModel", "BushModel" })
		{
			GameObject poMesh = poChild("Mesh", poChild(szModel, poRootObject));
			poMesh.AddComponent<MeshRenderer>();
		}
		poRootObject.SetActive(true);
	}

	/// <summary>
	/// His model, a prefab copied under him: the clips of his states, his clothes' (0) and skin's (1) materials, and
	/// hidden parts, the bat of his bat form and a hat per EHatType but the default.
	/// </summary>
	private static GameObject poVampModel()
	{
		GameObject poMesh = poPrefab("Mesh");
		poMesh.AddComponent<Animation>().playAutomatically = false;
		foreach (string szState in s_aszVampStates)
		{
			poClip(poMesh, szState, 0.6f);
		}
		Material poClothes = new Material((Shader)null);
		poClothes.color = new Color(0.2f, 0.2f, 0.25f);
		Material poSkin = new Material((Shader)null);
		poSkin.color = new Color(0.9f, 0.9f, 0.8f);
		poMesh.AddComponent<MeshRenderer>().sharedMaterials = new Material[] { poClothes, poSkin };
		poChild("Bat", poMesh).AddComponent<MeshRenderer>().gameObject.SetActive(false);
		for (int i = (int)EHatType.Default + 1; i < (int)EHatType.NumHats; ++i)
		{
			poChild(((EHatType)i).ToString(), poMesh).AddComponent<MeshRenderer>().gameObject.SetActive(false);
		}
		return poMesh;
	}

	/// <summary>
	/// His variants, on the copy of his model, by the store's names behind their slot's prefix: a hat's shows its part
	/// (the default's none), a colour's gives its material the colour (the default's keeps it); "Bat" shows the bat.
	/// </summary>
	private static void vAddVampVariants(GameObject poVamp, GameObject poModel)
	{
		List<Variant> listVariants = new List<Variant>();
		listVariants.Add(poVampVariant("Bat", poModel.transform.FindChild("Bat"), 0, 0));
		for (int i = 0; i < (int)EHatType.NumHats; ++i)
		{
			listVariants.Add(poVampVariant("Hat_" + (EHatType)i, poModel.transform.FindChild(((EHatType)i).ToString()), 0, 0));
		}
		for (int i = 0; i < (int)EClothesColor.NumClothesColors; ++i)
		{
			listVariants.Add(poVampVariant("Clothes_" + (EClothesColor)i, null, 0, i));
			listVariants.Add(poVampVariant("Skin_" + (ESkinColor)i, null, 1, i));
		}
		VariantList poList = poVamp.AddComponent<VariantList>();
		poList.m_Object = poModel.name;
		poList.m_Variants = listVariants.ToArray();
	}

	// The colours by EClothesColor and ESkinColor value (the same names), from the first after Default.
	private static readonly Color[] s_aclrVampColors =
	{
		new Color(1.0f, 0.84f, 0.0f), new Color(1.0f, 0.0f, 0.0f), new Color(0.0f, 0.0f, 1.0f), new Color(0.0f, 0.6f, 0.0f),
		new Color(1.0f, 1.0f, 0.0f), new Color(0.5f, 0.0f, 0.5f), new Color(1.0f, 0.5f, 0.0f), new Color(0.75f, 0.75f, 0.75f),
		new Color(1.0f, 0.75f, 0.8f), new Color(1.0f, 1.0f, 1.0f), new Color(0.5f, 0.0f, 0.0f), new Color(0.0f, 0.0f, 0.5f),
		new Color(0.0f, 0.4f, 0.0f), new Color(0.6f, 0.3f, 0.1f), new Color(0.6f, 0.8f, 1.0f), new Color(0.0f, 0.5f, 0.5f),
		new Color(0.8f, 0.5f, 0.2f), new Color(0.5f, 0.5f, 0.5f), new Color(0.0f, 0.0f, 0.0f)
	};

	private static Variant poVampVariant(string szName, Transform poPart, int nMaterial, int nColor)
	{
		Variant poVariant = new Variant();
		poVariant.m_Variant = szName;
		poVariant.m_PartsToDisable = new Object[0];
		poVariant.m_PartsToEnable = poPart ? new Object[] { poPart.gameObject } : new Object[0];
		poVariant.m_MaterialSwap = new MaterialSwap[0];
		poVariant.m_ColorSwap = new ColorSwap[0];
		if (nColor > 0)
		{
			ColorSwap poSwap = new ColorSwap();
			poSwap.m_Color = s_aclrVampColors[nColor - 1];
			poSwap.m_MaterialIndex = nMaterial;
			poVariant.m_ColorSwap = new ColorSwap[] { poSwap };
		}
		return poVariant;
	}

	// Gameplay: the run, loaded at the start behind the intro and the menu; the menu's start button enables it.
	private static void vBuildGameplay()
	{
		int nGroundMask = 1 << c_nGroundLayer;

		GameObject poRootObject = poRoot("Gameplay", "Models");
		SessionData poSession = poAdd<SessionData>("SessionData", poRootObject);
		PowerUpManager poPowerUps = poAdd<PowerUpManager>("PowerUpManager", poRootObject);
		poPowerUps.m_PowerUpTimes = new PowerUpManager.PowerUpTime[] { new PowerUpManager.PowerUpTime { m_PowerUp = EPowerUp.Bat, m_Time = 8.0f }, new PowerUpManager.PowerUpTime { m_PowerUp = EPowerUp.Jitterbean, m_Time = 6.0f } };
		Treadmill poTreadmill = poAdd<Treadmill>("Treadmill", poRootObject);
		GameObject poAnchor = poChild("GameplayAnchor", poRootObject);

		// The vampire: he runs on the spot, the treadmill carrying the level back past him.
		LeVamp poVamp = poAdd<LeVamp>("LeVamp", poTreadmill.gameObject);
		poVamp.gameObject.layer = c_nPlayerLayer;
		poVamp.GetComponent<BatsCharacterMotor>().m_GroundLayers = nGroundMask;
		CapsuleCollider poCapsule = poVamp.GetComponent<CapsuleCollider>();
		poCapsule.center = new Vector3(0.0f, 1.0f, 0.0f);
		poCapsule.radius = 0.5f;
		GameObject poVampMesh = poVampModel();
		poVamp.gameObject.AddComponent<Model>().m_Model = poVampMesh;
		vAddVampVariants(poVamp.gameObject, poVampMesh);
		ShadowCard poShadowCard = poVamp.gameObject.AddComponent<ShadowCard>();
		poShadowCard.m_ShadowPrefab = "BlobShadow";
		poShadowCard.m_Offset = new Vector3(0.0f, 0.02f, 0.0f);
		poShadowCard.m_MinScaleMultiplier = 0.5f;
		poShadowCard.m_MinScaleHeight = 4.0f;
		poTreadmill.m_Runner = poVamp.gameObject;
		poTreadmill.m_GameplayAnchor = poAnchor;

		// The level: placeholder segments loaded by name, laid ahead and parked behind the camera.
		vRegisterSegments();
		BLSEnvironmentManager poLevel = poAdd<BLSEnvironmentManager>("Environment", poTreadmill.gameObject);
		poLevel.m_StartupScenes = new string[] { s_aszSegments[0] };
		poLevel.m_Scenes = s_aszSegments;
		poLevel.m_ChunksToStore = 2;
		GameObject poSpawned = poChild("Spawned", poTreadmill.gameObject);

		DistanceSign poSign = poAdd<DistanceSign>("Sign", poTreadmill.gameObject);
		poSign.transform.localPosition = new Vector3(-60.0f, 0.0f, 2.0f);
		poSign.m_DistanceBetween = 100.0f;
		poSign.m_SpawnAheadDistance = 30.0f;
		poSign.m_RetryOffset = 5.0f;
		poSign.m_RaycastLayerMask = nGroundMask;
		poSign.m_SoundGlint = poRunSounds("SignGlint");
		poChild("Board", poSign.gameObject).AddComponent<MeshRenderer>();
		poLabel("Label", poSign.gameObject, string.Empty);

		// The mob, as far behind him as his health keeps it (one distance per health point, 0 when it is gone).
		vBuildMob(poAnchor, poVamp.GetComponent<LeVampHealth>(), poSession);

		// The pools and the three spawners, whose buckets sit ahead of him.
		Recycler poRecycler = poAdd<Recycler>("Recycler", poRootObject);
		List<Recycler.SpawnData> listSpawnData = new List<Recycler.SpawnData>();
		GameObject poCoin = poRunSpawnable("Coin", "CoinModel", listSpawnData, 15);
		poCoin.AddComponent<Coin>().m_SoundCollect = poRunSounds("CoinCollect");
		poRunSpawnable("Bush", "BushModel", listSpawnData, 6);
		List<Recycler.SpawnData> listPowerUps = new List<Recycler.SpawnData>();
		Coin poSuperCoin = poRunSpawnable("CoinSuper", "CoinModel", listPowerUps, 3).AddComponent<Coin>();
		poSuperCoin.m_Value = 10;
		poSuperCoin.m_SoundCollect = poCoin.GetComponent<Coin>().m_SoundCollect;
		poAdd<SpawnAndRecycle>("PowerUpPool", poAnchor).m_SpawnList = listPowerUps.ToArray();

		GameObject poForeground = poRunSpawner("SpawnManagerForeground", poAnchor, poSpawned, 1.2f, 0.6f);
		// The coins lie where he passes: a coin is his within 1 of his feet, and he moves at most 0.4 a frame.
		poRunBucket("Coin", poForeground, new Vector3(c_fSpawnX, 0.5f, 0.0f), 0.4f);
		poRunBucket("Coin", poForeground, new Vector3(c_fSpawnX, 0.8f, 0.0f), 0.2f);
		GameObject poBackground = poRunSpawner("SpawnManagerBackground", poAnchor, poSpawned, 2.0f, 1.0f);
		poRunBucket("Bush", poBackground, new Vector3(c_fSpawnX, 0.0f, 10.0f), 0.2f);
		GameObject poPowerUpSpawner = poRunSpawner("SpawnManagerPowerUps", poAnchor, poSpawned, 8.0f, 5.0f);
		poRunBucket("CoinSuper", poPowerUpSpawner, new Vector3(c_fSpawnX, 0.8f, 0.0f), 0.1f);
		vAddObstacles(listSpawnData, poForeground);

		// Every spawnable's root carries a collider (on the spawned layer unless its builder chose another), and the
		// recycle and no-spawn zones meet only the roots' layers: they hand back the object of the collider they meet.
		int nRootLayers = 1 << c_nSpawnedLayer;
		foreach (Recycler.SpawnData poData in listSpawnData)
		{
			if (!poData.m_Prefab.collider)
			{
				poData.m_Prefab.AddComponent<SphereCollider>().isTrigger = true;
			}
			poData.m_Prefab.layer = poData.m_Prefab.layer == 0 ? c_nSpawnedLayer : poData.m_Prefab.layer;
			nRootLayers |= 1 << poData.m_Prefab.layer;
		}
		for (int nLayer = 0; nLayer < 32; ++nLayer)
		{
			Physics.IgnoreLayerCollision(c_nZoneLayer, nLayer, (nRootLayers & (1 << nLayer)) == 0);
		}
		// Pooled too: the shadows under characters and the sound objects that AudioManager plays at a point.
		GameObject poShadow = poRunSpawnable("BlobShadow", null, listSpawnData, 4);
		poShadow.AddComponent<MeshRenderer>();
		poVamp.gameObject.AddComponent<Shadow>().m_ShadowPrefab = poShadow;
		poRunSpawnable("Sound_SFXObjectNormal", null, listSpawnData, 4).AddComponent<AudioSource>().playOnAwake = false;
		poRecycler.m_SpawnList = listSpawnData.ToArray();
		// Loaded behind the menu, the scene lays its level and fills its pools (a quarter second a kind, then a frame an
		// object), then disables itself until the start button enables it.
		RootManager poPreload = poRootObject.GetComponent<RootManager>();
		poPreload.m_DisableOnAwake = true;
		foreach (Recycler.SpawnData poData in poRecycler.m_SpawnList)
		{
			poPreload.m_DisableAfterFrames += Mathf.CeilToInt(0.25f / Engine.s_fFrameStep) + 1 + poData.m_Count;
		}

		// Behind him, the zone that hands back whatever has scrolled past.
		poRunZone<RecycleTrigger>("RecycleZone", poAnchor, new Vector3(c_fRecycleX, 10.1f, 5.0f), new Vector3(4.0f, 20.0f, 40.0f));

		// The gameplay camera (Startup's) follows him and is the main camera during the run; a backdrop moves with it.
		GameObject poCameraObject = null;
		foreach (Camera poCamera in CameraManager.Instance() ? CameraManager.Instance().m_Cameras : new Camera[0])
		{
			BatsGameplayCamera poFollow = poCamera.GetComponent<BatsGameplayCamera>();
			if (poFollow)
			{
				poFollow.target = poVamp.transform;
				poFollow.xOffset = 4.0f;
				poFollow.yOffset = 2.0f;
				poCamera.gameObject.tag = "MainCamera";
				poCameraObject = poCamera.gameObject;
			}
		}
		MoveWith poBackdrop = poAdd<MoveWith>("Backdrop", poRootObject);
		poBackdrop.transform.localPosition = new Vector3(0.0f, 10.0f, 60.0f);
		poBackdrop.m_MoveWithObject = poCameraObject;
		poBackdrop.m_X = true;
		poBackdrop.m_MaintainOffset = true;
		poChild("Moon", poBackdrop.gameObject).AddComponent<MeshRenderer>();

		vAddHud(poRootObject);
		poRootObject.SetActive(true);
	}

	private static void vBuildMob(GameObject poAnchor, LeVampHealth poHealth, SessionData poSession)
	{
		ChaseManager poMob = poAdd<ChaseManager>("Mob", poAnchor);
		poMob.transform.localPosition = new Vector3(-10.0f, 0.0f, 0.5f);
		AudioSource poLoop = poMob.gameObject.AddComponent<AudioSource>();
		poLoop.playOnAwake = false;
		poLoop.loop = true;
		poLoop.clip = new AudioClip("MobLoop", 4.0f);
		AudioSource poVoice = poAdd<AudioSource>("Voice", poMob.gameObject);
		poVoice.playOnAwake = false;
		poMob.m_SoundSources = new AudioHelper.AudioSourceContainer[] { new AudioHelper.AudioSourceContainer { m_AudioSource = poVoice } };
		poMob.m_SoundVoices = new AudioHelper.AudioClipContainer[] { poRunSounds("MobShout") };
		poMob.m_SoundTriggerTimingInFrames = 150;
		poMob.m_SoundDuckingDelayInFrames = 60;
		int nDistances = (int)poHealth.m_MaxHealth + 1;
		poMob.m_FollowDistances = new float[nDistances];
		poMob.m_SoundCrowdStateVolumes = new float[nDistances];
		poMob.m_SoundCrowdDuckedVolumes = new float[nDistances];
		for (int i = 0; i < nDistances; ++i)
		{
			poMob.m_FollowDistances[i] = -1.5f * i;
			poMob.m_SoundCrowdStateVolumes[i] = 1.0f - 0.2f * i;
			poMob.m_SoundCrowdDuckedVolumes[i] = 0.5f - 0.1f * i;
		}
		poMob.m_Lerp = 2.0f;
		poMob.m_SessionData = poSession;
		foreach (string szName in new string[] { "Robbie", "Gaston", "Pierre" })
		{
			poChild(szName, poMob.gameObject).AddComponent<MeshRenderer>();
		}
	}

	// The segments, registered in Resources under their names: ground boxes (top at y 0) along their width.
	private static void vRegisterSegments()
	{
		GameObject poStart = poRunSegment(s_aszSegments[0], 80.0f, 0.0f, 80.0f);

		GameObject poMeadow = poRunSegment(s_aszSegments[1], 20.0f, 0.0f, 20.0f);
		EnvObjectManager poFlowers = poAdd<EnvObjectManager>("Flowers", poMeadow);
		poFlowers.m_MinEnvObjects = 1;
		poFlowers.m_MaxEnvObjects = 3;
		for (int i = 0; i < 4; ++i)
		{
			GameObject poFlower = poChild("Flower" + i, poFlowers.gameObject);
			poFlower.transform.localPosition = new Vector3(3.0f + 4.0f * i, 0.0f, 4.0f);
			poFlower.AddComponent<MeshRenderer>();
		}
		DestroyOnSD poSD = poMeadow.AddComponent<DestroyOnSD>();
		poSD.m_DestroyObjects = new GameObject[] { poChild("HDGrass", poMeadow) };
		poSD.m_DestroyChildren = new GameObject[0];
		poSD.m_DestroyComponent = new string[0];

		GameObject poHill = poRunSegment(s_aszSegments[2], 20.0f, 0.0f, 7.0f);
		vRunGround(poHill, 7.0f, 13.0f, 0.6f);
		vRunGround(poHill, 13.0f, 20.0f, 0.0f);
		ObjectRandomizer poLandmark = poAdd<ObjectRandomizer>("Landmark", poHill);
		poLandmark.transform.localPosition = new Vector3(10.0f, 0.6f, 6.0f);
		poLandmark.m_GameObjects = new GameObject[] { poAdd<Bucket>("Tree", poLandmark.gameObject).gameObject, poAdd<Bucket>("Rock", poLandmark.gameObject).gameObject };
		poLandmark.m_DefaultObject = poLandmark.m_GameObjects[0];

		// A stream 6 wide with no ground: he drowns in it; nothing is spawned over it.
		GameObject poStream = poRunSegment(s_aszSegments[3], 20.0f, 0.0f, 7.0f);
		vRunGround(poStream, 13.0f, 20.0f, 0.0f);
		poRunZone<BatsRecycleNewObjects>("NoSpawn", poStream, new Vector3(10.0f, 2.0f, 0.0f), new Vector3(6.0f, 4.0f, 4.0f));
		poRunZone<RecycleNewObjects>("NoSpawnBackground", poStream, new Vector3(10.0f, 2.0f, 10.0f), new Vector3(6.0f, 4.0f, 4.0f));

		foreach (GameObject poSegment in new GameObject[] { poStart, poMeadow, poHill, poStream })
		{
			Resources.vRegister(poSegment.name, poSegment);
		}
	}

	private static GameObject poRunSegment(string szName, float fWidth, float fGroundStart, float fGroundEnd)
	{
		GameObject poSegment = poPrefab(szName);
		poSegment.AddComponent<HVSEnvironment>().m_Width = fWidth;
		vRunGround(poSegment, fGroundStart, fGroundEnd, 0.0f);
		return poSegment;
	}

	private static void vRunGround(GameObject poSegment, float fStart, float fEnd, float fTop)
	{
		poRunBox("Ground", poSegment, new Vector3((fStart + fEnd) * 0.5f, fTop - 0.5f, 0.0f), new Vector3(fEnd - fStart, 1.0f, 30.0f), c_nGroundLayer, false);
	}

	private static GameObject poRunBox(string szName, GameObject poParent, Vector3 vecPosition, Vector3 vecSize, int nLayer, bool bTrigger)
	{
		GameObject poObject = poChild(szName, poParent);
		poObject.transform.localPosition = vecPosition;
		poObject.layer = nLayer;
		BoxCollider poBox = poObject.AddComponent<BoxCollider>();
		poBox.size = vecSize;
		poBox.isTrigger = bTrigger;
		return poObject;
	}

	/// <summary>
	/// A recycle or no-spawn zone: a trigger (with a kinematic body) whose TriggerDirect tells the listener T.
	/// </summary>
	private static T poRunZone<T>(string szName, GameObject poParent, Vector3 vecPosition, Vector3 vecSize) where T : Component
	{
		GameObject poZone = poRunBox(szName, poParent, vecPosition, vecSize, c_nZoneLayer, true);
		poZone.AddComponent<Rigidbody>();
		poZone.AddComponent<TriggerDirect>();
		return poZone.AddComponent<T>();
	}

	private static GameObject poRunSpawner(string szName, GameObject poAnchor, GameObject poParentTo, float fEasy, float fHard)
	{
		SpawnManager poSpawner = poAdd<SpawnManager>(szName, poAnchor);
		poSpawner.m_SpawnTimeEasy = fEasy;
		poSpawner.m_SpawnTimeHard = fHard;
		poSpawner.m_SpawnTimeMin = 0.3f;
		poSpawner.m_SpawnTimeVariance = 0.2f * fHard;
		poSpawner.m_SpawnTimeRandom = 0.2f * fHard;
		poSpawner.m_SpawnTimeRetry = 0.2f;
		poSpawner.m_ParentToObject = poParentTo;
		return poSpawner.gameObject;
	}

	private static SpawnBucket poRunBucket(string szType, GameObject poSpawner, Vector3 vecPosition, float fFillRate)
	{
		SpawnBucket poBucket = poAdd<SpawnBucket>("Bucket" + szType, poSpawner);
		poBucket.transform.localPosition = vecPosition;
		poBucket.m_Type = szType;
		poBucket.m_FillRateEasy = fFillRate;
		poBucket.m_FillRateHard = fFillRate * 2.0f;
		return poBucket;
	}

	private static AudioHelper.AudioClipContainer poRunSounds(string szName)
	{
		return poSoundSet(szName, 2, 0.5f, 1);
	}
}
