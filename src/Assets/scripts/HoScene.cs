/*
 * Reads a hidden-object scene from an XML text asset, draws it as sprites under one scene object
 * plus a separate HUD, runs its per-frame play, and saves and restores its progress. LoadScene
 * fills hiddenObjects, the flat allParts list and the torches, then picks the objects to play,
 * either by ChoosePlayObjects or from a save through ApplySavedState. CreateSceneGameObjects
 * builds the picture from those lists, and CreateCurrentObjects fills the HUD with the objects
 * still to find. Each frame Logic sends clicks to LogicClick, which starts FoundPart on a hit;
 * LogicFoundParticle then runs that part's animation phases and finally marks it found. Load may
 * run before or after LoadScene, and the loadedScene flag decides which of the two applies the
 * saved state.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

// A hidden object scene of a story screen: read from its scene file ("scenes/<name>", XML of HoSceneObject, its
// HoSceneParticles and HiddenObjects), played in ScreenGame (Admin.Update -> Logic), kept in the profile (Save/Load).
public class HoScene : Scene
{
	/// <summary>
	/// The most objects the HUD lists at once, outside riddle scenes.
	/// </summary>
	private const int HUD_OBJECTS = 4;
	/// <summary>
	/// The HUD layout is in HUD world units: the column is at x 315, and slot 0 is at y 240 with
	/// each slot 48 lower. HUD_TEXT_WIDTH is the width of a hint-mode button.
	/// </summary>
	private const float HUD_X = 315f;
	private const float HUD_TOP = 240f;
	private const float HUD_STEP = 48f;
	private const float HUD_TEXT_WIDTH = 140f;
	/// <summary>
	/// The world x of the picture's centre, so the picture sits left of the HUD column.
	/// </summary>
	private const float SCENE_X = -150f;
	/// <summary>
	/// Durations in seconds: each found-animation phase, the victory before the scene ends, and the
	/// hint cooldown.
	/// </summary>
	private const float FOUND_LENGTH = 0.5f;
	private const float VICTORY_LENGTH = 3f;
	private const float HINT_LENGTH = 60f;
	/// <summary>
	/// The side, in picture pixels, of the square clicked to light a torch, centred on the torch's
	/// point.
	/// </summary>
	private const int TORCH_SIZE = 40;

	public HoSceneObject hoSceneObject = new HoSceneObject();
	public StoryHiddenObjectScene StoryScene = null;
	/// <summary>
	/// The subset of playObjects the HUD shows now, rebuilt by CreateCurrentObjects.
	/// </summary>
	public ArrayList currentObjects = new ArrayList();
	public HiddenObject riddleHo = null;
	/// <summary>
	/// In place scenes, the part whose HUD icon has been picked up and follows the mouse until the
	/// next click.
	/// </summary>
	public HiddenObjectPart placingHop = null;
	public Timer victoryParticleTimer = null;

	public GameObject goHintArrow = null;
	public GameObject goHintMask = null;
	public GameObject goBottomMessage = null;

	public bool isHintMode = false;
	public bool typeDarkTreasureCaveIsLit = false;
	public bool loadedScene = false;
	public bool sceneWasLoaded = false;
	public bool doPreLoad = false;

	/// <summary>
	/// hiddenObjects holds every object in the file, and playObjects holds the ones chosen for this
	/// play. allParts holds every part of every object, sorted for hit testing.
	/// </summary>
	private ArrayList hiddenObjects = new ArrayList();
	private ArrayList playObjects = new ArrayList();
	private ArrayList allParts = new ArrayList();
	private ArrayList torches = new ArrayList();
	/// <summary>
	/// foundParticles holds the parts in the middle of their found animation, and invalidClicks
	/// holds the times of recent wrong clicks.
	/// </summary>
	private ArrayList foundParticles = new ArrayList();
	private ArrayList invalidClicks = new ArrayList();
	/// <summary>
	/// Pairs taken from or written to the profile: object name, then a string of '1'/'0' flags, one
	/// per part.
	/// </summary>
	private ArrayList savedObjects = new ArrayList();
	private string savedTorches = string.Empty;
	private string riddleText = string.Empty;

	private Texture2D textureObjects = null;
	private GameObject goScene = null;
	private GameObject goHud = null;
	private GameObject goSky = null;
	private GameObject goCrosshair = null;
	private GameObject goTopMessage = null;
	private GameObject goHintParticle = null;
	private GameObject goVictoryParticle = null;
	private HiddenObjectPart hintHop = null;
	private Timer invalidClickTimer = null;
	private Timer topMessageTimer = null;

	public override void Create()
	{
		sceneType = SCENE_TYPE.HIDDEN_OBJECT;
		isHintMode = false;
		placingHop = null;
		victoryParticleTimer = null;
	}

	#region Loading

	/// <summary>
	/// The file is a path under Resources whose bundle's main asset is the XML text; the second
	/// argument says whether the profile's Load has already stored a saved state.
	/// </summary>
	public void LoadScene(string file, bool wasLoaded)
	{
		XmlCore xmlCore = new XmlCore(file, ((TextAsset)Admin.GetAssetBundle("Resources/" + file + ".unity3d").assetBundle.mainAsset).text);
		xmlCore.Open();

		hoSceneObject = new HoSceneObject();
		// Enum.Parse throws unless the text matches a SCENE_TYPE name exactly, case included.
		hoSceneObject.SceneType = (HoSceneObject.SCENE_TYPE)Enum.Parse(typeof(HoSceneObject.SCENE_TYPE), (string)xmlCore.GetXmlValue("scenetype", "normal"));
		hoSceneObject.Sky = (string)xmlCore.GetXmlValue("sky", string.Empty);
		hoSceneObject.SkyDirection = (HoSceneObject.SKY_DIRECTION)Enum.Parse(typeof(HoSceneObject.SKY_DIRECTION), (string)xmlCore.GetXmlValue("skydirection", "left"));
		hoSceneObject.SkySpeed = (int)xmlCore.GetXmlValue("skyspeed", 0);

		torches.Clear();
		foreach (string xmlParticle in (ArrayList)xmlCore.GetXmlValue("particles", new ArrayList()))
		{
			XmlCore xmlElement = OpenXmlItem(file, xmlParticle);
			HoSceneParticle particle = new HoSceneParticle();
			particle.Name = (string)xmlElement.GetXmlValue("name", string.Empty);
			particle.X = (int)xmlElement.GetXmlValue("x", 0);
			particle.Y = (int)xmlElement.GetXmlValue("y", 0);

			// In a dark treasure cave, torches are not drawn as scene particles; they are kept
			// apart as clickable spots that show a flame only once lit.
			if (hoSceneObject.SceneType == HoSceneObject.SCENE_TYPE.darktreasurecave && particle.Name == "torch")
			{
				DarkTorch torch = new DarkTorch();
				// Example: a torch at (100, 200) gets the rectangle (80, 180, 40, 40).
				torch.bounds = new Rect(particle.X - TORCH_SIZE / 2, particle.Y - TORCH_SIZE / 2, TORCH_SIZE, TORCH_SIZE);
				torch.particlePos = ScenePosition(particle.X, particle.Y, Globals.LAYER_SCENEPARTICLES);
				torches.Add(torch);
			}
			else
			{
				hoSceneObject.Particles.Add(particle);
			}
		}

		hiddenObjects.Clear();
		allParts.Clear();
		foreach (string xmlObject in (ArrayList)xmlCore.GetXmlValue("objects", new ArrayList()))
		{
			XmlCore xmlElement = OpenXmlItem(file, xmlObject);
			HiddenObject ho = new HiddenObject();
			ho.Name = (string)xmlElement.GetXmlValue("name", string.Empty);
			ho.GroupID = (string)xmlElement.GetXmlValue("groupid", string.Empty);
			ho.Description = Admin.GameObjectTextCore.GetText((string)xmlElement.GetXmlValue("description", string.Empty));
			ho.OneItemLeftText = Admin.GameObjectTextCore.GetText((string)xmlElement.GetXmlValue("oneitemlefttext", string.Empty));
			ho.IsRequired = (bool)xmlElement.GetXmlValue("isrequired", false);
			ho.Riddle = (string)xmlElement.GetXmlValue("riddle", string.Empty);

			foreach (string xmlPart in (ArrayList)xmlElement.GetXmlValue("parts", new ArrayList()))
			{
				XmlCore xmlElementPart = OpenXmlItem(file, xmlPart);
				HiddenObjectPart hop = new HiddenObjectPart();
				hop.parentObject = ho;
				hop.Name = (string)xmlElementPart.GetXmlValue("name", string.Empty);
				hop.ShowDialog = (string)xmlElementPart.GetXmlValue("showdialog", string.Empty);
				hop.IfFoundOpenScene = (string)xmlElementPart.GetXmlValue("iffoundopenscene", string.Empty);
				hop.Layer = (int)xmlElementPart.GetXmlValue("layer", 0);
				hop.HasPartialMask = (bool)xmlElementPart.GetXmlValue("haspartialmask", false);
				hop.X = (int)xmlElementPart.GetXmlValue("x", -1);
				hop.Y = (int)xmlElementPart.GetXmlValue("y", -1);
				hop.FullSX = (int)xmlElementPart.GetXmlValue("fullsx", -1);
				hop.FullSY = (int)xmlElementPart.GetXmlValue("fullsy", -1);
				hop.FullWidth = (int)xmlElementPart.GetXmlValue("fullwidth", -1);
				hop.FullHeight = (int)xmlElementPart.GetXmlValue("fullheight", -1);
				hop.FullOffsetX = (int)xmlElementPart.GetXmlValue("fulloffsetx", -1);
				hop.FullOffsetY = (int)xmlElementPart.GetXmlValue("fulloffsety", -1);
				hop.MaskSX = (int)xmlElementPart.GetXmlValue("masksx", -1);
				hop.MaskSY = (int)xmlElementPart.GetXmlValue("masksy", -1);
				hop.MaskWidth = (int)xmlElementPart.GetXmlValue("maskwidth", -1);
				hop.MaskHeight = (int)xmlElementPart.GetXmlValue("maskheight", -1);
				hop.MaskOffsetX = (int)xmlElementPart.GetXmlValue("maskoffsetx", -1);
				hop.MaskOffsetY = (int)xmlElementPart.GetXmlValue("maskoffsety", -1);

				// The part's centre in the picture is X + FullOffsetX + FullWidth / 2. For
				// example, X 100, offset 10 and width 40 give 130. Each layer step takes 0.01 off
				// z, so parts on higher layers get a smaller z.
				Vector3 position = ScenePosition(hop.X + hop.FullOffsetX + hop.FullWidth / 2f, hop.Y + hop.FullOffsetY + hop.FullHeight / 2f, Globals.LAYER_OBJECTS - hop.Layer * 0.01f);
				hop.positionX = position.x;
				hop.positionY = position.y;
				hop.positionZ = position.z;
				// Records which half of a split picture the part is drawn on: 0 for the left half,
				// 1 for the right.
				hop.splitScreen = hop.X < Globals.HOSCREEN_WIDTH / 2f ? 0 : 1;

				ho.Parts.Add(hop);
				allParts.Add(hop);
			}
			hiddenObjects.Add(ho);
		}

		// top layer first, for the hit test
		allParts.Sort(new CompareHiddenObjectPart(true));
		// From here on, a later Load applies its state at once instead of waiting for this method.
		loadedScene = true;

		if (wasLoaded)
			ApplySavedState();
		else
			ChoosePlayObjects();
	}

	private XmlCore OpenXmlItem(string file, string xmlItem)
	{
		// Each list item is an XML fragment, so a declaration is prepended to let XmlCore parse it
		// as a document of its own.
		XmlCore xmlElement = new XmlCore(file, "<?xml version=\"1.0\" encoding=\"utf-16\"?>" + xmlItem);
		xmlElement.Open();
		return xmlElement;
	}

	/// <summary>
	/// Required objects and ungrouped objects are always played. For each group ID, one of the
	/// group's non-required members is drawn at random, placed at the position of the group's first
	/// non-required member. The groups list keeps a group from being drawn twice.
	/// </summary>
	private void ChoosePlayObjects()
	{
		ArrayList groups = new ArrayList();

		playObjects.Clear();
		foreach (HiddenObject ho in hiddenObjects)
		{
			if (ho.IsRequired || ho.GroupID == string.Empty)
			{
				playObjects.Add(ho);
			}
			else if (!groups.Contains(ho.GroupID))
			{
				ArrayList group = new ArrayList();
				foreach (HiddenObject other in hiddenObjects)
				{
					if (!other.IsRequired && other.GroupID == ho.GroupID)
						group.Add(other);
				}
				// The int overload of Random.Range excludes its upper bound. With 3 members it
				// returns 0, 1 or 2.
				playObjects.Add(group[UnityEngine.Random.Range(0, group.Count)]);
				groups.Add(ho.GroupID);
			}
		}
	}

	public void PreloadData()
	{
		// The texture whose pixels GetClickedPart reads to test whether a click landed on a drawn
		// pixel of a part.
		textureObjects = (Texture2D)Admin.GetAssetBundle("Resources/scenes/" + name + "-objects.unity3d").assetBundle.mainAsset;
	}

	/// <summary>
	/// Any found animation still running is completed at once. Its part is marked found and the
	/// scene it opens is unlocked, so that leaving mid-animation loses no find.
	/// </summary>
	public override void UnloadGraphics()
	{
		foreach (HiddenObjectPartParticle hopp in foundParticles)
		{
			hopp.hiddenObjectPart.foundObject = true;
			hopp.hiddenObjectPart.foundParticleEffectInUse = false;
			if (hopp.hiddenObjectPart.IfFoundOpenScene != string.Empty && !Admin.IsArcadeMode)
				Admin.GetStoryHiddenObjectScene(hopp.hiddenObjectPart.IfFoundOpenScene).Open = true;
		}
		foundParticles.Clear();

		// goScene and goHud are created together, so one test covers both.
		if (goScene != null)
		{
			GameObject.Destroy(goScene);
			GameObject.Destroy(goHud);
		}
		textureObjects = null;
		placingHop = null;
		isHintMode = false;
	}

	#endregion

	#region Game objects

	/// <summary>
	/// The build order is background, sky, scene particles, lit torches, cave crosshair, then each
	/// played part with its mask, and finally the HUD.
	/// </summary>
	public override void CreateSceneGameObjects()
	{
		PreloadData();

		goScene = new GameObject();
		goScene.name = "HoScene " + name;
		goScene.layer = Globals.UNITY_LAYER_ZOOM;

		CreateSprite("Background", goScene, 0, 0, (int)Globals.HOSCREEN_WIDTH, (int)Globals.HOSCREEN_HEIGHT, ScenePosition(Globals.HOSCREEN_WIDTH / 2f, Globals.HOSCREEN_HEIGHT / 2f, Globals.LAYER_BACKGROUND));
		if (hoSceneObject.Sky != string.Empty)
			goSky = CreateObject(GetPrefab(hoSceneObject.Sky), goScene, ScenePosition(Globals.HOSCREEN_WIDTH / 2f, Globals.HOSCREEN_HEIGHT / 2f, Globals.LAYER_SKY), Globals.UNITY_LAYER_ZOOM);

		foreach (HoSceneParticle particle in hoSceneObject.Particles)
		{
			particle.Particle = CreateObject(GetPrefab(particle.Name), goScene, ScenePosition(particle.X, particle.Y, Globals.LAYER_SCENEPARTICLES), Globals.UNITY_LAYER_ZOOM);
		}
		foreach (DarkTorch torch in torches)
		{
			if (torch.IsLit)
				torch.Particle = CreateObject(Admin.AnimParticleTorch, goScene, torch.particlePos, Globals.UNITY_LAYER_ZOOM);
		}
		// This crosshair follows the mouse until every torch is lit.
		if (hoSceneObject.SceneType == HoSceneObject.SCENE_TYPE.darktreasurecave && !typeDarkTreasureCaveIsLit)
			goCrosshair = CreateObject(Admin.PrefabGameDarkTreasureCrosshair, goScene, ScenePosition(Globals.HOSCREEN_WIDTH / 2f, Globals.HOSCREEN_HEIGHT / 2f, Globals.LAYER_TOPMESSAGE), Globals.UNITY_LAYER_ZOOM);

		foreach (HiddenObject ho in playObjects)
		{
			foreach (HiddenObjectPart hop in ho.Parts)
			{
				// The mask sits 0.005 in front of its part, half a layer step, so it stays between
				// this part and the next layer.
				if (hop.HasPartialMask)
					CreateSprite("Mask " + hop.Name, goScene, hop.MaskSX, hop.MaskSY, hop.MaskWidth, hop.MaskHeight, ScenePosition(hop.X + hop.MaskOffsetX + hop.MaskWidth / 2f, hop.Y + hop.MaskOffsetY + hop.MaskHeight / 2f, hop.positionZ - 0.005f));

				// found objects are gone, but a split picture keeps its differences and a place scene its placed objects
				if (!hop.foundObject || hoSceneObject.SceneType == HoSceneObject.SCENE_TYPE.split || hoSceneObject.SceneType == HoSceneObject.SCENE_TYPE.place)
				{
					hop.goHop = CreateSprite(ho.Name + " " + hop.Name, goScene, hop.FullSX, hop.FullSY, hop.FullWidth, hop.FullHeight, new Vector3(hop.positionX, hop.positionY, hop.positionZ));
					// In place scenes an unplaced part is drawn fully transparent as the drop
					// target. FoundPart fades it in.
					if (hoSceneObject.SceneType == HoSceneObject.SCENE_TYPE.place && !hop.foundObject)
						((Sprite)hop.goHop.GetComponent("Sprite")).SetColor(new Color(1f, 1f, 1f, 0f));
					if (hoSceneObject.SceneType == HoSceneObject.SCENE_TYPE.split && hop.foundObject)
						CreateSplitCrosshairs(hop);
				}
			}
		}

		// The HUD has no parent, so it is not destroyed with goScene and must be destroyed
		// separately.
		goHud = CreateObject(Admin.PrefabGameHudGame, null, new Vector3(0f, 0f, Globals.LAYER_HUD), Globals.UNITY_LAYER_ZOOMMAIN);
		goHintArrow = goHud.transform.FindChild("HintArrow").gameObject;
		goHintMask = goHud.transform.FindChild("HintMask").gameObject;
		// The top message is looked up under "TOP " plus the scene type's name, and it is shown
		// only while the scene is unfinished.
		if (!completedScene)
		{
			goTopMessage = CreateObject(Admin.PrefabTopMessage, goHud, new Vector3(SCENE_X, 290f, Globals.LAYER_TOPMESSAGE), Globals.UNITY_LAYER_ZOOMMAIN);
			SetText(goTopMessage, Admin.GameObjectTextCore.GetText("TOP " + hoSceneObject.SceneType.ToString()));
		}

		hasCreatedGameObjects = true;
	}

	/// <summary>
	/// Deactivates the objects without destroying them, so ShowScene can bring them back as they
	/// were.
	/// </summary>
	public override void Hide()
	{
		if (goScene != null)
		{
			goScene.SetActiveRecursively(false);
			goHud.SetActiveRecursively(false);
		}
	}

	public void HideScene()
	{
		isHintMode = false;
		placingHop = null;
		Hide();
	}

	public void ShowScene(StoryHiddenObjectScene storyScene)
	{
		StoryScene = storyScene;
		// back on the screen after the title or the arcade: the level load destroyed the objects
		if (goScene == null)
			CreateSceneGameObjects();
		goScene.SetActiveRecursively(true);
		goHud.SetActiveRecursively(true);

		// Music comes from the current story screen rather than from this scene.
		Admin.SoundCore.PlayMusicList(Admin.CurrentStoryScreen.Music, false, SoundCore.MUSICLIST_WAIT);

		UpdateNavigationButtons();
		Admin.SetHintValues();
		ReloadHintButton();
	}

	/// <summary>
	/// The globe appears only when the screen has a map. Each arrow appears only when a neighbour
	/// is named and that neighbour scene is open.
	/// </summary>
	public void UpdateNavigationButtons()
	{
		Admin.navButtonGlobe.active = Admin.CurrentStoryScreen.Map != string.Empty;
		Admin.navButtonUp.active = IsSceneOpen(StoryScene.NavigationUp);
		Admin.navButtonDown.active = IsSceneOpen(StoryScene.NavigationDown);
		Admin.navButtonLeft.active = IsSceneOpen(StoryScene.NavigationLeft);
		Admin.navButtonRight.active = IsSceneOpen(StoryScene.NavigationRight);
	}

	private bool IsSceneOpen(string sceneName)
	{
		return sceneName != string.Empty && Admin.GetStoryHiddenObjectScene(sceneName).Open;
	}

	/// <summary>
	/// Old HUD texts and icons are destroyed, and every part is made unfindable first. Then the HUD
	/// list is rebuilt: a riddle scene shows only its current riddle object; other scenes show the
	/// first four played objects with parts left, in playObjects order, then sorted.
	/// </summary>
	public void CreateCurrentObjects()
	{
		foreach (HiddenObject ho in currentObjects)
		{
			if (ho.goText != null)
				GameObject.Destroy(ho.goText);
			foreach (HiddenObjectPart hop in ho.Parts)
			{
				if (hop.goHopIcon != null)
					GameObject.Destroy(hop.goHopIcon);
				hop.iconModeFindable = false;
			}
		}

		currentObjects.Clear();
		if (hoSceneObject.SceneType == HoSceneObject.SCENE_TYPE.riddle)
		{
			if (riddleHo != null && riddleHo.GetNotFoundObjectCount() != 0)
				currentObjects.Add(riddleHo);
		}
		else
		{
			foreach (HiddenObject ho in playObjects)
			{
				if (ho.GetNotFoundObjectCount() != 0 && currentObjects.Count < HUD_OBJECTS)
					currentObjects.Add(ho);
			}
		}
		currentObjects.Sort(new CompareCurrentHiddenObjects(false));

		int slot = 0;
		foreach (HiddenObject ho in currentObjects)
		{
			// Places the hint-mode button in GUI coordinates (origin top left, y down), treating
			// HUD world units as pixels centred on the screen. Example for slot 1 on a 1024 x 768
			// screen: textX = 512 + 315 - 70 = 757, and textY = 384 - 192 - 24 = 168.
			ho.textX = Screen.width / 2f + HUD_X - HUD_TEXT_WIDTH / 2f;
			ho.textY = Screen.height / 2f - HudPosition(slot).y - HUD_STEP / 2f;

			// Shadow and place scenes show one icon per remaining part, and each icon takes its
			// own slot. Other scenes take one text slot per object, and riddle scenes show no HUD
			// entry.
			if (hoSceneObject.SceneType == HoSceneObject.SCENE_TYPE.shadow || hoSceneObject.SceneType == HoSceneObject.SCENE_TYPE.place)
			{
				foreach (HiddenObjectPart hop in ho.Parts)
				{
					// Parts already found, or still animating, get no icon.
					if (!hop.foundObject && !hop.foundParticleEffectInUse)
					{
						hop.iconModePosition = HudPosition(slot++);
						hop.goHopIcon = CreateSprite("Icon " + ho.Name + " " + hop.Name, goHud, hop.FullSX, hop.FullSY, hop.FullWidth, hop.FullHeight, hop.iconModePosition);
						hop.iconModeFindable = true;
						if (hoSceneObject.SceneType == HoSceneObject.SCENE_TYPE.shadow)
							((Sprite)hop.goHopIcon.GetComponent("Sprite")).SetColor(new Color(0f, 0f, 0f, 1f));
					}
				}
			}
			else if (hoSceneObject.SceneType != HoSceneObject.SCENE_TYPE.riddle)
			{
				ho.goText = CreateObject(Admin.FontHudObjects, goHud, HudPosition(slot++), Globals.UNITY_LAYER_ZOOMMAIN);
				SetText(ho.goText, GetHudText(ho));
			}
		}
	}

	/// <summary>
	/// A "#" in the description becomes the count of parts left, so "Find # keys" with 3 left reads
	/// "Find 3 keys". The one-left text replaces it when set.
	/// </summary>
	private string GetHudText(HiddenObject ho)
	{
		int left = ho.GetNotFoundObjectCount();
		if (left == 1 && ho.OneItemLeftText != string.Empty)
			return ho.OneItemLeftText;
		return ho.Description.Replace("#", left.ToString());
	}

	/// <summary>
	/// The riddle object is the first played object that still has a part neither found nor
	/// animating; when none is left, the riddle text is empty.
	/// </summary>
	public void SetNextRiddleLabel()
	{
		riddleHo = null;
		riddleText = string.Empty;
		foreach (HiddenObject ho in playObjects)
		{
			if (riddleHo == null && ho.GetNotFoundObjectAndNotFoundParticleCount() != 0)
				riddleHo = ho;
		}
		if (riddleHo != null)
			riddleText = Admin.GameRiddleTextCore.GetText(riddleHo.Riddle);
	}

	public void UpdateBottomMessage()
	{
		// Created on first use and then reused for each new riddle.
		if (goBottomMessage == null)
			goBottomMessage = CreateObject(Admin.PrefabBottomMessage, goHud, new Vector3(SCENE_X, -290f, Globals.LAYER_TOPMESSAGE), Globals.UNITY_LAYER_ZOOMMAIN);
		SetText(goBottomMessage, riddleText);
	}

	public void FadeoutTopMessage()
	{
		// The timer being set marks the fade as started, so repeated calls do nothing. Logic
		// destroys the message when the timer ends.
		if (goTopMessage != null && topMessageTimer == null)
		{
			Globals.FadeTextAlphaOnAll(goTopMessage, 1f, 0f, Globals.FADE_TOPMESSAGE_LENGTH, 0f, EZAnimation.linear);
			topMessageTimer = new Timer(Globals.FADE_TOPMESSAGE_LENGTH);
			topMessageTimer.Start();
		}
	}

	private void CreateSplitCrosshairs(HiddenObjectPart hop)
	{
		Vector3 position = new Vector3(hop.positionX, hop.positionY, Globals.LAYER_SCENEPARTICLES);
		CreateObject(Admin.PrefabGameSplitCrosshair, goScene, position, Globals.UNITY_LAYER_ZOOM);
		CreateObject(Admin.PrefabGameSplitCrosshair, goScene, position + SplitTwinOffset(hop), Globals.UNITY_LAYER_ZOOM);
	}

	// where a part drawn on one half of a split picture is on the other half
	private Vector3 SplitTwinOffset(HiddenObjectPart hop)
	{
		// Example: for a part on the left half this is +HOSCREEN_WIDTH / 2; for one on the right
		// half it is -HOSCREEN_WIDTH / 2.
		return new Vector3(hop.splitScreen == 0 ? Globals.HOSCREEN_WIDTH / 2f : -Globals.HOSCREEN_WIDTH / 2f, 0f, 0f);
	}

	private GameObject GetPrefab(string prefabName)
	{
		switch (prefabName)
		{
			case "sky1":
				return Admin.Sky1;
			case "sky2":
				return Admin.Sky2;
			case "sky3":
				return Admin.Sky3;
			case "sky4":
				return Admin.Sky4;
			case "torch":
				return Admin.AnimParticleTorch;
			case "candle":
				return Admin.AnimParticleCandle;
			case "fireplace":
				return Admin.AnimParticleFireplace;
			case "flare":
				return Admin.AnimParticleFlare;
			// Any name not matched here gets the water fountain prefab.
			default:
				return Admin.AnimParticleWaterFountain;
		}
	}

	private GameObject CreateObject(GameObject prefab, GameObject parent, Vector3 position, int layer)
	{
		GameObject go = (GameObject)GameObject.Instantiate(prefab);
		// Drops Unity's "(Clone)" suffix so the copy keeps the prefab's name, then puts the whole
		// hierarchy on one layer.
		go.name = go.name.Replace("(Clone)", string.Empty);
		if (parent != null)
			go.transform.parent = parent.transform;
		go.transform.position = position;
		Globals.SetGameObjectAndChildrenLayer(go.transform, layer);
		return go;
	}

	// a sprite of the scene's textures: sx, sy is its top left on the texture
	private GameObject CreateSprite(string spriteName, GameObject parent, int sx, int sy, int width, int height, Vector3 position)
	{
		GameObject go = new GameObject();
		go.name = spriteName;
		go.transform.parent = parent.transform;
		go.transform.position = position;
		go.layer = parent.layer;
		Sprite sprite = (Sprite)go.AddComponent(typeof(Sprite));
		sprite.width = width;
		sprite.height = height;
		// The Sprite takes the bottom-left corner, which lies height pixels below the top left.
		// Example: sx 10, sy 20, height 30 gives (10, 50).
		sprite.lowerLeftPixel = new Vector2(sx, sy + height);
		return go;
	}

	private void SetText(GameObject go, string text)
	{
		((SpriteText)go.GetComponent("SpriteText")).Text = text;
	}

	// x, y in the picture (origin top left) -> world of the zoom camera
	private Vector3 ScenePosition(float x, float y, float z)
	{
		// Picture x 0 maps to SCENE_X - W/2, and x W maps to SCENE_X + W/2; picture y 0 maps to
		// world H/2. Here W and H are HOSCREEN_WIDTH and HOSCREEN_HEIGHT. LogicClick applies the
		// inverse.
		return new Vector3(SCENE_X - Globals.HOSCREEN_WIDTH / 2f + x, Globals.HOSCREEN_HEIGHT / 2f - y, z);
	}

	private Vector3 HudPosition(int slot)
	{
		// Example: slot 3 is at y 240 - 3 * 48 = 96.
		return new Vector3(HUD_X, HUD_TOP - slot * HUD_STEP, Globals.LAYER_HUDTEXT);
	}

	#endregion

	#region Buttons and hints

	public override void DisableGuiButtons()
	{
		SetGuiButtons(false);
	}

	public override void EnableGuiButtons()
	{
		SetGuiButtons(true);
		ReloadHintButton();
	}

	private void SetGuiButtons(bool enable)
	{
		// only while the scene's screen is up (a dialog on the map disables too)
		if (goHud == null)
			return;

		// GameObject.Find returns only active objects, and a missing button is skipped by
		// SetButton.
		SetButton(GameObject.Find("ButtonHint"), enable);
		SetButton(GameObject.Find("ButtonMenu"), enable);
		SetButton(Admin.navButtonGlobe, enable);
		SetButton(Admin.navButtonUp, enable);
		SetButton(Admin.navButtonDown, enable);
		SetButton(Admin.navButtonLeft, enable);
		SetButton(Admin.navButtonRight, enable);
	}

	private void SetButton(GameObject goButton, bool enable)
	{
		if (goButton != null)
			((UIButton)goButton.GetComponent("UIButton")).controlIsEnabled = enable;
	}

	public void ReloadHintButton()
	{
		// The hint is offered only while no hint cooldown runs, the scene is unfinished and, in a
		// dark cave, after every torch is lit.
		SetButton(GameObject.Find("ButtonHint"), Admin.HintResetTimer == null && !completedScene && (hoSceneObject.SceneType != HoSceneObject.SCENE_TYPE.darktreasurecave || typeDarkTreasureCaveIsLit));
	}

	/// <summary>
	/// Counts only the HUD's objects, not every played object, and leaves out parts still
	/// animating.
	/// </summary>
	public int GetHowManyObjectsLeftAndNotInFoundParticle()
	{
		int count = 0;
		foreach (HiddenObject ho in currentObjects)
		{
			count += ho.GetNotFoundObjectAndNotFoundParticleCount();
		}
		return count;
	}

	/// <summary>
	/// Counts over every played object. Logic starts the victory when this reaches zero.
	/// </summary>
	private int GetNotFoundCount()
	{
		int count = 0;
		foreach (HiddenObject ho in playObjects)
		{
			count += ho.GetNotFoundObjectCount();
		}
		return count;
	}

	public void CreateHintParticle(HiddenObject ho, HiddenObjectPart hop)
	{
		// With no part given, the hint goes to the object's first part that is neither found nor
		// animating.
		foreach (HiddenObjectPart part in ho.Parts)
		{
			if (hop == null && !part.foundObject && !part.foundParticleEffectInUse)
				hop = part;
		}

		// Only one hint sparkle exists at a time. FoundPart removes it when its part is found.
		if (goHintParticle != null)
			GameObject.Destroy(goHintParticle);
		goHintParticle = CreateObject(Admin.AnimParticleHint, goScene, new Vector3(hop.positionX, hop.positionY, Globals.LAYER_PARTICLES), Globals.UNITY_LAYER_ZOOM);
		hintHop = hop;
		// Giving the hint ends hint mode, so DrawGUI stops showing the object buttons.
		isHintMode = false;

		Admin.SoundCore.PlaySound(Admin.SoundCore.SoundHint);
		// The cooldown lives on Admin and is ticked by Logic; while it is set, the hint button
		// stays disabled.
		Admin.HintResetTimer = new Timer(HINT_LENGTH);
		Admin.HintResetTimer.Start();
	}

	// in hint mode the object list is a row of buttons: the one chosen gets the hint
	public override void DrawGUI()
	{
		// No buttons are drawn while the menu or a dialog is up.
		if (!isHintMode || Admin.IsShowingMenu || Admin.CurrentGameDialog != null)
			return;

		foreach (HiddenObject ho in currentObjects)
		{
			if (ho.GetNotFoundObjectAndNotFoundParticleCount() != 0 && GUI.Button(new Rect(ho.textX, ho.textY, HUD_TEXT_WIDTH, HUD_STEP), GetHudText(ho)))
			{
				// The mask and arrow each turn once over the whole cooldown, as a visible clock.
				iTween.RotateAdd(goHintMask, iTween.Hash("amount", new Vector3(0f, 0f, -360f), "time", HINT_LENGTH, "easetype", iTween.EaseType.linear));
				iTween.RotateAdd(goHintArrow, iTween.Hash("amount", new Vector3(0f, 0f, -360f), "time", HINT_LENGTH, "easetype", iTween.EaseType.linear));
				CreateHintParticle(ho, null);
				ReloadHintButton();
				// Only one hint per click; the loop stops at the button that was pressed.
				break;
			}
		}
	}

	#endregion

	#region Logic

	public override void Logic()
	{
		// Nothing runs until the scene's objects are built.
		if (goScene == null)
			return;

		Vector3 mouse = Input.mousePosition;

		if (goSky != null)
		{
			// The sky moves SkySpeed world units per second and wraps by one picture width once it
			// passes either edge. Example: moving left past SCENE_X - W/2, it jumps forward by W.
			float x = goSky.transform.position.x + hoSceneObject.SkySpeed * Time.deltaTime * (hoSceneObject.SkyDirection == HoSceneObject.SKY_DIRECTION.left ? -1f : 1f);
			if (x < SCENE_X - Globals.HOSCREEN_WIDTH / 2f)
				x += Globals.HOSCREEN_WIDTH;
			if (x > SCENE_X + Globals.HOSCREEN_WIDTH / 2f)
				x -= Globals.HOSCREEN_WIDTH;
			goSky.transform.position = new Vector3(x, goSky.transform.position.y, goSky.transform.position.z);
		}
		if (goCrosshair != null)
			goCrosshair.transform.position = Globals.GetScreenToWorldPointZoomCamera(mouse.x, mouse.y, Globals.LAYER_TOPMESSAGE, 0f, 0f, false);
		if (placingHop != null)
			placingHop.goHopIcon.transform.position = Globals.GetScreenToWorldPointZoomMainCamera(mouse.x, mouse.y, Globals.LAYER_HUDTEXT, 0f, 0f, false);

		// Iterates over a copy, because LogicFoundParticle removes finished entries from
		// foundParticles.
		foreach (HiddenObjectPartParticle hopp in foundParticles.ToArray())
		{
			LogicFoundParticle(hopp);
		}

		if (Admin.HintResetTimer != null)
		{
			Admin.HintResetTimer.Update();
			if (Admin.HintResetTimer.Finished)
			{
				Admin.HintResetTimer = null;
				Admin.HintStored = false;
				ReloadHintButton();
			}
		}

		if (invalidClickTimer != null)
		{
			invalidClickTimer.Update();
			if (invalidClickTimer.Finished)
			{
				invalidClickTimer = null;
				// Ends the click lockout and removes its message.
				GameObject.Destroy(Admin.TheTooManyClicks);
			}
		}

		if (topMessageTimer != null)
		{
			topMessageTimer.Update();
			if (topMessageTimer.Finished)
			{
				topMessageTimer = null;
				GameObject.Destroy(goTopMessage);
			}
		}

		if (victoryParticleTimer != null)
		{
			victoryParticleTimer.Update();
			if (victoryParticleTimer.Finished)
			{
				victoryParticleTimer = null;
				GameObject.Destroy(goVictoryParticle);
				((UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager")).Dismiss(UIPanelManager.MENU_DIRECTION.Forwards);
				if (!Admin.IsArcadeMode)
					EndScene();
			}
		}

		// complete once the last found animation and any dialog it opened are over
		if (!completedScene && GetNotFoundCount() == 0 && Admin.CurrentGameDialog == null)
			StartVictory();

		// Clicks are ignored during a fade, during a lockout and after completion.
		if (Input.GetMouseButtonDown(0) && !Admin.IgnoreMouseClick && Admin.FadeTimer == null && invalidClickTimer == null && !completedScene)
			LogicClick(mouse);
	}

	/// <summary>
	/// The cases are tried in order: dropping a carried part, picking up a HUD icon (place scenes
	/// only), then clicks in the picture for torches and parts.
	/// </summary>
	private void LogicClick(Vector3 mouse)
	{
		HoSceneObject.SCENE_TYPE type = hoSceneObject.SceneType;

		if (placingHop != null)
		{
			// The drop counts when the mouse is within the target sprite's rectangle, widened by
			// HO_PLACE_CHECKSIZE.
			if (Globals.GetSpriteRect((Sprite)placingHop.goHop.GetComponent("Sprite"), placingHop.goHop.transform.position, Globals.HO_PLACE_CHECKSIZE).Contains(mouse))
			{
				GameObject.Destroy(placingHop.goHopIcon);
				Admin.SoundCore.PlaySound(Admin.SoundCore.SoundPieceLand);
				FoundPart(placingHop);
			}
			else
			{
				// A missed drop sends the icon back to its slot and counts as a wrong click.
				placingHop.goHopIcon.transform.position = placingHop.iconModePosition;
				InvalidClick(Admin.SoundCore.SoundThump);
			}
			// Either way the part is no longer carried.
			placingHop = null;
			return;
		}

		if (type == HoSceneObject.SCENE_TYPE.place)
		{
			foreach (HiddenObjectPart hop in allParts)
			{
				// allParts is walked top layer first; each icon's screen rectangle comes from its
				// slot position through the HUD camera.
				if (hop.iconModeFindable && hop.goHopIcon != null && Globals.GetSpriteRectZoomCamera((Sprite)hop.goHopIcon.GetComponent("Sprite"), ZoomMainCamera.theCamera.WorldToScreenPoint(hop.iconModePosition), 0).Contains(mouse))
				{
					placingHop = hop;
					Admin.SoundCore.PlaySound(Admin.SoundCore.SoundPiecePickUp);
					return;
				}
			}
		}

		// clicks outside the picture are the HUD's
		Vector3 world = Globals.GetScreenToWorldPointZoomCamera(mouse.x, mouse.y, 0f, 0f, 0f, false);
		// The inverse of ScenePosition, giving the click in picture pixels, origin top left.
		Vector3 scenePosition = new Vector3(world.x - SCENE_X + Globals.HOSCREEN_WIDTH / 2f, Globals.HOSCREEN_HEIGHT / 2f - world.y, 0f);
		// Place scenes stop here, since their parts are found only by dropping them.
		if (scenePosition.x < 0f || scenePosition.y < 0f || scenePosition.x > Globals.HOSCREEN_WIDTH || scenePosition.y > Globals.HOSCREEN_HEIGHT || type == HoSceneObject.SCENE_TYPE.place)
			return;

		// Until the cave is lit, a click can only light an unlit torch; any other click is wrong.
		if (type == HoSceneObject.SCENE_TYPE.darktreasurecave && !typeDarkTreasureCaveIsLit)
		{
			foreach (DarkTorch torch in torches)
			{
				if (!torch.IsLit && torch.bounds.Contains(scenePosition))
				{
					LightTorch(torch);
					return;
				}
			}
			InvalidClick(Admin.SoundCore.SoundThump);
			return;
		}

		HiddenObjectPart clickedHop = GetClickedPart(mouse);
		if (clickedHop == null)
		{
			InvalidClick(Admin.SoundCore.SoundThump);
		}
		else if (type == HoSceneObject.SCENE_TYPE.shadow ? !clickedHop.iconModeFindable : !currentObjects.Contains(clickedHop.parentObject))
		{
			InvalidClick(type == HoSceneObject.SCENE_TYPE.riddle ? Admin.SoundCore.SoundRiddleWrong : Admin.SoundCore.SoundThump);
		}
		else
		{
			FoundPart(clickedHop);
			// FoundPart has already marked the part as animating, so SetNextRiddleLabel moves past
			// the object once it has no other part left.
			if (type == HoSceneObject.SCENE_TYPE.riddle)
			{
				Admin.SoundCore.PlaySound(Admin.SoundCore.SoundRiddleCorrect);
				SetNextRiddleLabel();
				CreateCurrentObjects();
				UpdateBottomMessage();
			}
		}
	}

	// the top part under the mouse: its sprite rectangle, then the pixels of the objects texture
	private HiddenObjectPart GetClickedPart(Vector3 mouse)
	{
		// A square of side 2 * HO_CHECKSIZE screen pixels around the mouse.
		Rect checkPosition = new Rect(mouse.x - Globals.HO_CHECKSIZE, mouse.y - Globals.HO_CHECKSIZE, Globals.HO_CHECKSIZE * 2, Globals.HO_CHECKSIZE * 2);

		// allParts is sorted top layer first, so the first match is the part drawn on top.
		foreach (HiddenObjectPart hop in allParts)
		{
			if (hop.goHop != null && !hop.foundObject && !hop.foundParticleEffectInUse)
			{
				if (IsPartAt(hop, hop.goHop.transform.position, checkPosition))
					return hop;
				// In a split picture a difference can be clicked on either half.
				if (hoSceneObject.SceneType == HoSceneObject.SCENE_TYPE.split && IsPartAt(hop, hop.goHop.transform.position + SplitTwinOffset(hop), checkPosition))
					return hop;
			}
		}
		return null;
	}

	private bool IsPartAt(HiddenObjectPart hop, Vector3 position, Rect checkPosition)
	{
		Sprite sprite = (Sprite)hop.goHop.GetComponent("Sprite");
		Rect rect = Globals.GetSpriteRect(sprite, position, 0);
		Rect intersection = Globals.IntersectRects(rect, checkPosition);

		// Both tests must pass: the square must overlap the sprite's rectangle, and the pixel
		// check against the objects texture must succeed over that overlap.
		return intersection.width > 0f && intersection.height > 0f && Globals.CheckPositionTexturePixel(intersection, sprite, rect, textureObjects);
	}

	private void InvalidClick(AudioSource sound)
	{
		Admin.SoundCore.PlaySound(sound);

		// A sliding window of wrong-click times. The time just added never falls outside the
		// window, so the loop stops with at least that entry left.
		invalidClicks.Add(Time.time);
		while (Time.time - (float)invalidClicks[0] > Globals.INVALID_CLICK_LENGTH)
		{
			invalidClicks.RemoveAt(0);
		}

		// Reaching INVALID_CLICK_COUNT wrong clicks within INVALID_CLICK_LENGTH seconds starts a
		// lockout: Logic ignores clicks until the timer ends, and the window restarts empty.
		if (invalidClicks.Count >= Globals.INVALID_CLICK_COUNT)
		{
			invalidClicks.Clear();
			invalidClickTimer = new Timer(Globals.INVALID_CLICK_DENIED_LENGTH);
			invalidClickTimer.Start();
			Vector3 mouse = Input.mousePosition;
			Admin.TheTooManyClicks = CreateObject(Admin.PrefabGameTooManyClicks, goHud, Globals.GetScreenToWorldPointZoomMainCamera(mouse.x, mouse.y, Globals.LAYER_DIALOGS, 0f, 0f, false), Globals.UNITY_LAYER_ZOOMMAIN);
			Admin.SoundCore.PlaySound(Admin.SoundCore.SoundNoMoreClicks);
			Globals.MouseCursorLockAnimation();
		}
	}

	private void LightTorch(DarkTorch torch)
	{
		torch.IsLit = true;
		torch.Particle = CreateObject(Admin.AnimParticleTorch, goScene, torch.particlePos, Globals.UNITY_LAYER_ZOOM);
		CreateObject(Admin.AnimParticleFoundTorch, torch.Particle, torch.particlePos, Globals.UNITY_LAYER_ZOOM);
		Admin.SoundCore.PlaySound(Admin.SoundCore.SoundTorchFound);

		// The method returns while any torch is still unlit; only the last torch lit runs the
		// rest.
		foreach (DarkTorch other in torches)
		{
			if (!other.IsLit)
				return;
		}

		// Lighting the last torch lights the cave, removes the crosshair and re-evaluates the hint
		// button.
		typeDarkTreasureCaveIsLit = true;
		GameObject.Destroy(goCrosshair);
		Admin.SoundCore.PlaySound(Admin.SoundCore.SoundTorchStart);
		ReloadHintButton();
	}

	// found: the part grows over a sparkle, then flies to its name or icon in the HUD (split: stays, place: fades in)
	private void FoundPart(HiddenObjectPart hop)
	{
		// Being marked as animating keeps the part out of hit tests, hints and the counts of parts
		// left. Save still writes it as found.
		hop.foundParticleEffectInUse = true;
		if (hop == hintHop && goHintParticle != null)
			GameObject.Destroy(goHintParticle);

		HiddenObjectPartParticle hopp = new HiddenObjectPartParticle();
		hopp.hiddenObjectPart = hop;
		hopp.particle = CreateObject(Admin.ParticleFoundObject, goScene, new Vector3(hop.positionX, hop.positionY, Globals.LAYER_PARTICLES), Globals.UNITY_LAYER_ZOOM);
		// Place scenes fade the transparent target in. Other scenes lift the part to the layer
		// over the sparkle and grow it from 1 to 1.25.
		if (hoSceneObject.SceneType == HoSceneObject.SCENE_TYPE.place)
		{
			hopp.fadeSprite = FadeSprite.Do((Sprite)hop.goHop.GetComponent("Sprite"), EZAnimation.ANIM_MODE.FromTo, new Color(1f, 1f, 1f, 0f), new Color(1f, 1f, 1f, 1f), EZAnimation.linear, FOUND_LENGTH, 0f, null, null);
		}
		else
		{
			hop.goHop.transform.position = new Vector3(hop.positionX, hop.positionY, Globals.LAYER_OBJECTOVERPARTICLE);
			hopp.animateScale = AnimateScale.Do(hop.goHop, EZAnimation.ANIM_MODE.FromTo, new Vector3(1f, 1f, 1f), new Vector3(1.25f, 1.25f, 1f), EZAnimation.linear, FOUND_LENGTH, 0f, null, null);
		}
		if (hoSceneObject.SceneType == HoSceneObject.SCENE_TYPE.split)
			CreateSplitCrosshairs(hop);

		foundParticles.Add(hopp);
		Admin.SoundCore.PlaySound(Admin.SoundCore.SoundFoundObject);
	}

	/// <summary>
	/// Called every frame, this does nothing while any of the part's animations runs. Split: phase
	/// 0 shrinks the part back, then it finishes. Place: it finishes after the fade. Others: phase
	/// 0 flies, spins and fades the part toward the HUD, then it finishes.
	/// </summary>
	private void LogicFoundParticle(HiddenObjectPartParticle hopp)
	{
		HiddenObjectPart hop = hopp.hiddenObjectPart;

		if ((hopp.animateScale != null && hopp.animateScale.running) || (hopp.animatePosition != null && hopp.animatePosition.running) || (hopp.fadeSprite != null && hopp.fadeSprite.running))
			return;

		if (hopp.animationPhase == 0 && hoSceneObject.SceneType == HoSceneObject.SCENE_TYPE.split)
		{
			hopp.animateScale = AnimateScale.Do(hop.goHop, EZAnimation.ANIM_MODE.FromTo, new Vector3(1.25f, 1.25f, 1f), new Vector3(1f, 1f, 1f), EZAnimation.linear, FOUND_LENGTH, 0f, null, null);
			hopp.animationPhase = 1;
			return;
		}

		if (hopp.animationPhase == 0 && hoSceneObject.SceneType != HoSceneObject.SCENE_TYPE.place)
		{
			// The part flies to its icon or its object's text. With neither, as in riddle scenes,
			// it stays in place while it spins and fades.
			Vector3 target = hop.goHop.transform.position;
			GameObject goTarget = hop.goHopIcon != null ? hop.goHopIcon : hop.parentObject.goText;
			if (goTarget != null)
				target = ZoomControl.theCamera.ScreenToWorldPoint(ZoomMainCamera.theCamera.WorldToScreenPoint(goTarget.transform.position));

			hopp.animatePosition = AnimatePosition.Do(hop.goHop, EZAnimation.ANIM_MODE.FromTo, hop.goHop.transform.position, new Vector3(target.x, target.y, Globals.LAYER_OBJECTOVERPARTICLE), EZAnimation.linear, FOUND_LENGTH, 0f, null, null);
			hopp.animateRotation = AnimateRotation.Do(hop.goHop, EZAnimation.ANIM_MODE.By, new Vector3(0f, 0f, 360f), EZAnimation.linear, FOUND_LENGTH, 0f, null, null);
			hopp.fadeSprite = FadeSprite.Do((Sprite)hop.goHop.GetComponent("Sprite"), EZAnimation.ANIM_MODE.FromTo, new Color(1f, 1f, 1f, 1f), new Color(1f, 1f, 1f, 0f), EZAnimation.linear, FOUND_LENGTH, 0f, null, null);
			hopp.animationPhase = 1;
			return;
		}

		// Finishing removes the entry from foundParticles, so Logic's loop sees it no more.
		foundParticles.Remove(hopp);
		GameObject.Destroy(hopp.particle);
		hop.foundObject = true;
		hop.foundParticleEffectInUse = false;
		// Split and place scenes keep the part in the picture at its rest position and depth; the
		// other scene types remove it.
		if (hoSceneObject.SceneType == HoSceneObject.SCENE_TYPE.split || hoSceneObject.SceneType == HoSceneObject.SCENE_TYPE.place)
			hop.goHop.transform.position = new Vector3(hop.positionX, hop.positionY, hop.positionZ);
		else
			GameObject.Destroy(hop.goHop);

		// Story mode only: the part's dialog opens, and the scene it unlocks is opened with the
		// arrows refreshed.
		if (hop.ShowDialog != string.Empty && !Admin.IsArcadeMode)
			Admin.ShowDialog(hop.ShowDialog, true, true, string.Empty, 0f);
		if (hop.IfFoundOpenScene != string.Empty && !Admin.IsArcadeMode)
		{
			Admin.GetStoryHiddenObjectScene(hop.IfFoundOpenScene).Open = true;
			UpdateNavigationButtons();
		}
		// Rebuilds the HUD so counts, icons and the object list reflect this find.
		CreateCurrentObjects();
	}

	private void StartVictory()
	{
		// Set at once so clicks stop. Save still writes the scene as unfinished until the victory
		// timer has ended.
		completedScene = true;
		isHintMode = false;
		victoryParticleTimer = new Timer(VICTORY_LENGTH);
		victoryParticleTimer.Start();

		goVictoryParticle = CreateObject(Admin.ParticleMinigameFinished, goScene, ScenePosition(Globals.HOSCREEN_WIDTH / 2f, Globals.HOSCREEN_HEIGHT / 2f, Globals.LAYER_PARTICLES), Globals.UNITY_LAYER_ZOOM);
		((UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager")).BringIn("PanelVictory");
		Admin.SoundCore.PlaySound(Admin.SoundCore.SoundScreenDone);
		if (goHintParticle != null)
			GameObject.Destroy(goHintParticle);
		FadeoutTopMessage();
		ReloadHintButton();
	}

	// after the victory: scenes this one opens, its end dialog or minigame, else the screen's end
	private void EndScene()
	{
		// CheckHoOpenRules runs first, before any end dialog, minigame or finish check.
		Admin.CheckHoOpenRules();

		if (StoryScene.EndDialog != string.Empty)
			Admin.ShowDialog(StoryScene.EndDialog, true, true, StoryScene.EndMinigame, 0f);
		else if (StoryScene.EndMinigame != string.Empty)
			Admin.ShowMinigame(StoryScene.EndMinigame);
		else if (Admin.CurrentGameDialog == null)
			Admin.CheckAllFinishedScenes(this);
	}

	// a finished scene is entered silently, its arrows glowing; one left between its last find and the end of its
	// victory (saved unfinished) is not: Logic plays its victory and its end, which open the next scenes
	public void SilentCheckCompletedScene()
	{
		// Only a completed scene makes the navigation arrows glow.
		if (completedScene)
			Admin.GlowNavigationArrows();
	}

	#endregion

	#region Save and Load

	// One line each: name, completedScene (victory over), hasShownStartDialog, hasShownStartChat, hasShownStartMinigame,
	// typeDarkTreasureCaveIsLit, the torches lit ("1"/"0" each), the number of played objects, then for each
	// played object its name and its parts found ("1"/"0" each). A scene not read yet writes back what it loaded.
	public override void Save(StringWriter sw)
	{
		// A scene whose file has not been read yet has no parts, so it keeps what Load stored and
		// writes that back unchanged.
		if (loadedScene)
		{
			savedObjects.Clear();
			foreach (HiddenObject ho in playObjects)
			{
				string found = string.Empty;
				foreach (HiddenObjectPart hop in ho.Parts)
				{
					// A part still animating is written as found, matching UnloadGraphics, which
					// completes it.
					found += hop.foundObject || hop.foundParticleEffectInUse ? "1" : "0";
				}
				savedObjects.Add(ho.Name);
				savedObjects.Add(found);
			}

			savedTorches = string.Empty;
			foreach (DarkTorch torch in torches)
			{
				savedTorches += torch.IsLit ? "1" : "0";
			}
		}

		sw.WriteLine(name);
		// True only once the victory timer has ended; a save made during the victory reloads the
		// scene unfinished.
		sw.WriteLine((completedScene && victoryParticleTimer == null).ToString());
		sw.WriteLine(hasShownStartDialog.ToString());
		sw.WriteLine(hasShownStartChat.ToString());
		sw.WriteLine(hasShownStartMinigame.ToString());
		sw.WriteLine(typeDarkTreasureCaveIsLit.ToString());
		sw.WriteLine(savedTorches);
		// The number of name and flags pairs, half the list's length.
		sw.WriteLine((savedObjects.Count / 2).ToString());
		foreach (string line in savedObjects)
		{
			sw.WriteLine(line);
		}
	}

	// Called before the scene file is read (remember) and again after (apply to the parts).
	public override void Load(StringReader sr)
	{
		// Lines are read in the order Save writes them.
		name = sr.ReadLine();
		completedScene = bool.Parse(sr.ReadLine());
		hasShownStartDialog = bool.Parse(sr.ReadLine());
		hasShownStartChat = bool.Parse(sr.ReadLine());
		hasShownStartMinigame = bool.Parse(sr.ReadLine());
		typeDarkTreasureCaveIsLit = bool.Parse(sr.ReadLine());
		savedTorches = sr.ReadLine();

		int count = int.Parse(sr.ReadLine());
		savedObjects.Clear();
		for (int i = 0; i < count * 2; i++)
		{
			savedObjects.Add(sr.ReadLine());
		}

		sceneWasLoaded = true;
		// If the file is already read, the state is applied now; otherwise savedObjects waits
		// until LoadScene calls ApplySavedState.
		if (loadedScene)
			ApplySavedState();
	}

	/// <summary>
	/// Rebuilds playObjects from the saved names in saved order; a name not found in the scene file
	/// is dropped. Each part's flag is taken by index, and no part is left mid-animation.
	/// </summary>
	private void ApplySavedState()
	{
		playObjects.Clear();
		for (int i = 0; i < savedObjects.Count; i += 2)
		{
			foreach (HiddenObject ho in hiddenObjects)
			{
				if (ho.Name == (string)savedObjects[i])
				{
					string found = (string)savedObjects[i + 1];
					for (int j = 0; j < ho.Parts.Count; j++)
					{
						ho.Parts[j].foundObject = found[j] == '1';
						ho.Parts[j].foundParticleEffectInUse = false;
					}
					playObjects.Add(ho);
				}
			}
		}
		// Torches are matched by index, up to whichever is shorter: the torch list or the saved
		// flags.
		for (int i = 0; i < torches.Count && i < savedTorches.Length; i++)
		{
			((DarkTorch)torches[i]).IsLit = savedTorches[i] == '1';
		}

		// saved before the scene was ever played
		if (playObjects.Count == 0)
			ChoosePlayObjects();
	}

	#endregion
}
