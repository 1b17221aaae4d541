using UnityEngine;
using System.Collections;

public class ScreenTitle : MonoBehaviour
{
    #region Public Members

    public GameObject          GoWelcomeMessage		= null;
    public GameObject          GoButtonBuyNow		= null;
    public GameObject          GoLockedChain		= null;
    public GameObject          GoSurveyBuild        = null;
    public Material            materialVideoFrameMainMenuMaterial            = null;
    public Rect                RectTooltipArcadeMode	= new Rect();
    public SpriteText          TextTooltipArcadeMode	= null;

    #endregion Public Members

    #region Private Members

    private bool               showTooltips                 = false;
    private bool               showZipConfirm               = false;
    private string             theZipName          			= string.Empty;
    public float				  cheatTouchLength		  		= 0;
    public bool               showWarpZone                 = false;
    private string             cheatString                  = string.Empty;
    private string             warpZoneText                 = string.Empty;

    #endregion Private Members
 
    #region Unity Methods
    private void OnApplicationQuit()
    {
        // Save data
        Globals.Save(false);
        
        // Check quit
        Globals.OnApplicationQuitCheck();
    }
    /// <summary>
    /// Unity Awake method
    /// </summary>
    private void Awake()
    {
        // Check current screen (some screens will clear assets at start)
        Admin.CheckGameStart(Application.loadedLevelName);

        // Check if anything needs to be loaded before starting this level
        if (Admin.GameStartLoaded)
        {
                // Add a new UIPanelCredits prefab
                Transform panelManagerTransform = GameObject.Find("UIPanelManager").transform;
                // The panels are created in Awake so they exist before Start sets their text and
                // button click sounds.
                GameObject gameObjectPanelDialog = (GameObject)Instantiate(Admin.PrefabPanelCredits);
                gameObjectPanelDialog.transform.parent = panelManagerTransform;
                // Stripping "(Clone)" keeps the instance name equal to the prefab name, so later
                // lookups by name find it.
                gameObjectPanelDialog.name = gameObjectPanelDialog.name.Replace("(Clone)", string.Empty);
                
                // Add a new UIPanelOptions prefab
                 gameObjectPanelDialog = (GameObject)Instantiate(Admin.PrefabPanelOptions);
                gameObjectPanelDialog.transform.parent = panelManagerTransform;
                gameObjectPanelDialog.name = gameObjectPanelDialog.name.Replace("(Clone)", string.Empty);
                
                // Create the mouse cursor
                Globals.CreateMouseCursor(8);
                
                // Activate fade in of black behind
                Globals.StartBlackBehindFade("BlackFadeObject", false, false, -8.5f, 0.0f, 1.0f, 8, 1.0f, 0.0f);
        }
    }

