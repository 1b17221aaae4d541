/*
 * Handles input for a hidden-object scene screen. Each frame, it maps Escape to the game menu
 * panel's exit button and the Menu key to opening the in-game menu. The private Button methods
 * cast Admin.CurrentScene to HoScene and check scene state before acting. Hints need an unfinished
 * scene, no running hint timer and, in a dark cave, a lit cave. Menu and navigation need no
 * victory particle timer and no fade in progress, and navigation hands off to Admin to fade to a
 * neighbouring scene or the map.
 */
using UnityEngine;

public class HoSceneUI : MonoBehaviour
{
    public HoSceneUI()
    {

    }

    private void Start()
    {
    }

    private void Update()
    {
        UpdateKeys();
    }

    /// <summary>
    /// Uses key-up events, so each action runs once on release.
    /// </summary>
    public void UpdateKeys()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // Simulate Exit Button Press
            GameObject goPanelGameMenuUI = GameObject.Find("PanelGameMenuUI");
            if (goPanelGameMenuUI != null)
            {
                PanelGameMenuUI panelGameMenuUI = (PanelGameMenuUI)goPanelGameMenuUI.GetComponent(typeof(PanelGameMenuUI));
                if (panelGameMenuUI != null)
                {
                    panelGameMenuUI.ButtonExit();
                }
            }
        }
        if (Input.GetKeyUp(KeyCode.Menu))
        {
            this.ButtonMenu();
        }
    }

    private void ButtonHint()
    {
		HoScene hoScene = (HoScene)Admin.CurrentScene;

		if (!hoScene.completedScene)
		{
            // In a dark treasure cave, hints are ignored until the cave is lit; other scene types
            // pass straight through.
            if (hoScene.hoSceneObject.SceneType != HoSceneObject.SCENE_TYPE.darktreasurecave || hoScene.typeDarkTreasureCaveIsLit)
            {
    			// A non-null HintResetTimer blocks the whole press, including ReloadHintButton.
    			if (Admin.HintResetTimer == null)
    			{
    				// Split scenes show a hint whenever the count of objects left is nonzero.
    				// Other types show one directly only when exactly one is left, and otherwise
    				// toggle hint mode.
    				if (hoScene.hoSceneObject.SceneType == HoSceneObject.SCENE_TYPE.split)
    				{
    					if (hoScene.GetHowManyObjectsLeftAndNotInFoundParticle() != 0)
    					{
                			// Turns the hint mask and arrow by -360 degrees about z over 60
                			// seconds at a linear rate.
                			iTween.RotateAdd(hoScene.goHintMask, iTween.Hash("amount", new Vector3(0f, 0f, -360f), "time", 60f, "easetype", iTween.EaseType.linear));
                			iTween.RotateAdd(hoScene.goHintArrow, iTween.Hash("amount", new Vector3(0f, 0f, -360f), "time", 60f, "easetype", iTween.EaseType.linear));

    						HiddenObject hiddenObject = null;
    						// Retries random entries of currentObjects until one still has a part
    						// that is neither found nor in its found effect, then creates the hint
    						// particle for it.
    						while (hiddenObject == null)
    						{
    							hiddenObject = (HiddenObject)hoScene.currentObjects[UnityEngine.Random.Range(0, hoScene.currentObjects.Count)];
    							if (hiddenObject.GetNotFoundObjectAndNotFoundParticleCount() == 0)
    							{
    								hiddenObject = null;
    							}
    						}
    						hoScene.CreateHintParticle(hiddenObject, null);
    					}
    				}
    				else
    				{
    					// Example: with three objects left, the press toggles isHintMode; with one
    					// left, it hints that object directly.
    					if (hoScene.GetHowManyObjectsLeftAndNotInFoundParticle() == 1)
    					{
                			iTween.RotateAdd(hoScene.goHintMask, iTween.Hash("amount", new Vector3(0f, 0f, -360f), "time", 60f, "easetype", iTween.EaseType.linear));
                			iTween.RotateAdd(hoScene.goHintArrow, iTween.Hash("amount", new Vector3(0f, 0f, -360f), "time", 60f, "easetype", iTween.EaseType.linear));

    						HiddenObject hiddenObject = null;
    						while (hiddenObject == null)
    						{
    							hiddenObject = (HiddenObject)hoScene.currentObjects[UnityEngine.Random.Range(0, hoScene.currentObjects.Count)];
    							if (hiddenObject.GetNotFoundObjectAndNotFoundParticleCount() == 0)
    							{
    								hiddenObject = null;
    							}
    						}
    						hoScene.CreateHintParticle(hiddenObject, null);
    					}
    					else
    					{
    						if (hoScene.isHintMode)
    						{
    							hoScene.isHintMode = false;
    						}
    						else
    						{
    							hoScene.isHintMode = true;
    						}
    					}
    				}
                    hoScene.ReloadHintButton();
                }
            }
		}
    }

    private void ButtonMenu()
    {
		HoScene hoScene = (HoScene)Admin.CurrentScene;

        // Empty branch: while the scene is not completed but nothing is left to find, the press is
        // ignored. Every other case goes on to the checks below.
        if (!hoScene.completedScene && hoScene.GetHowManyObjectsLeftAndNotInFoundParticle() == 0)
        {
        }
        else
        {
            // Blocked while the victory particle timer or a screen fade is running.
            if (hoScene.victoryParticleTimer == null && Admin.FadeTimer == null)
            {
                if (hoScene.placingHop != null)
                {
                    hoScene.placingHop.goHopIcon.active = false;
                }
                if (Admin.CurrentScene != null)
                {
                    Admin.CurrentScene.DisableGuiButtons();
                }
                UIPanelManager uiPanelManager = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
                uiPanelManager.BringIn("PanelGameMenu");
                GameObject goPanel = GameObject.Find("PanelGameMenu");
                // Moves the menu panel and its Credits, Help and Options panels, with all
                // children, to layer 9, the same layer passed to the black fade below.
                Globals.SetGameObjectAndChildrenLayer(goPanel.transform, 9);
                goPanel = GameObject.Find("PanelCredits");
                Globals.SetGameObjectAndChildrenLayer(goPanel.transform, 9);
                goPanel = GameObject.Find("PanelHelp");
                Globals.SetGameObjectAndChildrenLayer(goPanel.transform, 9);
                goPanel = GameObject.Find("PanelOptions");
                Globals.SetGameObjectAndChildrenLayer(goPanel.transform, 9);

    			Globals.StartBlackBehindFade("BlackFadeObject", true, true, 2.1f, 0, 0.6f, 9, 1.0f, 0f);
				Admin.IsShowingMenu = true;
            }
        }
    }

    private void ButtonNavGlobe()
    {
		HoScene hoScene = (HoScene)Admin.CurrentScene;

        if (!hoScene.completedScene && hoScene.GetHowManyObjectsLeftAndNotInFoundParticle() == 0)
        {
        }
        else
        {
            if (hoScene.victoryParticleTimer == null && Admin.FadeTimer == null)
            {
                // Stores hint values and stops every EZAnimator animation before leaving. If hints
                // were stored in a hidden-object scene, the arrow and mask are set back to the
                // saved z rotations.
                Admin.StoreHintValues();
                EZAnimator.instance.EndAll();

                if (Admin.HintStored && Admin.CurrentScene != null && Admin.CurrentScene.sceneType == Scene.SCENE_TYPE.HIDDEN_OBJECT)
                {
                    hoScene.goHintArrow.transform.localEulerAngles = new Vector3(0, 0, Admin.HintArrowRotation);
                    hoScene.goHintMask.transform.localEulerAngles = new Vector3(0, 0, Admin.HintMaskRotation);
                }
				Admin.CurrentMapFile = Admin.CurrentStoryScreen.Map;
				Admin.StartMapFade();
            }
        }
    }

    /// <summary>
    /// The four nav buttons share ButtonMenu's guards and differ only in which StoryScene neighbour
    /// they pass to StartNextHoSceneFade.
    /// </summary>
    private void ButtonNavUp()
    {
		HoScene hoScene = (HoScene)Admin.CurrentScene;

        if (!hoScene.completedScene && hoScene.GetHowManyObjectsLeftAndNotInFoundParticle() == 0)
        {
        }
        else
        {
            if (hoScene.victoryParticleTimer == null && Admin.FadeTimer == null)
            {
				Admin.StartNextHoSceneFade(hoScene.StoryScene.NavigationUp);
            }
        }
    }

    private void ButtonNavDown()
    {
		HoScene hoScene = (HoScene)Admin.CurrentScene;

        if (!hoScene.completedScene && hoScene.GetHowManyObjectsLeftAndNotInFoundParticle() == 0)
        {
        }
        else
        {
            if (hoScene.victoryParticleTimer == null && Admin.FadeTimer == null)
            {
				Admin.StartNextHoSceneFade(hoScene.StoryScene.NavigationDown);
            }
        }
    }

    private void ButtonNavLeft()
    {
		HoScene hoScene = (HoScene)Admin.CurrentScene;

        if (!hoScene.completedScene && hoScene.GetHowManyObjectsLeftAndNotInFoundParticle() == 0)
        {
        }
        else
        {
            if (hoScene.victoryParticleTimer == null && Admin.FadeTimer == null)
            {
				Admin.StartNextHoSceneFade(hoScene.StoryScene.NavigationLeft);
            }
        }
    }

    private void ButtonNavRight()
    {
		HoScene hoScene = (HoScene)Admin.CurrentScene;

        if (!hoScene.completedScene && hoScene.GetHowManyObjectsLeftAndNotInFoundParticle() == 0)
        {
        }
        else
        {
            if (hoScene.victoryParticleTimer == null && Admin.FadeTimer == null)
            {
				Admin.StartNextHoSceneFade(hoScene.StoryScene.NavigationRight);
            }
        }
    }
}
