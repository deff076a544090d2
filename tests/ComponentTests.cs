/*
 * Builds components that sit on no scene of the start, each on a small object of its own after
 * TestGame.vStartFresh, then drives them with Host.vRunFrames or TestGame.vRun commands and checks
 * the result. Objects are often created inactive, set up, then activated, so that Unity's Awake
 * and OnEnable see finished fields. Frame counts assume 30 frames per second, the rate FPSCounter
 * reports here, and several tests end by checking that Engine.s_nExceptionCount stayed at zero.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The first commit's components that no scene of the start holds, each on a small object of its own after the
	/// start, run by the engine's frames.
	/// </summary>
	public class ComponentTests
	{
		/// <summary>
		/// Stores the ScreenClose passed to OnScreenClosed. ScreenClose is given that method name
		/// as m_TargetCallback, so the field stays null until the callback has fired, which shows
		/// the test when it happened.
		/// </summary>
		private class CloseReceiver : MonoBehaviour
		{
			public ScreenClose m_poClosed;

			void OnScreenClosed(ScreenClose poClose)
			{
				m_poClosed = poClose;
			}
		}

		/// <summary>
		/// Builds one database entry. Its id16 is the ID EquipItems combines with the database's
		/// ID.
		/// </summary>
		private static InvBaseItem poItem(int nId16, string szName, InvBaseItem.Slot eSlot)
		{
			InvBaseItem poNew = new InvBaseItem();
			poNew.id16 = nId16;
			poNew.name = szName;
			poNew.slot = eSlot;
			return poNew;
		}

		[Fact]
		public void InventoryEquipsOnStartOnClickAndThroughItsSlot()
		{
			TestGame.vStartFresh(1);
			GameObject poRoot = new GameObject("Inventory");
			// Inactive until every component is configured, so that InvDatabase, EquipItems and
			// the slot start with their fields set.
			poRoot.SetActive(false);
			InvDatabase poDatabase = poRoot.AddComponent<InvDatabase>();
			poDatabase.databaseID = 1;
			poDatabase.items.Add(poItem(0, "Sword", InvBaseItem.Slot.Weapon));
			poDatabase.items.Add(poItem(1, "Shield", InvBaseItem.Slot.Shield));
			GameObject poHero = Scenes.poChild("Hero", poRoot);
			// (1 << 16) | 1 holds database 1 in the upper bits and id16 1, the Shield, in the
			// lower. (1 << 16) | 7 matches no item, and the empty Weapon slot below shows it is
			// skipped.
			poHero.AddComponent<EquipItems>().itemIDs = new int[] { (1 << 16) | 1, (1 << 16) | 7 };
			UIEquipmentSlot poSlot = Scenes.poAdd<UIEquipmentSlot>("ShieldSlot", poRoot);
			poSlot.slot = InvBaseItem.Slot.Shield;
			poSlot.label = Scenes.poLabel("Label", poSlot.gameObject, "Empty");
			EquipRandomItem poRandom = Scenes.poAdd<EquipRandomItem>("RandomButton", poRoot);
			poRoot.SetActive(true);
			// Two frames let Start run. EquipItems equips its items there and removes itself.
			Host.vRunFrames(2);

			// Start equips the known ID (an unknown one is skipped) and removes the component.
			InvEquipment poEquipment = poHero.GetComponent<InvEquipment>();
			Assert.Equal("Shield", poEquipment.GetItem(InvBaseItem.Slot.Shield).baseItem.name);
			Assert.Null(poEquipment.GetItem(InvBaseItem.Slot.Weapon));
			Assert.Null(poHero.GetComponent<EquipItems>());

			// The slot shows what its equipment's slot holds; a click takes it out, another puts it back.
			poSlot.equipment = poEquipment;
			Host.vRunFrames(1);
			InvGameItem poShield = poEquipment.GetItem(InvBaseItem.Slot.Shield);
			Assert.Equal(poShield.name, poSlot.label.text);
			TestGame.vRun("click ShieldSlot", "frames 1");
			Assert.Null(poEquipment.GetItem(InvBaseItem.Slot.Shield));
			Assert.Equal("Empty", poSlot.label.text);
			TestGame.vRun("click ShieldSlot", "frames 1");
			Assert.Same(poShield, poEquipment.GetItem(InvBaseItem.Slot.Shield));

			// A random item on a click: nothing without equipment, else one of the database's items in its slot.
			TestGame.vRun("click RandomButton");
			Assert.Same(poShield, poEquipment.GetItem(InvBaseItem.Slot.Shield));
			poRandom.equipment = poEquipment;
			TestGame.vRun("click RandomButton");
			InvGameItem poSword = poEquipment.GetItem(InvBaseItem.Slot.Weapon);
			// The draw can pick either database item. A Sword fills the Weapon slot; a Shield
			// replaces the old one. Either way the new item differs from poShield.
			InvGameItem poNew = poSword != null ? poSword : poEquipment.GetItem(InvBaseItem.Slot.Shield);
			Assert.NotSame(poShield, poNew);
			Assert.InRange(poNew.itemLevel, poNew.baseItem.minItemLevel, poNew.baseItem.maxItemLevel);
			Assert.Equal(0, Engine.s_nExceptionCount);
		}

		[Fact]
		public void TweenRotationTurnsOverItsDuration()
		{
			TestGame.vStartFresh(1);
			GameObject poObject = new GameObject("Turner");
			// One second at 30 frames per second is 30 frames. After 15 frames, half the turn
			// should be done: about 45 degrees, checked within 40 to 50.
			TweenRotation poTween = TweenRotation.Begin(poObject, 1f, Quaternion.Euler(0f, 0f, 90f));
			Host.vRunFrames(15);
			Assert.InRange(poObject.transform.localRotation.eulerAngles.z, 40f, 50f);
			// After 35 frames in all, which is past the duration, the angle is at the target and
			// the tween has disabled itself.
			Host.vRunFrames(20);
			Assert.Equal(90f, poObject.transform.localRotation.eulerAngles.z, 2);
			Assert.False(poTween.enabled);
			// No duration: there at once.
			TweenRotation.Begin(poObject, 0f, Quaternion.Euler(0f, 0f, 30f));
			Assert.Equal(30f, poObject.transform.localRotation.eulerAngles.z, 2);
		}

		[Fact]
		public void SpriteSwitcherAndLoopingAnimations()
		{
			TestGame.vStartFresh(1);
			GameObject poButton = new GameObject("Button");
			poButton.SetActive(false);
			UISlicedSprite poSprite = poButton.AddComponent<UISlicedSprite>();
			poSprite.spriteName = "Old";
			poButton.AddComponent<ButtonImageSwitcher>().DefaultImageName = "ButtonDefault";
			poButton.SetActive(true);
			// No frame has run, so the switcher sets the sprite as the object is activated.
			Assert.Equal("ButtonDefault", poSprite.spriteName);

			GameObject poLooper = new GameObject("Looper");
			// A 0.5 s clip. Forty frames are about 1.33 s, past two lengths, so "Idle" playing
			// afterwards shows the wrap mode loops it.
			Scenes.poClip(poLooper, "Idle", 0.5f);
			poLooper.AddComponent<LoopAnimations>();
			Host.vRunFrames(1);
			Assert.Equal(WrapMode.Loop, poLooper.animation.wrapMode);
			poLooper.animation.Play("Idle");
			Host.vRunFrames(40);
			Assert.True(poLooper.animation.IsPlaying("Idle"));
		}

		[Fact]
		public void TextDatabaseLooksUpTheSystemLanguage()
		{
			TestGame.vStartFresh(1);
			GameObject poObject = new GameObject("TextDatabase");
			poObject.SetActive(false);
			TextDatabase.LanguageFile poFile = new TextDatabase.LanguageFile();
			poFile.m_TextAsset = (TextAsset)Resources.Load("TextDatabase_English", typeof(TextAsset));
			poFile.m_Language = SystemLanguage.English;
			poObject.AddComponent<TextDatabase>().m_LanguageFiles.Add(poFile);
			poObject.SetActive(true);
			Assert.Equal("The vampire", TextDatabase.szGetString("Title"));
			// Split at the first comma only.
			Assert.Equal("Run, vampire, run!", TextDatabase.szGetString("Tagline"));
			Assert.Equal("Loading...", TextDatabase.szGetString(SystemLanguage.English, "Loading"));
			// No French file is loaded, so a French lookup gives an empty string, as a missing key
			// does.
			Assert.Equal(string.Empty, TextDatabase.szGetString(SystemLanguage.French, "Title"));
			// A key the file lacks gives an empty string.
			Assert.Equal(string.Empty, TextDatabase.szGetString("Untranslated"));
			// A second one gives way to the first.
			TextDatabase poSecond = new GameObject("Second").AddComponent<TextDatabase>();
			Host.vRunFrames(1);
			// Unity's bool conversion of a destroyed object is false, so the second database
			// removed itself within a frame, and lookups still use the first.
			Assert.False(poSecond);
			Assert.Equal("The vampire", TextDatabase.szGetString("Title"));

			// A file that gives a key twice still builds, and so do the files before it.
			TestGame.vStartFresh(1);
			poObject = new GameObject("TextDatabase");
			poObject.SetActive(false);
			TextDatabase poDatabase = poObject.AddComponent<TextDatabase>();
			poDatabase.m_LanguageFiles.Add(poFile);
			TextDatabase.LanguageFile poFrench = new TextDatabase.LanguageFile();
			poFrench.m_TextAsset = new TextAsset("TextDatabase_French", System.Text.Encoding.UTF8.GetBytes("Title, Le vampire\nTitle, Le vampire!\n"));
			poFrench.m_Language = SystemLanguage.French;
			poDatabase.m_LanguageFiles.Add(poFrench);
			poObject.SetActive(true);
			Assert.Equal("Le vampire!", TextDatabase.szGetString(SystemLanguage.French, "Title"));
			Assert.Equal("The vampire", TextDatabase.szGetString(SystemLanguage.English, "Title"));
		}

		[Fact]
		public void MaterialSwapChangesTheVariantsTextures()
		{
			TestGame.vStartFresh(1);
			Texture poDay = new Texture2D(4, 4);
			Texture poNight = new Texture2D(4, 4);
			Material poSkin = new Material((Shader)null);
			poSkin.SetTexture("_SkinTex", poDay);
			Material poCape = new Material((Shader)null);
			poCape.mainTexture = poDay;
			GameObject poVamp = new GameObject("Vamp");
			VariantList poList = poVamp.AddComponent<VariantList>();
			SkinnedMeshRenderer poBody = Scenes.poAdd<SkinnedMeshRenderer>("Body", poVamp);
			poBody.sharedMaterials = new Material[] { poSkin, poCape };
			MaterialSwap poSwap = new MaterialSwap();
			poSwap.m_Property = "_SkinTex";
			poSwap.m_FromTexture = poDay;
			poSwap.m_ToTexture = poNight;
			Variant poNightVariant = new Variant();
			poNightVariant.m_Variant = "Night";
			poNightVariant.m_PartsToDisable = new Object[0];
			poNightVariant.m_PartsToEnable = new Object[0];
			poNightVariant.m_ColorSwap = new ColorSwap[0];
			poNightVariant.m_MaterialSwap = new MaterialSwap[] { poSwap };
			poList.m_Object = string.Empty;
			poList.m_Variants = new Variant[] { poNightVariant };

			// The variant's swap changes only textures that equal m_FromTexture.
			VariantList.poGetVariant(poVamp, "Night").vActivate();
			// The named property where it is set, else the main texture; on the renderer's own copies.
			Assert.Same(poNight, poBody.materials[0].GetTexture("_SkinTex"));
			Assert.Same(poNight, poBody.materials[1].mainTexture);
			Assert.Same(poDay, poSkin.GetTexture("_SkinTex"));
			Assert.Same(poDay, poCape.mainTexture);
			// Deactivating swaps back to m_FromTexture on the same renderer copies.
			VariantList.poGetVariant(poVamp, "Night").vDeactivate();
			Assert.Same(poDay, poBody.materials[0].GetTexture("_SkinTex"));
			Assert.Same(poDay, poBody.materials[1].mainTexture);
		}

		[Fact]
		public void FpsCounterAndDebugLines()
		{
			TestGame.vStartFresh(1);
			GameObject poCounter = new GameObject("FPS");
			UILabel poLabel = poCounter.AddComponent<UILabel>();
			poCounter.AddComponent<FPSCounter>();
			Host.vRunFrames(20);
			// At a steady 30 frames per second, 20 frames are enough for the label to settle on
			// the rate.
			Assert.Equal("30 fps", poLabel.text);

			for (int i = 0; i < 25; i++)
			{
				NGUIDebug.Log("line " + i);
			}
			// All 25 calls share one NGUIDebug object, named "_NGUI Debug".
			Assert.Single(Object.FindObjectsOfType(typeof(NGUIDebug)));
			Assert.True(GameObject.Find("_NGUI Debug"));
			// The private static list is read by reflection, so this line depends on the field
			// name mLines.
			List<string> listLines = (List<string>)typeof(NGUIDebug).GetField("mLines", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
			Assert.Equal(21, listLines.Count);
			Assert.Equal("line 4", listLines[0]);
			Assert.Equal("line 24", listLines[20]);
		}

		// A Model to take its model from a named scene object that holds two children builds nothing: enabled again it
		// is still not ready, and a respawn leaves the scene object where it is.
		[Fact]
		public void AModelFromASceneObjectWithoutOneChildIsNotBuilt()
		{
			TestGame.vStartFresh(1);
			GameObject poShelf = new GameObject("Shelf");
			Scenes.poChild("A", poShelf);
			Scenes.poChild("B", poShelf);
			GameObject poOwner = new GameObject("Owner");
			poOwner.SetActive(false);
			Model poModel = poOwner.AddComponent<Model>();
			poModel.m_ModelInHierarchy = "/Shelf";
			poOwner.SetActive(true);
			Host.vRunFrames(2);
			// Disabling and enabling again repeats OnEnable, which must still not build a model
			// from a parent holding two children.
			poOwner.SetActive(false);
			poOwner.SetActive(true);
			Assert.False(poModel.bReady());
			// A respawn must leave the scene object unparented.
			poModel.vOnPostSpawn();
			Assert.Null(poShelf.transform.parent);
		}

		[Fact]
		public void ScreenCloseMovesTowardTargetThenCallsBack()
		{
			TestGame.vStartFresh(1);
			Transform poCamera = Camera.main.transform;
			GameObject poTarget = new GameObject("Target");
			// The target sits 10 units along z from the camera. The closer is kept m_Distance, 2
			// units, from the camera on the way toward it.
			poTarget.transform.position = poCamera.position + new Vector3(0f, 0f, 10f);
			CloseReceiver poReceiver = poTarget.AddComponent<CloseReceiver>();
			GameObject poCloser = new GameObject("Closer");
			poCloser.SetActive(false);
			ScreenClose poClose = poCloser.AddComponent<ScreenClose>();
			poClose.m_Target = poTarget;
			poClose.m_Distance = 2f;
			poClose.m_Duration = 1f;
			poClose.m_StartScale = 0f;
			poClose.m_EndScale = 2f;
			poClose.m_TargetCallback = "OnScreenClosed";
			poCloser.SetActive(true);
			// Fifteen frames are half of m_Duration, so the scale is about halfway from 0 to 2,
			// near 1.
			Host.vRunFrames(15);
			Assert.Equal(2f, Vector3.Distance(poCamera.position, poCloser.transform.position), 3);
			Assert.InRange(poCloser.transform.localScale.x, 0.8f, 1.2f);
			Assert.Null(poReceiver.m_poClosed);
			// Thirty-five frames are past the duration. The callback has sent this ScreenClose to
			// the target, and the scale has reached m_EndScale.
			Host.vRunFrames(20);
			Assert.Same(poClose, poReceiver.m_poClosed);
			Assert.Equal(2f, poCloser.transform.localScale.x, 3);
			Assert.Equal(0, Engine.s_nExceptionCount);
		}
	}
}
