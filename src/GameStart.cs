/*
 * Hands shaders, materials, prefabs, particles, fonts and GUI styles set in the editor to the
 * static Admin class, then starts it. Awake takes one of two paths, chosen by
 * Admin.LoadingFinished. When the flag is false, it only sets the flag and routes to
 * Admin.GameStartScreen. When it is true, it copies every field into the matching Admin static and
 * calls Admin.GameStart last. Start separately removes a fixed set of named scene objects while
 * Admin.GameStartLoaded is false.
 */
using UnityEngine;

// This script has only one purpose, pass information from game scene to Admin static class.
// Since the game ("Game") scene always gets loaded before Admin static class can handle Awake/Start on other objects.

// Attach to GameObject named "GameStart" in Game scene.
public class GameStart : MonoBehaviour {
	
	/// <summary>
	/// Each public field is set in the Unity Inspector and has a same-named Admin static that Awake
	/// fills; a new asset needs both, plus an assignment line.
	/// </summary>
	public Shader TransparentShader;
	public Shader TextShader;
	public Material BlackMaterial;
	public Material HintMaterial;

	/// <summary>
	/// Stored as Admin.PanelMessageBox, the template GameDialog.CreateDialog clones for every
	/// message box.
	/// </summary>
	public GameObject PanelMessageBox;
	public GameObject PanelChat, Sky1, Sky2, Sky3, Sky4, BlackFadeObject;
	
	/// <summary>
	/// PrefabTextBookAntiqua32 is the only font CreateTextObjects maps, as font 0; text blocks with
	/// any other font number are skipped there.
	/// </summary>
	public GameObject PrefabPanelCredits, PrefabPanelOptions, PrefabPanelGameMenu, PrefabPanelHelp, PrefabPanelVictory, PrefabGameHudButtons, PrefabGameHudGame, PrefabGameDarkTreasureCrosshair, PrefabGameSplitCrosshair, PrefabGameTooManyClicks, PrefabTextBookAntiqua22, PrefabTextBookAntiqua32;
	
	/// <summary>
	/// CreateImageObjects picks one of these by the lowercased image filename from a dialog file,
	/// so each needs a matching case there.
	/// </summary>
	public GameObject PrefabImageCharacterMary, PrefabImageCharacterMarySmall, PrefabImageCharacterOldMan, PrefabImageCharacterCaptain, PrefabImageCharacterGhost, PrefabImageCharacterCowboy, PrefabImageCharacterWizard, PrefabImageCharacterFather, PrefabImageCharacterFatherMask, PrefabDialogImageGlobe;
	
	public GameObject PrefabMouseCursor, PrefabTopMessage, PrefabBottomMessage;
	
	public GameObject AnimParticleHint, AnimParticleTorch, AnimParticleCandle, AnimParticleFireplace, AnimParticleFlare, AnimParticleFoundTorch, AnimParticleWaterFountain, ParticleFoundObject, ParticleMinigameFinished, ParticleRoundDone;
	
	public GameObject FontHudObjects, FontHudObjectsBold;
	public GUIStyle GameDialogStyle, GameHudObjectsStyle;
	