    /// <summary>
    /// Unity Start method
    /// </summary>
    private void Start()
    {
        // Start repeats the GameStartLoaded guard from Awake, so nothing here runs before the game
        // start assets are loaded.
        if (Admin.GameStartLoaded)
        {
            // Set the UI manager to touchpad sensitive for control of clicking and dragging
            Globals.SetUiManagerToTouchpad();

            // Set the main menu video frame texture from its asset bundle
            this.materialVideoFrameMainMenuMaterial.mainTexture = (Texture2D)Admin.GetAssetBundle("Textures/VideoFrameMainMenuMaterial.unity3d").assetBundle.mainAsset;
            
            // Set Welcome text
            this.SetWelcomeText();

            // Show the Main panel
            this.StartCoroutine(ShowPanelMain());
            
            // Clear any current dialog
            Admin.CurrentGameDialog = null;

            if (Globals.GAME_BUILD == Globals.GAME_BUILD_TYPE.BUILD_PORTAL_SURVEYBUILD_LORVOZA)
            {
                // GoSurveyBuild is only switched on here, never off.
                GoSurveyBuild.active = true;
            }

            switch (Globals.GAME_BUILD)
            {
                case Globals.GAME_BUILD_TYPE.BUILD_PORTAL_SURVEYBUILD_LORVOZA:
                    break;

                default:
                    // Check for unlock arcade mode
                    if (!UserProfileManager.CurrentPlayer.UnlockedArcadeMode && ((Admin.CurrentStoryIndex == Admin.StoryList.Count)))
                    {
                        // Unlock arcade mode
                        UserProfileManager.CurrentPlayer.UnlockedArcadeMode = true;
                        // Saved before the dialog is shown so the unlock persists even if the
                        // session ends there.
                        UserProfileManager.CurrentPlayer.Save(false);

                        // Show dialog of menu screen
                        Admin.ShowDialog("arcade-unlocked", false, false, string.Empty, 0);
                    }
                    break;
            }

            // Update arcade mode
            UpdateArcadeMode();

            // Stop all sound and restart menu music
            Admin.SoundCore.StopEverything();
            Admin.SoundCore.PlayMusic("Sound/Music/mainmenu.unity3d", true, false, true);
            
            // Set text strings from GameTextCore to UI
            SetLocalizationText();
            
            // Check adding button for Buy Now only on PC builds 
            switch (Globals.GAME_BUILD)
            {
                // The Buy Now button shows only on BUILD_NORVITIA when Globals.IsRegistered
                // returns false. Every other build hides it.
                case Globals.GAME_BUILD_TYPE.BUILD_NORVITIA:
                    if (Globals.IsRegistered())
                    {
                        GoButtonBuyNow.active = false;
                    }
                    else
                    {
                        GoButtonBuyNow.active = true;
                    }
                    break;
                    
                default:
                    GoButtonBuyNow.active = false;
                    break;    
            }
            
            
            // Set click sounds for all UI buttons
            Globals.SetAllButtonsClickSound();
            
            // Turn off text tooltip arcade mode - always starts out off
            TextTooltipArcadeMode.gameObject.active = false;
        }
    }
    #endregion Unity Methods




    /// <summary>
    /// Turn the flag to display tooltips
    /// </summary>
    public void ShowTooltips()
    {
        showTooltips = true;    
    }

    /// <summary>
    /// Turn tooltips off now and wait some seconds before allowing tooltips to be shown after a new screen pops in
    /// </summary>
    public void WaitTooltips()
    {
        showTooltips = false;
        // Invoke resolves the method by name, so renaming ShowTooltips silently stops tooltips
        // from ever re-enabling.
        Invoke("ShowTooltips", 1.5f);
    }
    
    /// <summary>
    /// Show the Main panel
    /// </summary>
    /// <returns></returns>
    private IEnumerator ShowPanelMain()
    {
        // Wait so the title music has time to load
        yield return new WaitForSeconds(0.5f);
        
        // Bring in Main Panel
        UIPanelManager manager = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
        // The half-second wait above means the main panel and the tooltip delay both start after
        // it.
        manager.BringIn("PanelMain");

        // Wait till panel pops in before tooltips are checked for
        this.WaitTooltips();

        // Check for new messages and save any needed notifications
        NorvitiaNetwork.Instance.CheckForNewMessage();
    }

