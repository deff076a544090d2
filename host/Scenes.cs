// The scenes of the game, built in code (there are no scene files): each builder makes the objects that the scene's
// components need, with their inspector values, then activates its root.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
	public const string c_szFirstScene = "Startup";

	private const string c_szBuilderPrefix = "vBuild";

	/// <summary>
	/// Every static method vBuild<Scene>() of this class builds the scene of that name.
	/// </summary>
	public static void vRegisterAll()
	{
		foreach (string szScene in aszGetNames())
		{
			MethodInfo poMethod = typeof(Scenes).GetMethod(c_szBuilderPrefix + szScene, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
			Engine.vRegisterScene(szScene, () => poMethod.Invoke(null, null));
		}
	}

	public static List<string> aszGetNames()
	{
		List<string> aszNames = new List<string>();
		foreach (MethodInfo poMethod in typeof(Scenes).GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
		{
			if (poMethod.Name.StartsWith(c_szBuilderPrefix) && poMethod.GetParameters().Length == 0)
			{
				aszNames.Add(poMethod.Name.Substring(c_szBuilderPrefix.Length));
			}
		}
		return aszNames;
	}

	// Each area fills its own part of the scenes that others build (the hooks are called by the scene's builder):
	// the managers' inspector data in the Startup scene's /PersistentObjects, and the Gameplay scene's parts.
	static partial void vSetupStats(StatManager poManager);
	static partial void vSetupRanks(RankManager poManager);
	static partial void vSetupAchievements(SocialManager poManager);
	static partial void vSetupMissions(MissionManager poManager);
	static partial void vSetupUpgrades(UpgradeManager poManager);
	static partial void vSetupCharmCurses(CharmCurseManager poManager);
	static partial void vSetupAudio(AudioManager poManager);
	static partial void vAddObstacles(List<Recycler.SpawnData> listSpawnData, GameObject poForegroundSpawnManager);
	static partial void vAddHud(GameObject poGameplayRoot);

	/// <summary>
	/// The scene's root "Root_<Scene>" with its RootManager, inactive until the builder has set every field.
	/// </summary>
	public static GameObject poRoot(string szScene, params string[] aszScenesToLoad)
	{
		GameObject poRoot = new GameObject("Root_" + szScene);
		poRoot.SetActive(false);
		RootManager poManager = poRoot.AddComponent<RootManager>();
		poManager.m_ScenesToLoadOnStartup = aszScenesToLoad;
		poManager.m_ScenesToDisableOnDisable = new string[0];
		return poRoot;
	}

	public static GameObject poChild(string szName, GameObject poParent)
	{
		GameObject poObject = new GameObject(szName);
		if (poParent)
		{
			poObject.transform.parent = poParent.transform;
			poObject.transform.localPosition = Vector3.zero;
		}
		return poObject;
	}

	public static T poAdd<T>(string szName, GameObject poParent) where T : Component
	{
		return poChild(szName, poParent).AddComponent<T>();
	}

	/// <summary>
	/// A label in the game's font; with a key, localised by it.
	/// </summary>
	public static UILabel poLabel(string szName, GameObject poParent, string szText, string szKey = null)
	{
		UILabel poLabel = poAdd<UILabel>(szName, poParent);
		poLabel.text = szText;
		poLabel.font = s_poFont;
		poLabel.MakePixelPerfect();
		if (szKey != null)
		{
			poLabel.gameObject.AddComponent<UILocalize>().key = szKey;
		}
		return poLabel;
	}

	public static UISprite poSprite(string szName, GameObject poParent, string szSprite)
	{
		UISprite poSprite = poAdd<UISprite>(szName, poParent);
		poSprite.spriteName = szSprite;
		return poSprite;
	}

	/// <summary>
	/// An NGUI button: a collider to be tapped, a UIButton, and a UIButtonMessage sending szFunction to poTarget; its
	/// label shows the localised key, or else its name.
	/// </summary>
	public static UIButton poButton(string szName, GameObject poParent, GameObject poTarget, string szFunction, string szKey = null)
	{
		GameObject poObject = poChild(szName, poParent);
		poObject.AddComponent<BoxCollider>();
		UIButtonMessage poMessage = poObject.AddComponent<UIButtonMessage>();
		poMessage.target = poTarget;
		poMessage.functionName = szFunction;
		poLabel("Label", poObject, szKey ?? szName, szKey);
		return poObject.AddComponent<UIButton>();
	}

	/// <summary>
	/// A prefab: out of the scene from the start, so its components wake only in its copies.
	/// </summary>
	public static GameObject poPrefab(string szName)
	{
		GameObject poObject = new GameObject(szName);
		Engine.vMakePrefab(poObject);
		return poObject;
	}

	/// <summary>
	/// A pooled prefab on its layer, listed with its pool size; with a model, a trigger on the spawned layer and a copy
	/// of that model. Its Recycled records the prefab's pose, also in a copy made when the pool runs dry (or before it is filled).
	/// </summary>
	public static GameObject poRunSpawnable(string szName, string szModel, List<Recycler.SpawnData> listSpawnData, int nCount, int nLayer = 0)
	{
		GameObject poObject = poPrefab(szName);
		poObject.layer = nLayer;
		poObject.AddComponent<Recycled>();
		if (szModel != null)
		{
			poObject.layer = c_nSpawnedLayer;
			SphereCollider poSphere = poObject.AddComponent<SphereCollider>();
			poSphere.isTrigger = true;
			poObject.AddComponent<Model>().m_ModelInHierarchy = "/Root_Models/" + szModel;
			poObject.AddComponent<SpawnedRecently>();
		}
		Recycler.SpawnData poData = new Recycler.SpawnData();
		poData.m_Prefab = poObject;
		poData.m_Count = nCount;
		listSpawnData.Add(poData);
		return poObject;
	}

	/// <summary>
	/// A placeholder clip with a name and a length, added to the object's Animation.
	/// </summary>
	public static AnimationClip poClip(GameObject poObject, string szName, float fLength)
	{
		Animation poAnimation = poObject.animation ? poObject.animation : poObject.AddComponent<Animation>();
		AnimationClip poClip = new AnimationClip(szName, fLength);
		poAnimation.AddClip(poClip, szName);
		return poClip;
	}
}
