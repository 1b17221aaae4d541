/*
 * Loading screen between scenes: Start works out which asset bundles the next screen needs,
 * unloads cached bundles outside that set and requests the rest. Update then polls the bundles
 * each frame and starts the asynchronous level load once all are done. Admin.LoadGotoScreen names
 * the destination and Admin.LoadAssets the bundle list; a null list skips straight to the level
 * load.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ScreenLoad : MonoBehaviour {
  public AsyncOperation loadingLevelAsync;
  public bool loadedAllAssets = false;
  
  // <summary>
  // Use this for awake initialization.
  // </summary>
  private void Awake() {
  	GameObject loadingTextObject = GameObject.Find("TextLoading");
    SpriteText spriteText = (SpriteText)loadingTextObject.GetComponent("SpriteText");
    spriteText.Text = Admin.GameTextCore.GetText("LOADING");
    spriteText.SetColor(new Color(1f, 1f, 1f, 0f));
    Globals.FadeTextAlphaOnAll(loadingTextObject, 0f, 1f, -1f, 0.5f, EZAnimation.linear);
		Screen.showCursor = false;
  }

  private void Start() {
  	if (Admin.LoadGotoScreen == "ScreenGame") {
  		Admin.LoadAssets = new System.Collections.ArrayList();
  		// For ScreenGame the list is rebuilt from the story's scenes. With scenes A and B, and B
  		// current, it holds the A and B bundles plus B-background and B-objects.
  		foreach (StoryHiddenObjectScene scene in Admin.CurrentStoryScreen.SceneList) {
  			Admin.LoadAssets.Add("Resources/scenes/" + scene.Name + ".unity3d");
  			if (scene.Name == Admin.CurrentHoScene) {
					Admin.LoadAssets.Add("Resources/scenes/" + scene.Name + "-background.unity3d");
					Admin.LoadAssets.Add("Resources/scenes/" + scene.Name + "-objects.unity3d");
  			}
  		}
  	}
    if (Admin.LoadAssets != null) {
    	loadedAllAssets = false;
    	ArrayList assetsToUnload = new ArrayList();
    	// Keys containing "story" are kept; other bundles not in the list (compared
    	// case-insensitively) are unloaded. Their keys are removed after the loop so the
    	// collection is not changed while being enumerated.
    	foreach (KeyValuePair<string, WWW> assetBundle in Admin.AssetBundleWwws) {
    		if (!assetBundle.Key.Contains("story") && !LoadAssetsContains(assetBundle.Key)) {
	        assetBundle.Value.assetBundle.Unload(true);
	        assetBundle.Value.Dispose();
	        assetsToUnload.Add(assetBundle.Key);
	      }
      }
      foreach (string key in assetsToUnload) {
	      Admin.AssetBundleWwws.Remove(key);
      }
    	
      // Remove duplicates
      RemoveDuplicates(Admin.LoadAssets);
      
      foreach (string assetFileName in Admin.LoadAssets) {
        Admin.GetAssetBundle(assetFileName);
        Globals.WriteLog("Loading asset: " + assetFileName);
      }
    } else {
    	loadedAllAssets = true;
    }
  }
  
  	
  /// <summary>
  /// Deduplication is case-sensitive, and the resulting order follows the HashSet, which need not
  /// match the input order.
  /// </summary>
  private void RemoveDuplicates(ArrayList theList) {
      HashSet<string> hs = new HashSet<string>();
      foreach (string s in theList) {
      	hs.Add(s);
      }
      theList.Clear();
      foreach (string s in hs) {
      	theList.Add(s);
      }
  }

  private void Update() {
    // Assumes all bundles are loaded, then stops at the first one not yet done. The level load
    // starts once, only after all are done and a destination is set.
    if (!loadedAllAssets) {
	    loadedAllAssets = true;
    	foreach (string assetFileName in Admin.LoadAssets) {
    		if (!Admin.GetAssetBundle(assetFileName).isDone) {
		    	loadedAllAssets = false;
    			break;
    		}
    	}
    	if (loadedAllAssets) {
        Globals.WriteLog("Loaded all: " + Admin.LoadAssets.Count);
    	}
    }

    if (loadedAllAssets && loadingLevelAsync == null && Admin.LoadGotoScreen != string.Empty) {
      loadingLevelAsync = Application.LoadLevelAsync(Admin.LoadGotoScreen);
    }
  }
  
  private bool LoadAssetsContains(string key) {
  	if (Admin.LoadAssets == null) {
  		return false;
  	}
  	
  	foreach (string loadAsset in Admin.LoadAssets) {
  		if (loadAsset.ToLower() == key.ToLower()) {
  			return true;
  		}
  	}
  	return false;
  }
}
