/*
 * Runs the story-mode game screen: Awake builds the shared UI panels, loads the hidden-object
 * scenes in Admin.OpenScenes and shows only the current one, Start restores a saved dialog or chat
 * and rebuilds the current scene's objects, and Update and OnGUI forward each frame to Admin.
 * Pause and focus events share isGameInFocus and hintWaitingForReload, so hint values are stored
 * and saved once on leaving and restored half a second after returning.
 */
using UnityEngine;
using System;

public class ScreenGame : MonoBehaviour {
  /// <summary>
  /// While true, LostFocus and GotFocus both do nothing, so focus changes during the half-second
  /// before ReloadHint runs are ignored.
  /// </summary>
  public bool hintWaitingForReload = false;
  public bool isGameInFocus = true;
  
  private void OnApplicationQuit() {
    Admin.StoreHintValues();
    Globals.Save(false);
    Globals.OnApplicationQuitCheck();
  }

  // <summary>
  // Use this for awake initialization.
  // </summary>
  private void Awake() {
		// Each panel is parented under UIPanelManager, except the HUD buttons, which stay at the
		// scene root. Each also loses Unity's "(Clone)" suffix and is moved with its children to
		// layer 9. The nav-button lookups below run after this, so they can find objects these
		// prefabs add.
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

    Admin.navButtonGlobe = GameObject.Find("ButtonNavGlobe");
    Admin.navButtonUp = GameObject.Find("ButtonNavUp");
    Admin.navButtonDown = GameObject.Find("ButtonNavDown");
    Admin.navButtonLeft = GameObject.Find("ButtonNavLeft");
    Admin.navButtonRight = GameObject.Find("ButtonNavRight");
    
    Admin.SoundCore.StopEverything();
    
    if (Admin.CurrentStoryIndex == -1) {
      Admin.NextStoryScreen(true);
    }
    

    bool reloadPlayer = false;
		// Hidden-object scenes that are not yet loaded are loaded from "scenes/" plus their name.
		// Only the current scene has its data preloaded, possibly twice if doPreLoad is also set.
		foreach (Scene scene in Admin.OpenScenes) {
			if (scene.sceneType == Scene.SCENE_TYPE.HIDDEN_OBJECT) {
				HoScene hoScene = (HoScene)scene;
	      if (!hoScene.loadedScene) {
	        hoScene.LoadScene("scenes/" + hoScene.name, hoScene.sceneWasLoaded);
	        if (Admin.CurrentHoScene == hoScene.name) {
	          hoScene.PreloadData();
	        }
	        if (hoScene.sceneWasLoaded) {
	          reloadPlayer = true;
	        }
				}
				if (hoScene.doPreLoad && Admin.CurrentHoScene == hoScene.name) {
	        hoScene.PreloadData();
	      }
				hoScene.doPreLoad = false;
			}
		}
		// Player data is reloaded once, after the loop, if any scene had been loaded before.
		if (reloadPlayer) {
			UserProfileManager.CurrentPlayer.Load(true, true);
		}

		// Only the current scene gets game objects; every scene is hidden, and ShowCurrentScene
		// then reveals the current one.
		foreach (Scene scene in Admin.OpenScenes) {
	    if (!scene.hasCreatedGameObjects && Admin.CurrentHoScene == scene.name) {
	      scene.CreateSceneGameObjects();
	    }
	    scene.Hide();
		}

    Admin.StartJustFadeIn();
    Admin.ShowCurrentScene();

    Globals.SetLocalizationTextGame();
  }
  
  private void Start() {
    Globals.SetUiManagerToTouchpad();
    Admin.Start();
    Globals.CreateMouseCursor(8);

    // A pending dialog is shown once: its string is cleared, and its layer is switched to 8 half a
    // second later by Invoke.
    if (Admin.LoadCurrentGameDialog != string.Empty) {
      Admin.ShowDialog(Admin.LoadCurrentGameDialog, true, true, string.Empty, 0f);
      Invoke("UpdateMessageBoxLayers", 0.5f);
      Admin.LoadCurrentGameDialog = string.Empty;
    }
    if (Admin.LoadCurrentGameChat != string.Empty) {
      Admin.ShowChat(Admin.LoadCurrentGameChat, true);
      Invoke("UpdateChatLayers", 0.5f);
      Admin.LoadCurrentGameChat = string.Empty;
    }

    // Riddle scenes clear riddleHo and create objects before and after SetNextRiddleLabel; every
    // hidden-object scene then creates objects once more.
    if (Admin.CurrentScene != null && Admin.CurrentScene.sceneType == Scene.SCENE_TYPE.HIDDEN_OBJECT) {
			HoScene hoScene = (HoScene)Admin.CurrentScene;
			hoScene.SilentCheckCompletedScene();
      if (hoScene.hoSceneObject.SceneType == HoSceneObject.SCENE_TYPE.riddle) {
        hoScene.riddleHo = null;
        hoScene.CreateCurrentObjects();
        hoScene.SetNextRiddleLabel();
        hoScene.CreateCurrentObjects();
        hoScene.UpdateBottomMessage();
      }
      hoScene.CreateCurrentObjects();
    }

	  Globals.SetAllButtonsClickSound();
	  
	  if (Admin.CurrentStoryIndex == 11 || Admin.CurrentStoryIndex == 22 || Admin.CurrentStoryIndex == 38) {
	  	NorvitiaNetwork.Instance.AskRate();
	  }
	}
  
  private void UpdateMessageBoxLayers() {
    Globals.SetGameObjectAndChildrenLayer(Admin.CurrentGameDialog.PanelMessageBox.transform, 8);
  }
  
  private void UpdateChatLayers() {
    Globals.SetGameObjectAndChildrenLayer(Admin.CurrentGameChat.PanelChat.transform, 8);
  }

  private void Update() {
    Admin.Update();
  }

  private void OnGUI() {
    Admin.OnGUI();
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
  /// Only the first pause or focus loss stores hint values and saves.
  /// </summary>
  private void LostFocus() {
  	if (isGameInFocus && !hintWaitingForReload) {
	  	isGameInFocus = false;
	  	Admin.StoreHintValues();
  		Globals.Save(false);
  	}
  }
  private void GotFocus() {
  	if (!isGameInFocus && !hintWaitingForReload) {
	  	isGameInFocus = true;
	  	Invoke("ReloadHint", 0.5f);
	  	hintWaitingForReload = true;
  	}
  }
  /// <summary>
  /// Ends the hint arrow and mask animations before Admin.SetHintValues restores the stored values.
  /// The pending flag is cleared even when the current scene is not a hidden-object scene.
  /// </summary>
  private void ReloadHint() {
		HoScene hoScene = Admin.CurrentScene as HoScene;
		if (hoScene != null) {
			EZAnimator.instance.End(hoScene.goHintArrow);
			EZAnimator.instance.End(hoScene.goHintMask);
			Admin.SetHintValues();
		}
  	hintWaitingForReload = false;
  }
}