    /// <summary>
    /// Sets all text for the gameobjects on this screen
    /// </summary>
    private void SetLocalizationText()
    {
        // Options Panel
        Globals.SetLocalizationTextOptionsPanel();
        
        // Main Panel
        Globals.SetGameObjectText(Admin.GameTextCore.GetText("PLAY"), "PanelMain", "ButtonPlay", "uibutton");
        Globals.SetGameObjectText(Admin.GameTextCore.GetText("ARCADE"), "PanelMain", "ButtonArcadeMode", "uibutton");
        Globals.SetGameObjectText(Admin.GameTextCore.GetText("OPTIONS"), "PanelMain", "ButtonOptions", "uibutton");
        
        // Change Player Panel
        Globals.SetGameObjectText(Admin.GameTextCore.GetText("PLAYERS"), "ChangePlayer", "ButtonChangePlayer", "uibutton");

        // Arcade Mode Tooltip
        Globals.SetGameObjectText(Admin.GameTextCore.GetText("UNLOCKED COMPLETING GAME"), "ButtonArcadeMode", "Tooltip", "spritetext");

        // Message Box Panel
        Globals.SetGameObjectText(Admin.GameTextCore.GetText("OK"), "ButtonsMessageBoxOK", "ButtonOK", "uibutton");
        Globals.SetGameObjectText(Admin.GameTextCore.GetText("YES"), "ButtonsMessageBoxYesNo", "ButtonYes", "uibutton");
        Globals.SetGameObjectText(Admin.GameTextCore.GetText("NO"), "ButtonsMessageBoxYesNo", "ButtonNo", "uibutton");
        
        // Name Panel
        Globals.SetGameObjectText(Admin.GameTextCore.GetText("OK"), "ButtonsName", "ButtonOK", "uibutton");
        Globals.SetGameObjectText(Admin.GameTextCore.GetText("CANCEL"), "ButtonsName", "ButtonCancel", "uibutton");
        
        // Players Panel
        Globals.SetGameObjectText(Admin.GameTextCore.GetText("PLAYERS"), "PanelPlayers", "Caption", "spritetext");
        Globals.SetGameObjectText(Admin.GameTextCore.GetText("OK"), "ButtonsPlayers", "ButtonOK", "uibutton");
        Globals.SetGameObjectText(Admin.GameTextCore.GetText("DELETE"), "ButtonsPlayers", "ButtonDelete", "uibutton");
        Globals.SetGameObjectText(Admin.GameTextCore.GetText("RENAME"), "ButtonsPlayers", "ButtonRename", "uibutton");
        Globals.SetGameObjectText(Admin.GameTextCore.GetText("NEW"),    "ButtonsPlayers", "ButtonNew", "uibutton");
    }
    
    /// <summary>
    /// Unity Update method
    /// </summary>
    private void Update()
    {
        LogicCheats();

        // Allow debug functionality on PC
        Admin.LogicDebug();

        // Logic current game dialog on top
        if (Admin.CurrentGameDialog != null)
        {
            // While a dialog is open only the dialog is updated, so local debug keys and tooltips
            // pause. LogicCheats and Admin.LogicDebug run every frame regardless.
            Admin.CurrentGameDialog.Update();
        }
        else
        {
            LogicDebug();
            LogicTooltips();
        }
    }
    
    /// <summary>
    /// Unity OnGUI method
    /// </summary>
    private void OnGUI()
    {
        DrawHud();
    }

    /// <summary>
    /// Updates logic for the tooltips
    /// </summary>
    private void LogicTooltips()
    {
        UIPanelManager manager = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
        // Tooltips appear only after the WaitTooltips delay and only when no panel is current or
        // the main panel is.
        if (showTooltips && (manager.CurrentPanel == null || manager.CurrentPanel.name == "PanelMain"))
        {
            if (UserProfileManager.CurrentPlayer != null && !UserProfileManager.CurrentPlayer.UnlockedArcadeMode)
            {
                // The mouse is converted to world space at z 0. RectTooltipArcadeMode is therefore
                // in world units, and Contains tests only x and y.
                Vector3 mouseWorldPoint = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
                if (RectTooltipArcadeMode.Contains(mouseWorldPoint))
                {
                    TextTooltipArcadeMode.gameObject.active = true;
                }
                else
                {
                    TextTooltipArcadeMode.gameObject.active = false;
                }
            }
            else
            {
                TextTooltipArcadeMode.gameObject.active = false;
            }
        }
        else
        {
            TextTooltipArcadeMode.gameObject.active = false;
        } 
    }
    