	private void Awake ()
	{
		// The flag is set before CheckGameStart so that a later Awake of this script takes the
		// copy path; the return leaves every Admin field below unassigned on this pass.
		if (!Admin.LoadingFinished)
		{
			// Goto screen.
			Admin.LoadingFinished = true;
			Admin.CheckGameStart(Admin.GameStartScreen); // Normal check
			
			return;
		}
		
		// Save prefabs, create objects and start game initiation.
		Admin.TransparentShader = TransparentShader;
		Admin.TextShader = TextShader;
		Admin.BlackMaterial = BlackMaterial;
		Admin.HintMaterial = HintMaterial;
		
		Admin.PanelMessageBox = PanelMessageBox;
		Admin.PanelChat = PanelChat;

		Admin.Sky1 = Sky1;
		Admin.Sky2 = Sky2;
		Admin.Sky3 = Sky3;
		Admin.Sky4 = Sky4;
		Admin.BlackFadeObject = BlackFadeObject;
		
		Admin.PrefabPanelCredits = PrefabPanelCredits;
		Admin.PrefabPanelOptions = PrefabPanelOptions;
		Admin.PrefabPanelGameMenu = PrefabPanelGameMenu;
		Admin.PrefabPanelHelp = PrefabPanelHelp;
		Admin.PrefabPanelVictory = PrefabPanelVictory;
		Admin.PrefabGameHudButtons = PrefabGameHudButtons;
		Admin.PrefabGameHudGame = PrefabGameHudGame;
		Admin.PrefabGameDarkTreasureCrosshair = PrefabGameDarkTreasureCrosshair;
		Admin.PrefabGameSplitCrosshair = PrefabGameSplitCrosshair;
		Admin.PrefabGameTooManyClicks = PrefabGameTooManyClicks;
		Admin.PrefabTextBookAntiqua22 = PrefabTextBookAntiqua22;
		Admin.PrefabTextBookAntiqua32 = PrefabTextBookAntiqua32;
		
		
		Admin.PrefabImageCharacterMary = PrefabImageCharacterMary;
		Admin.PrefabImageCharacterMarySmall = PrefabImageCharacterMarySmall;
		Admin.PrefabImageCharacterOldMan = PrefabImageCharacterOldMan;
		Admin.PrefabImageCharacterCaptain = PrefabImageCharacterCaptain;
		Admin.PrefabImageCharacterCowboy = PrefabImageCharacterCowboy;	
		Admin.PrefabImageCharacterGhost = PrefabImageCharacterGhost;
		Admin.PrefabImageCharacterWizard = PrefabImageCharacterWizard;
		Admin.PrefabImageCharacterFather = PrefabImageCharacterFather;
		Admin.PrefabImageCharacterFatherMask = PrefabImageCharacterFatherMask;
		
		Admin.PrefabDialogImageGlobe = PrefabDialogImageGlobe;

		Admin.PrefabMouseCursor = PrefabMouseCursor;
		Admin.PrefabTopMessage = PrefabTopMessage;
		Admin.PrefabBottomMessage = PrefabBottomMessage;
		
		Admin.AnimParticleHint = AnimParticleHint;
		Admin.AnimParticleTorch = AnimParticleTorch;
		Admin.AnimParticleCandle = AnimParticleCandle;
		Admin.AnimParticleFireplace = AnimParticleFireplace;
		Admin.AnimParticleFlare = AnimParticleFlare;
		Admin.AnimParticleFoundTorch = AnimParticleFoundTorch;
		Admin.AnimParticleWaterFountain = AnimParticleWaterFountain;
		Admin.ParticleFoundObject = ParticleFoundObject;
		Admin.ParticleMinigameFinished = ParticleMinigameFinished;
		Admin.ParticleRoundDone = ParticleRoundDone;
		
		Admin.FontHudObjects = FontHudObjects;
		Admin.FontHudObjectsBold = FontHudObjectsBold;
		Admin.GameDialogStyle = GameDialogStyle;
		Admin.GameHudObjectsStyle = GameHudObjectsStyle;
		
		// Called only after all assignments above, so Admin.GameStart can rely on every asset
		// reference being in place.
		Admin.GameStart();
	}
	
	/// <summary>
	/// Unity calls Start even when Awake returned early, so this cleanup does not depend on the
	/// LoadingFinished branch.
	/// </summary>
	private void Start()
	{
		// Delete all objects in the Game screen, but the ones attached to this class.
		// Because we are loading the Game scene for the very first time and that stays loaded all the time for all screens.
		if (!Admin.GameStartLoaded)
		{
			// Temp is reused for each lookup; each object is found by its exact name among active
			// objects.
			GameObject Temp = null;
			
			Temp = GameObject.Find("SoundCore");
			Destroy(Temp);
			
			Temp = GameObject.Find("Core");
			Destroy(Temp);
			
			Temp = GameObject.Find("EtceteraAndroidEventListener");
			Destroy(Temp);
			
			Temp = GameObject.Find("EtceteraAndroidManager");
			Destroy(Temp);
			
			Temp = GameObject.Find("NorvitiaNetwork");
			Destroy(Temp);
		}
	}
	
	private void Update ()
	{
	
	}
}
