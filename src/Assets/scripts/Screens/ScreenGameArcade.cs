/*
 * Runs the arcade hidden-object screen: Awake builds the shared UI panels, creates
 * Admin.ArcadeHoScene for the chosen arcade scene and starts a list of music tracks, then Update
 * and OnGUI forward each frame to that scene. ButtonBack starts a one-second fade; when it
 * completes, Update saves, sets the bundles to load and leaves for ScreenArcadeMode. On focus loss
 * the running hint countdown is captured in static fields, and ReloadHint rebuilds the timer and
 * rotations from them half a second after focus returns.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class ScreenGameArcade : MonoBehaviour {
  // Arcade hint
  public static bool HintStored = false;
  /// <summary>
  /// Snapshot taken in LostFocus: the elapsed seconds and phase length of Admin.HintResetTimer, and
  /// the z rotations of the hint arrow and mask.
  /// </summary>
  public static float HintTimeElapsed = 0f;
  public static float HintTimeTotal = 0f;
  public static float HintArrowRotation = 0f;
  public static float HintMaskRotation = 0f;
  /// <summary>
  /// Set while ReloadHint is pending; it blocks both focus handlers until ReloadHint runs.
  /// </summary>
  public bool hintWaitingForReload = false;

  // Sounds  
  public AudioSource SoundFoundObject;
  public AudioSource SoundHint;
  public AudioSource SoundInvalid;
  public AudioSource SoundMinigamePlaced;
  public AudioSource SoundRoundDone;
  public AudioSource SoundTorchStart;
  
  /// <summary>
  /// Non-null only after ButtonBack; Update advances it and leaves the screen when it finishes.
  /// </summary>
  public Timer FadeToExit = null;

  public List<string> MusicList = new List<string>();
  
  public bool isGameInFocus = true;
  
  // <summary>
  // Use this for quit application actions.
  // </summary>
  private void OnApplicationQuit() {
    Config.Save();
    Globals.OnApplicationQuitCheck();
  }
  
  // <summary>
  // Use this for awake initialization.
  // </summary>
  private void Awake() {
		// Builds the same UI panels as the story screen, each renamed without "(Clone)" and moved
		// to layer 9.
		Transform uiPanelManagerTransform = GameObject.Find("UIPanelManager").transform;
		GameObject go = null;

    go = (GameObject)Instantiate(Admin.PrefabPanelCredits);
    go.transform.parent = uiPanelManagerTransform;
    go.name = go.name.Replace("(Clone)", string.Empty);
    Globals.SetGameObjectAndChildrenLayer(go.transform, 9);

    go = (GameObject)Instantiate(Admin.PrefabPanelOptions);
    go.transform.parent = uiPanelManagerTransform;
    go.name = go.name.Replace("(Clone)", string.Empty);
    Globals.SetGameObjectAndChildrenLayer(go.transform, 9);

    go = (GameObject)Instantiate(Admin.PrefabPanelHelp);
    go.transform.parent = uiPanelManagerTransform;
    go.name = go.name.Replace("(Clone)", string.Empty);
    Globals.SetGameObjectAndChildrenLayer(go.transform, 9);

    go = (GameObject)Instantiate(Admin.PrefabPanelGameMenu);
    go.transform.parent = uiPanelManagerTransform;
    go.name = go.name.Replace("(Clone)", string.Empty);
    Globals.SetGameObjectAndChildrenLayer(go.transform, 9);

    go = (GameObject)Instantiate(Admin.PrefabGameHudButtons);
    go.transform.parent = null;
    go.name = go.name.Replace("(Clone)", string.Empty);
    Globals.SetGameObjectAndChildrenLayer(go.transform, 9);

    go = (GameObject)Instantiate(Admin.PrefabPanelVictory);
    go.transform.parent = uiPanelManagerTransform;
    go.name = go.name.Replace("(Clone)", string.Empty);
    Globals.SetGameObjectAndChildrenLayer(go.transform, 9);

    Admin.SoundCore.StopEverything();
    
    Admin.navButtonGlobe = GameObject.Find("ButtonNavGlobe");
    Admin.navButtonUp = GameObject.Find("ButtonNavUp");
    Admin.navButtonDown = GameObject.Find("ButtonNavDown");
    Admin.navButtonLeft = GameObject.Find("ButtonNavLeft");
    Admin.navButtonRight = GameObject.Find("ButtonNavRight");

    // Must exist before the first Update or OnGUI, which call it without a null check.
    Admin.ArcadeHoScene = new ArcadeHoScene();
    Admin.ArcadeHoScene.Init(Admin.CurrentArcadeScene);
    
    Admin.StartJustFadeIn();
    
    // Cleared first so the list holds only these track names when it is handed to PlayMusicList.
    MusicList.Clear();
    MusicList.Add("adventure_forest");
    MusicList.Add("adventure_outside_cave");
    MusicList.Add("adventure_outside_tower");
    MusicList.Add("adventure_secret_room");
    MusicList.Add("creepy_inside_house");
    MusicList.Add("creepy_inside_ship");
    MusicList.Add("creepy_kitchen");
    MusicList.Add("creepy_library");
    MusicList.Add("creepy_witch_house");
    MusicList.Add("mystery_cave");
    MusicList.Add("mystery_mask");
    MusicList.Add("mystery_museum");
    MusicList.Add("mystery_mystical_room");
    MusicList.Add("mystery_temple");
    MusicList.Add("peaceful_beach");
    MusicList.Add("peaceful_captains_cabin");
    MusicList.Add("peaceful_docks");
    MusicList.Add("peaceful_living_room");
    MusicList.Add("peaceful_river");
    MusicList.Add("peaceful_ship_deck");
    MusicList.Add("pleasant_fountain");
    MusicList.Add("pleasant_gate");
    MusicList.Add("pleasant_market");
    MusicList.Add("pleasant_pirate_bar");
    MusicList.Add("really_scary_boathouse");
    MusicList.Add("really_scary_ghostship");
    MusicList.Add("really_scary_hidden_loft");
    MusicList.Add("really_scary_hidden_room");
    MusicList.Add("really_scary_prison");
    Admin.SoundCore.PlayMusicList(MusicList, false, 10f);
    
    Globals.SetLocalizationTextGame();
  }
  
  private void Start() {
    Globals.SetUiManagerToTouchpad();
    Globals.CreateMouseCursor(8);
    Admin.FadeTimer = null;
    Globals.SetAllButtonsClickSound();

    if (Admin.CurrentScene != null) {
			HoScene hoScene = (HoScene)Admin.CurrentScene;
      if (hoScene.hoSceneObject.SceneType == HoSceneObject.SCENE_TYPE.riddle) {
        hoScene.riddleHo = null;
        hoScene.CreateCurrentObjects();
        hoScene.SetNextRiddleLabel();
        hoScene.CreateCurrentObjects();
        hoScene.UpdateBottomMessage();
      }
    }
  }

  private void OnGUI() {
  	Admin.ArcadeHoScene.OnGUI();
  }

  private void Update() {
  	Admin.ArcadeHoScene.Update();

    if (FadeToExit != null) {
      FadeToExit.Update();
      // On finishing, all EZAnimator animations end, Admin.FinishedArcadeScreen runs and the game
      // is saved. Admin.LoadAssets is then replaced with three bundle paths, the list ScreenLoad
      // reads to decide which bundles to keep, load and unload.
      if (FadeToExit.Finished) {
        FadeToExit = null;
        EZAnimator.instance.EndAll();
        Admin.FinishedArcadeScreen();
        Globals.Save(false);
        Admin.LoadAssets = new System.Collections.ArrayList();
  			Admin.LoadAssets.Add("Textures/BookMaterial.unity3d");
  			Admin.LoadAssets.Add("Textures/ArcadeScreens1Material.unity3d");
  			Admin.LoadAssets.Add("Textures/Minigame1Background.unity3d");
        Globals.LoadGotoScreen("ScreenArcadeMode");
      }
    }
  }

  /// <summary>
  /// Each call replaces FadeToExit, so a second click restarts the one-second wait. Music,
  /// environment and sweetener sounds are stopped with a 0.75 argument as the black fade starts.
  /// </summary>
  public void ButtonBack() {
    FadeToExit = new Timer(1.0f);
    FadeToExit.Start();
    Globals.StartBlackBehindFade("BlackFadeObjectExtra", true, false, -8.5f, 0f, 1.0f, 8, 1f, 0f);
    Admin.SoundCore.StopMusic(true, 0.75f);
    Admin.SoundCore.StopEnvironment(true, 0.75f);
    Admin.SoundCore.StopSweetener(true, 0.75f);
  }
  
  private void OnApplicationPause(bool pause) {
    if (pause) {
     LostFocus();
    } else {
    	GotFocus();
    }
  }
  private void OnApplicationFocus(bool focus){
    if (focus) {
    	GotFocus();
    } else {
    	LostFocus();
    }
  }
  
  /// <summary>
  /// Only the first focus loss acts. A running hint timer with both hint objects present is copied
  /// into the static fields. With no timer the snapshot is cleared, and with a timer but a missing
  /// hint object the earlier snapshot is left unchanged.
  /// </summary>
  private void LostFocus() {
  	if (isGameInFocus && !hintWaitingForReload) {
	  	isGameInFocus = false;
			if (Admin.HintResetTimer != null) {
				HoScene hoScene = Admin.ArcadeHoScene.currentScene;
	  		if (hoScene.goHintArrow != null && hoScene.goHintMask != null) {
					HintStored = true;
	  			HintTimeElapsed = Admin.HintResetTimer.ElapsedTime;
	  			HintTimeTotal = Admin.HintResetTimer.GetCurrentPhaseLength();
	  			HintArrowRotation = hoScene.goHintArrow.transform.localEulerAngles.z;
	  			HintMaskRotation = hoScene.goHintMask.transform.localEulerAngles.z;
	  		}
			} else {
				HintStored = false;
  			HintTimeElapsed = 0;
  			HintTimeTotal = 0;
				HintArrowRotation = 0f;
				HintMaskRotation = 0f;
			}
  	}
  }
  /// <summary>
  /// Schedules ReloadHint half a second out and blocks further focus handling until it runs.
  /// </summary>
  private void GotFocus() {
  	if (!isGameInFocus && !hintWaitingForReload) {
	  	isGameInFocus = true;
	  	Invoke("ReloadHint", 0.5f);
	  	hintWaitingForReload = true;
  	}
  }
  /// <summary>
  /// Ends the arcade hint animations first. If a snapshot exists, it rebuilds the timer with the
  /// stored phase length and moves its elapsed time forward to the stored value.
  /// </summary>
  private void ReloadHint() {
		HoScene hoScene = Admin.ArcadeHoScene.currentScene;
		EZAnimator.instance.End(hoScene.goHintArrow);
		EZAnimator.instance.End(hoScene.goHintMask);
		if (HintStored) {
			Admin.HintResetTimer = new Timer(HintTimeTotal);
			Admin.HintResetTimer.Start();
			Admin.HintResetTimer.ElapsedTime = HintTimeElapsed;
			hoScene.goHintArrow.transform.localEulerAngles = new Vector3(0f, 0f, HintArrowRotation);
			hoScene.goHintMask.transform.localEulerAngles = new Vector3(0f, 0f, HintMaskRotation);
			// Rotates through the remaining share of a full turn over the remaining time. For
			// example, with 60 s total and 15 s elapsed, the amount is -360 + 360 × 0.25 = -270
			// degrees over 45 s, linear.
			iTween.RotateAdd(hoScene.goHintMask, iTween.Hash("amount", new Vector3(0f, 0f, -360f + 360f*(HintTimeElapsed / HintTimeTotal)), "time", HintTimeTotal - HintTimeElapsed, "easetype", iTween.EaseType.linear));
			iTween.RotateAdd(hoScene.goHintArrow, iTween.Hash("amount", new Vector3(0f, 0f, -360f + 360f*(HintTimeElapsed / HintTimeTotal)), "time", HintTimeTotal - HintTimeElapsed, "easetype", iTween.EaseType.linear));
			// Disable button click
			UIButton hintButton = (UIButton)GameObject.Find("ButtonHint").GetComponent("UIButton");
			hintButton.controlIsEnabled = false;
		}
  	// Cleared even when no snapshot was restored, so focus handling resumes.
  	hintWaitingForReload = false;
  }
}