    /// <summary>
    /// Updates logic for debugging
    /// </summary>
    private void LogicDebug()
    {
        if (Input.GetKey(KeyCode.LeftControl) && Input.GetKey(KeyCode.LeftShift))
        {
            if (Input.GetKeyDown(KeyCode.F12) || Input.GetKeyDown(KeyCode.O))
            {
                // Open folder with config file to edit
                try
                {
                    // Fullscreen is left before the config folder opens, and any failure to open
                    // it is ignored.
                    Screen.fullScreen = false;
                    System.Diagnostics.Process.Start(Config.GetConfigFolder());
                }
                catch (System.Exception)
                {
                }
            }
        }
        if (Input.GetKey(KeyCode.LeftControl) && Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.Z))
        {
            // Save affiliate zip for testing on the pc
            theZipName = string.Empty;
            theZipName = Config.ZipConfigFolder();
            // An empty name from ZipConfigFolder means no confirmation is shown.
            if (theZipName != string.Empty)
            {
                showZipConfirm = true;       
            }
        }
    }

    /// <summary>
    /// Unity cheat codes logic
    /// </summary>
    public void LogicCheats()
    {
        string inputString = Input.inputString;
        for (int i = 0; i < inputString.Length; i++)
        {
            cheatString += inputString[i];
        }

        if (Input.touchCount < 2)
        {
            cheatTouchLength = 0;
        }
        else
        {
            // The timer grows only while two or more touches are held and resets as soon as fewer
            // than two remain. The trigger below needs 10 continuous seconds and exactly two
            // touches at that moment.
            cheatTouchLength += Time.deltaTime;
        }
		
		//Turn On the Cheat for Arcade Mode
		
        if ((!showWarpZone && ((Input.GetKey(KeyCode.LeftControl) && Input.GetKey(KeyCode.LeftShift)) && (Input.GetKeyDown(KeyCode.F10) || Input.GetKeyDown(KeyCode.W)))) || ((Input.touchCount == 2) && (cheatTouchLength >= 10)))
        {
			// The keyboard path is ignored while the warp zone is already showing; the two-finger
			// path is not. Resetting the timer here stops a held touch from firing again on the
			// next frame.
			cheatString = string.Empty;
			cheatTouchLength = 0;
            showWarpZone = true;
			// The unlock is saved at once, and UpdateArcadeMode then refreshes the button and
			// chain to match.
			UserProfileManager.CurrentPlayer.UnlockedArcadeMode = true;
			UserProfileManager.CurrentPlayer.Save(false);
			
            this.UpdateArcadeMode();
        }
        if (cheatString.Length >= 20)
        {
            // Once the buffer reaches 20 characters, the oldest 10 are dropped. A 20-character
            // buffer keeps its last 10, and a 23-character one keeps its last 13.
            cheatString = cheatString.Substring(10);
        }
    }
    
    /// <summary>
    /// Draws HUD elements
    /// </summary>
    private void DrawHud()
    {
        // Check zip confirm
        if (showZipConfirm)
        {
            // The black label is drawn one pixel right and down under the white one to give the
            // text a shadow.
            GUI.color = Color.black;
            GUI.Label(new Rect(30, 210, 250, 150), "ZIP saved to your Desktop using name:\n\n" + theZipName);
            GUI.color = Color.white;
            GUI.Label(new Rect(29, 209, 250, 150), "ZIP saved to your Desktop using name:\n\n" + theZipName);
            // OnGUI runs several times per frame and GetKeyDown stays true for that frame.
            // Clearing showZipConfirm is idempotent, so repeated hits are harmless.
            if (GUI.Button(new Rect(30, 330, 50, 30), "OK") || Input.GetKeyDown(KeyCode.Return))
            {
                showZipConfirm = false;
            }
        }

        // Check warp zone
        if (showWarpZone)
        {
            GUI.Label(new Rect(100, 210, 200, 50), "Warp Zone!");
            // The field is named and focused on every GUI pass so typed digits go straight into
            // it.
            GUI.SetNextControlName("WarpZoneText");
            // Input is capped at three characters, so the parsed index is at most 999.
            warpZoneText = GUI.TextField(new Rect(100, 250, 200, 20), warpZoneText, 3);
            GUI.FocusControl("WarpZoneText");
            // showWarpZone is cleared before anything else. OnGUI runs several times per frame and
            // GetKeyDown stays true for the whole frame, so clearing it first keeps this block
            // from running more than once per press.
            if (GUI.Button(new Rect(100, 280, 50, 30), "OK") || Input.GetKeyDown(KeyCode.Return))
            {
                showWarpZone = false;

                // Set class members to default
                Admin.IsArcadeMode = false;
                Admin.CurrentGameChat = null;
                Admin.CurrentGameDialog = null;
                Admin.CurrentHosceneMinigame = string.Empty;
                Admin.CurrentStoryScreen = null;
                Admin.CurrentScene = null;
                Admin.OpenScenes.Clear();
                Admin.LoadCurrentGameDialog = string.Empty;
                Admin.LoadCurrentGameChat = string.Empty;
                Admin.HintStored = false;
                Admin.HintTimeElapsed = 0;
                Admin.HintTimeTotal = 0;
                Admin.HintArrowRotation = 0;
                Admin.HintMaskRotation = 0;

                Admin.OpenStory();
                try
                {
                    // Non-numeric or empty input makes int.Parse throw and falls back to index 0.
                    // Numbers are clamped to 0..StoryList.Count-1. With 12 stories, "-5" gives 0
                    // and "999" gives 11.
                    Admin.CurrentStoryIndex = int.Parse(warpZoneText.Trim());
                    if (Admin.CurrentStoryIndex < 0)
                    {
                        Admin.CurrentStoryIndex = 0;
                    }
                    if (Admin.CurrentStoryIndex >= Admin.StoryList.Count)
                    {
                        Admin.CurrentStoryIndex = Admin.StoryList.Count - 1;
                    }
                }
                catch (System.Exception)
                {
                    Admin.CurrentStoryIndex = 0;
                }
                // -1 lies outside any valid story index.
                Admin.PreviousStoryIndex = -1;
                Admin.UsedHoFiles.Clear();

                // End all running tweens
                EZAnimator.instance.EndAll();

                // Animate in dialog
                Admin.SetStoryScreen(false);

                // Stop all three sound channels
                Admin.SoundCore.StopMusic(false, 0);
                Admin.SoundCore.StopEnvironment(false, 0);
                Admin.SoundCore.StopSweetener(false, 0);

                // CurrentStoryScreen was set to null above. The ScreenType check below reads it
                // after SetStoryScreen, so that call must leave it non-null.
                EZAnimator.instance.EndAll();

                // Check story screen for game
                if (Admin.CurrentStoryScreen.ScreenType == "hiddenobjectscene")
                {
                    // Only a "hiddenobjectscene" story screen loads ScreenGame. Any other type
                    // leaves this scene running.
                    Admin.LoadAssets = null;
                    Globals.LoadGotoScreen("ScreenGame");
                }
            }
        }
    } 
    
    public void SetWelcomeText()
    {
        // "###" in the localized welcome text is replaced with the current player's name.
        Globals.SetGameObjectText(Admin.GameTextCore.GetText("WELCOME MESSAGE").Replace("###", UserProfileManager.CurrentPlayer.PlayerName), string.Empty,"WelcomeMessage", "spritetext");
    }
    
    /// <summary>
    /// Updates arcade mode
    /// </summary>
    public void UpdateArcadeMode()
    {
        // Arcade mode button
        UIButton buttonArcadeMode = (UIButton)GameObject.Find("ButtonArcadeMode").GetComponent("UIButton");
        // The button is enabled exactly when arcade mode is unlocked, and the chain shows exactly
        // when it is not.
        buttonArcadeMode.controlIsEnabled = UserProfileManager.CurrentPlayer.UnlockedArcadeMode;

        
        // Update locked chain
        if (UserProfileManager.CurrentPlayer.UnlockedArcadeMode)
        {
            this.GoLockedChain.active = false;
        }
        else
        {
            this.GoLockedChain.active = true;
        }
    }




    public void ButtonBuyNow()
    {
        // Call globals to buy the game
        Globals.BuyNow();
    }


    public void ButtonMoreGames()
    {
        NorvitiaNetwork.Instance.OpenMoreGames();
    }


    public void ButtonRateReview()
    {
        NorvitiaNetwork.Instance.OpenRateReview();
    }
}
