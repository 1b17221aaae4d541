/*
 * Holds the game's global state in static fields and drives each frame. Update runs the debug
 * keys, the fade timers, the open dialog or chat and then the current scene's logic. Screens come
 * from StoryList, which OpenStoryXml fills from the story asset bundle; NextStoryScreen steps the
 * index and SetStoryScreen unloads the old scenes, autosaves, fills LoadAssets with bundle paths
 * and calls Globals.LoadGotoScreen. The Start*Fade methods arm FadeTimer, and LogicFade switches
 * screens once when its second phase begins and shows start dialogs when it ends. Save and Load
 * must write and read the same lines in the same order.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// Every member is static, so this state is shared by the whole process; Clear resets only the
/// story, scene and hint fields, leaving prefabs, fade timers, DemoTimer, StoryList and the arcade
/// mode flag as they are.
/// </summary>
public class Admin
{
    //////////////////////////////////////////
    //
    // Variables
    //
    //////////////////////////////////////////
    #region Variables

    /// <summary>
    /// Start the game at this screen
    /// </summary>
    public static string GameStartScreen = "ScreenTitle";

    /// <summary>
    /// If the start screen is loaded
    /// </summary>
    public static bool GameStartLoaded = false;

    public static Shader TransparentShader = null;
    public static Shader TextShader = null;

    public static Material BlackMaterial = null;
    public static Material HintMaterial = null;

    public static GameObject PanelMessageBox = null;
    public static GameObject PanelChat = null;

    public static GameObject Sky1 = null;
    public static GameObject Sky2 = null;
    public static GameObject Sky3 = null;
    public static GameObject Sky4 = null;

    public static GameObject BlackFadeObject = null;
    
    /// <summary>
    /// Scene whose Logic and DrawGUI run each frame; SetHoScene, CheckHoOpenRules and SetHintValues
    /// cast it to HoScene without checking, so they need it to hold a hidden-object scene (or null
    /// where they allow it).
    /// </summary>
    public static Scene CurrentScene = null;
    /// <summary>
    /// Non-null while a dialog is open; Update blocks mouse clicks while it is set, and Save writes
    /// its SaveDialogName.
    /// </summary>
    public static GameDialog CurrentGameDialog = null;
    public static GameChat CurrentGameChat = null;
    public static string CurrentHosceneMinigame = string.Empty;
    /// <summary>
    /// Set only by Load, from the saved dialog and chat names; an empty line in the save file means
    /// none was open.
    /// </summary>
    public static string LoadCurrentGameDialog = string.Empty;
    public static string LoadCurrentGameChat = string.Empty;
    /// <summary>
    /// Scenes of the current story screen, added in the order of CurrentStoryScreen.SceneList; Load
    /// with onlyLoadScenes set reuses these entries by index, so the saved order must match this
    /// list.
    /// </summary>
    public static ArrayList OpenScenes = new ArrayList();
    /// <summary>
    /// List of strings that Save writes and Load reads back in the same order.
    /// </summary>
    public static ArrayList UsedHoFiles = new ArrayList();

    /// <summary>
    /// True only while Update runs with a dialog, chat or menu open; Update sets it back to false
    /// at its end.
    /// </summary>
    public static bool IgnoreMouseClick = false;

    // Story variables
    public static ArrayList StoryList = new ArrayList();
    /// <summary>
    /// -1 means no screen is chosen yet; NextStoryScreen adds one before use, so its first call
    /// picks index 0.
    /// </summary>
    public static int CurrentStoryIndex = -1;
    public static int PreviousStoryIndex = -1;
    public static StoryScreen CurrentStoryScreen = null;
    public static StoryScreen PreviousStoryScreen = null;

    /// <summary>
    /// Name of the hidden-object scene now shown; SetHoScene looks it up in OpenScenes by this
    /// name.
    /// </summary>
    public static string CurrentHoScene = string.Empty;
    /// <summary>
    /// Guards the "map-s" dialog so LogicFade shows it only on the first map fade; Clear resets it
    /// and Save keeps it.
    /// </summary>
    public static bool ShownMapStartDialog = false;
    public static bool ShownArcadeStartDialog = false;
    /// <summary>
    /// The three ShowingAllCompleted flags record which all-completed step CheckAllFinishedScenes
    /// started; NextStoryScreen resets all three.
    /// </summary>
    public static bool ShowingAllCompletedDialog = false;
    public static bool ShowingAllCompletedChat = false;
    public static bool ShowingAllCompletedMinigame = false;

    // All the prefabs

    public static GameObject PrefabPanelCredits = null;
    public static GameObject PrefabPanelOptions = null;
    public static GameObject PrefabPanelGameMenu = null;
    public static GameObject PrefabPanelHelp = null;
    public static GameObject PrefabPanelVictory = null;
    public static GameObject PrefabGameHudButtons = null;
    public static GameObject PrefabGameHudGame = null;
    public static GameObject PrefabGameDarkTreasureCrosshair = null;
    public static GameObject PrefabGameSplitCrosshair = null;
    public static GameObject PrefabGameTooManyClicks = null;
    
    public static GameObject PrefabTextBookAntiqua22 = null;
    public static GameObject PrefabTextBookAntiqua32 = null;

    public static GameObject PrefabImageCharacterMary = null;
    public static GameObject PrefabImageCharacterMarySmall = null;
    public static GameObject PrefabImageCharacterOldMan = null;
    public static GameObject PrefabImageCharacterCaptain = null;
    public static GameObject PrefabImageCharacterGhost = null;
    public static GameObject PrefabImageCharacterCowboy = null;
    public static GameObject PrefabImageCharacterWizard = null;
    public static GameObject PrefabImageCharacterFather = null;
    public static GameObject PrefabImageCharacterFatherMask = null;
    public static GameObject PrefabDialogImageGlobe = null;
    
    public static GameObject PrefabMouseCursor = null;
    public static GameObject PrefabTopMessage = null;
    public static GameObject PrefabBottomMessage = null;
    
    public static GameObject AnimParticleHint = null;
    public static GameObject AnimParticleTorch = null;
    public static GameObject AnimParticleCandle = null;
    public static GameObject AnimParticleFireplace = null;
    public static GameObject AnimParticleFlare = null;
    public static GameObject AnimParticleFoundTorch = null;
    public static GameObject AnimParticleWaterFountain = null;

    public static GameObject ParticleFoundObject = null;
    public static GameObject ParticleMinigameFinished = null;
    public static GameObject ParticleRoundDone = null;

	public static GameObject FontHudObjects = null;
    public static GameObject FontHudObjectsBold = null;

    public static GUIStyle GameDialogStyle = null;
    public static GUIStyle GameHudObjectsStyle = null;

    public static GameObject TheMouseCursor = null;
    public static GameObject TheTooManyClicks = null;

    // Fading variables
    public static Globals.FADE_TYPE FadeType = Globals.FADE_TYPE.SCENE;
    /// <summary>
    /// Two-phase timer read by LogicFade: the screen switch happens when CurrentPhase reaches 1 and
    /// the start dialogs run when it finishes; null means no fade is running.
    /// </summary>
    public static Timer FadeTimer = null;
    /// <summary>
    /// Set after the phase-1 switch so it runs once, even though CurrentPhase stays 1 for many
    /// frames; StartJustFadeIn sets it up front to skip the switch.
    /// </summary>
    public static bool HasSetNextScene = false;
    /// <summary>
    /// Hidden-object scene that a HOSCENE fade switches to; empty keeps the current one, and
    /// LogicFade clears it when the fade ends.
    /// </summary>
    public static string NextHoScene = string.Empty;
    /// <summary>
    /// One-phase timer started by ShowMinigame; when it finishes LogicFade loads FadeToScreenName
    /// with no bundles to preload.
    /// </summary>
    public static Timer FadeToScreen = null;
    public static string FadeToScreenName = string.Empty;
    /// <summary>
    /// If not empty when FadeTimer finishes, this dialog is shown in place of the screen's start
    /// dialog and then cleared.
    /// </summary>
    public static string ShowSpecialDialog = string.Empty;

    public static SoundCore SoundCore = null;

    // Load text used for hidden object scenes
    public static TextCore GameTextCore = new TextCore("game");
    public static TextCore GameObjectTextCore = new TextCore("objects");
    public static TextCore GameRiddleTextCore = new TextCore("riddles");

    public static bool IsArcadeMode = false;
    /// <summary>
    /// The arcade fields hold the arcade scenes Save and Load keep, and the scene whose
    /// OldCurrentScene and OldCurrentStoryScreen FinishedArcadeScreen restores.
    /// </summary>
    public static ArrayList ArcadeScenes = new ArrayList();
    public static ArcadeScene CurrentArcadeScene = null;
    public static ArcadeHoScene ArcadeHoScene = null;

    public static bool IsShowingMenu = false;

    public static string CurrentMapFile = string.Empty;

    // Hint Variables
    public static Timer HintResetTimer = null;
    /// <summary>
    /// The stored hint values: whether a countdown was captured, its elapsed and total time, and
    /// the z rotations of the hint arrow and mask at that moment.
    /// </summary>
    public static bool HintStored = false;
    public static float HintTimeElapsed = 0f;
    public static float HintTimeTotal = 0f;
    public static float HintArrowRotation = 0f;
    public static float HintMaskRotation = 0f;

    // Navigational Buttons
    public static GameObject navButtonGlobe = null;
    public static GameObject navButtonUp = null;
    public static GameObject navButtonDown = null;
    public static GameObject navButtonLeft = null;
    public static GameObject navButtonRight = null;

    /// <summary>
    /// Running glow animations of the navigation buttons, one per button; null when that button is
    /// not glowing.
    /// </summary>
    public static FadeSprite fadingNavButtonGlobe = null;
    public static FadeSprite fadingNavButtonUp = null;
    public static FadeSprite fadingNavButtonDown = null;
    public static FadeSprite fadingNavButtonLeft = null;
    public static FadeSprite fadingNavButtonRight = null;

    // Demo Timer and other variables
    public static Timer DemoTimer = null;
    /// <summary>
    /// Screen to go back to from the nag screen: the start screen at launch, or the level that was
    /// open when the demo time ran out.
    /// </summary>
    public static string DemoReturnScreen = string.Empty;
    public static bool DemoDidSave = false;

    // Load variables
    public static string LoadGotoScreen = string.Empty;
    public static bool LoadingFinished = false;    

    public static System.Collections.Generic.Dictionary<string, WWW> AssetBundleWwws = new System.Collections.Generic.Dictionary<string, WWW>();
    /// <summary>
    /// Bundle paths to preload, set right before each Globals.LoadGotoScreen call; null means the
    /// next screen preloads nothing.
    /// </summary>
    public static ArrayList LoadAssets = null;

    public static DeviceOrientation CurrentOrientation = DeviceOrientation.LandscapeLeft;
    #endregion

    //////////////////////////////////////////
    //
    // Game Start
    //
    //////////////////////////////////////////
    #region Game Start
    /// <summary>
    /// First call from the GameObject
    /// </summary>
    public static void GameStart()
    {
        // Header logging sits in a try block so a failure while building the text is only logged
        // and startup carries on.
        try
        {
            Globals.WriteLogForce("######################################################");
            Globals.WriteLogForce("Game: Pirate Mysteries v1.09 (a)");
            Globals.WriteLogForce("Build: Norvitia, " + ((int)Globals.GAME_BUILD).ToString() + ", " + ((int)Globals.GAME_LANGUAGE).ToString());
            Globals.WriteLogForce("OS: " + System.Environment.OSVersion.ToString());
            Globals.WriteLogForce("######################################################");
        }
        catch (Exception ex)
        {
            Globals.WriteLogForce("Admin.GameStart Exception: " + ex.ToString());
        }

        // Set early so CheckGameStart stops sending screens back through the start screen.
        GameStartLoaded = true;
        
        // Only the Windows player keeps running without focus; other platforms pause when the app
        // loses focus.
        if (Application.platform == RuntimePlatform.WindowsPlayer)
        {
            Application.runInBackground = true;
        }
        else
        {
            Application.runInBackground = false;
        }
        
        // StoryList is filled here, before Globals.Load; Admin.Load resolves saved story indexes
        // against StoryList, so the list must already be filled.
        OpenStory();

        Globals.Load();

        // Deletes one stored preference and turns off autorotation of the touch keyboard for all
        // four orientations.
        PlayerPrefs.DeleteKey("OCOrient");
        TouchScreenKeyboard.autorotateToPortrait = false;
        TouchScreenKeyboard.autorotateToPortraitUpsideDown = false;
        TouchScreenKeyboard.autorotateToLandscapeLeft = false;
        TouchScreenKeyboard.autorotateToLandscapeRight = false;

        Globals.SetupCustomCursor();
        Globals.SetupFullscreen();
        
        // The first build type checks registration; every other build goes straight to the start
        // screen.
        switch (Globals.GAME_BUILD)
        {
            case Globals.GAME_BUILD_TYPE.BUILD_NORVITIA:
                // An unregistered copy always goes to the nag screen first, remembering the start
                // screen as the return target; the demo timer starts only while time is left.
                if (!Globals.IsRegistered())
                {
                    if (!Config.HasExpired)
                    {
                        DemoTimer = new Timer(Config.DemoTimeLeft);
                        DemoTimer.Start();
                    }

                    DemoReturnScreen = GameStartScreen;
                    LoadAssets = null;
                    Globals.LoadGotoScreen("ScreenNag");
                }
                else
                {
                    LoadAssets = null;

                    // Only the title screen preloads a bundle (its video frame material); any
                    // other start screen loads with LoadAssets null.
                    switch (GameStartScreen)
                    {
                        case "ScreenTitle":
                            LoadAssets = new ArrayList();
                            LoadAssets.Add("Textures/VideoFrameMainMenuMaterial.unity3d");
                            break;
                    }

                    Globals.LoadGotoScreen(GameStartScreen);
                }

                break;
            default:
                LoadAssets = null;

                switch (GameStartScreen)
                {
                    case "ScreenTitle":
                        LoadAssets = new ArrayList();
                        LoadAssets.Add("Textures/VideoFrameMainMenuMaterial.unity3d");
                        break;
                }

                Globals.LoadGotoScreen(GameStartScreen);
                break;
        }
    }

    #endregion

    /// <summary>
    /// Used when a screen is entered before GameStart has run: it stores the wanted screen and
    /// routes through the "GameStart" screen with the story bundle preloaded, which OpenStory reads
    /// by the same key. After startup it does nothing.
    /// </summary>
    public static void CheckGameStart(string gotoScreen)
    {
        if (!GameStartLoaded)
        {
            GameStartScreen = gotoScreen;
            LoadAssets = new ArrayList();
            LoadAssets.Add("Resources/scenes/story.unity3d");
            Globals.LoadGotoScreen("GameStart");
            return;
        }
    }

    /// <summary>
    /// Clear the variables
    /// </summary>
    public static void Clear()
    {
        // OpenScenes and UsedHoFiles get new lists while ArcadeScenes is cleared in place, so code
        // still holding the old scene list keeps its old contents.
        CurrentScene = null;
        CurrentGameDialog = null;
        CurrentGameChat = null;
        CurrentHosceneMinigame = string.Empty;
        OpenScenes = new ArrayList();
        UsedHoFiles = new ArrayList();
        CurrentStoryIndex = -1;
        PreviousStoryIndex = -1;
        CurrentStoryScreen = null;
        PreviousStoryScreen = null;
        CurrentHoScene = string.Empty;
        ShownMapStartDialog = false;
        ShownArcadeStartDialog = false;
        ArcadeScenes.Clear();
        ShowingAllCompletedDialog = false;
        ShowingAllCompletedChat = false;
        ShowingAllCompletedMinigame = false;

        HintStored = false;
        HintTimeElapsed = 0f;
        HintTimeTotal = 0f;
        HintArrowRotation = 0f;
        HintMaskRotation = 0f;
    }

    #region (Unity) Start, Awake, and Update
    /// <summary>
    /// (Unity)
    /// </summary>
    public static void Awake()
    {
        
    }
    
    /// <summary>
    /// (Unity)
    /// </summary>
    public static void Start()
    {

    }

    /// <summary>
    /// (Unity)
    /// </summary>
    public static void Update()
    {
        // Mouse clicks are blocked for this frame while a dialog, chat or menu is open; scene
        // logic below reads the flag.
        if (CurrentGameDialog != null || CurrentGameChat != null || IsShowingMenu)
            IgnoreMouseClick = true;
        else
            IgnoreMouseClick = false;

        // Order matters: the fade step may switch screens or replace CurrentScene, and scene logic
        // then runs on the result in the same frame.
        LogicDebug();
        LogicFade();
        LogicDialogs();

        if (CurrentScene != null)
            CurrentScene.Logic();

        // Cleared at the end so the flag only holds while this method runs.
        IgnoreMouseClick = false;
    }
    #endregion

    #region (Unity) OnGUI
    /// <summary>
    /// (Unity)
    /// </summary>
    public static void OnGUI()
    {
        if (CurrentScene != null)
            CurrentScene.DrawGUI();
    }
    #endregion

    //////////////////////////////////////////
    //
    // Registration Screen
    //
    //////////////////////////////////////////
    #region Registration Screen
    public static void LogicRegistration()
    {
        // The demo clock only runs off the nag screen, so time spent there is not counted.
        if (DemoTimer != null && Application.loadedLevelName != "ScreenNag")
        {
            DemoTimer.Update();
            if (DemoTimer.Finished)
            {
                // On expiry: mark the demo used, zero the time left, save, remember the level to
                // return to, stop music, keep the hint countdown, end animations and go to the nag
                // screen.
                DemoTimer = null;
                Config.HasExpired = true;
                Config.DemoTimeLeft = 0f;
                Globals.Save(false);
                DemoReturnScreen = Application.loadedLevelName;
                DemoDidSave = true;
                SoundCore.StopMusic(false, 0f);

                StoreHintValues();

                EZAnimator.instance.EndAll();
                LoadAssets = null;
                Globals.LoadGotoScreen("ScreenNag");
            }
        }
    }
    #endregion

    //////////////////////////////////////////
    //
    // Debugging
    //
    //////////////////////////////////////////

    #region Debug
    public static void LogicDebug()
    {
        // Ctrl+Shift+F6 toggles game speed; any scale other than exactly 1 is reset to 1,
        // otherwise it drops to a quarter speed.
        if (Input.GetKey(KeyCode.LeftControl) && Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.F6))
        {
            if (Time.timeScale == 1f)
            {
                Time.timeScale = 0.25f;
                Globals.WriteLog("Speed: Slow");
            }
            else
            {
                Time.timeScale = 1f;
                Globals.WriteLog("Speed: Normal");
            }
        }

        // Ctrl+Shift+F5 restarts the open dialog and chat from the beginning by their names; the
        // dialog restarts with no minigame and no delay.
        if (Input.GetKey(KeyCode.LeftControl) && Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.F5))
        {
            if (CurrentGameDialog != null)
                CurrentGameDialog.Show(CurrentGameDialog.DialogName, string.Empty, 0f);

            if (CurrentGameChat != null)
                CurrentGameChat.Show(CurrentGameChat.ChatName);
        }
    }
    #endregion

    //////////////////////////////////////////
    //
    // Dialogs
    //
    //////////////////////////////////////////

    #region Dialogs
    public static void LogicDialogs()
    {
        // Ticks the open dialog and chat each frame; both may be open at once.
        if (CurrentGameDialog != null)
            CurrentGameDialog.Update();

        if (CurrentGameChat != null)
            CurrentGameChat.Update();
    }
    #endregion

    //////////////////////////////////////////
    //
    // Fading
    //
    //////////////////////////////////////////
    
    #region Fading Logic
    public static void LogicFade()
    {
        // Minigame hand-off: when the one-phase timer ends it is dropped and the stored minigame
        // screen loads.
        if (FadeToScreen != null)
        {
            FadeToScreen.Update();
            if (FadeToScreen.Finished)
            {
                FadeToScreen = null;
                LoadAssets = null;
                Globals.LoadGotoScreen(FadeToScreenName);
            }
        }
        

        // Callers build FadeTimer from a first length plus one added phase. Example,
        // StartNextSceneFade: 0.5 then 0.5, so the screen switches when phase 1 begins and the
        // start dialog shows when the timer finishes.
        if (FadeTimer != null)
        {
            FadeTimer.Update();

            if (FadeTimer.CurrentPhase == 1)
            {
                if (!HasSetNextScene)
                {
                    // Before switching: end all animations, free unused assets, and start two
                    // black overlays whose duration is FadeTimer.Phases[1], so they last the whole
                    // second phase.
                    EZAnimator.instance.EndAll();
                    Globals.UnloadUnusedAssets();
                    Globals.StartBlackBehindFade("BlackFadeObjectNew", false, false, -8.5f, 0f, 1f, 0, FadeTimer.Phases[1], 0f);					
					Globals.StartBlackBehindFade("BlackFadeObjectNew2", false, false, -8.5f, 0f, 1f, 9, FadeTimer.Phases[1], 0f);					

                    switch (FadeType)
                    {
                        // SCENE: step the story forward; NextStoryScreen sends play to the title
                        // screen once the story runs out.
                        case Globals.FADE_TYPE.SCENE:
                            NextStoryScreen(false);
                            break;
                        // HOSCENE: switch to the target scene if one is set, mark every open scene
                        // as not created and unload its graphics so ScreenGame rebuilds them, then
                        // reload ScreenGame.
                        case Globals.FADE_TYPE.HOSCENE:
                            if (NextHoScene != string.Empty)
                                SetHoScene(NextHoScene);

                            SetAllOpenScenesAsNotCreated();
                            SetAllOpenScenesAsUnloaded();
                            LoadAssets = null;
                            Globals.LoadGotoScreen("ScreenGame");
                            break;
                        // MAP: preload the four map texture bundles before loading the map screen.
                        case Globals.FADE_TYPE.MAP:
                            EZAnimator.instance.EndAll();
                            Globals.StartBlackBehindFade("BlackFadeObject", true, false, -8.5f, 0f, 1f, 9, 0f, 0f);
                            LoadAssets = null;
                            LoadAssets = new ArrayList();
                            LoadAssets.Add("Textures/Map-c01m01.unity3d");
                            LoadAssets.Add("Textures/Map-c02m01.unity3d");
                            LoadAssets.Add("Textures/Map-c03m01.unity3d");
                            LoadAssets.Add("Textures/Map-c04m01.unity3d");
				
                            Globals.LoadGotoScreen("ScreenMap");
                            break;
                    }

                    HasSetNextScene = true;
                }
            }            

            // End of the fade: drop the timer, then show a queued special dialog or else the start
            // dialog, chat or minigame for the fade type.
            if (FadeTimer.Finished)
            {
                NextHoScene = string.Empty;
                FadeTimer = null;

                if (ShowSpecialDialog != string.Empty)
                {
                    ShowDialog(ShowSpecialDialog, true, true, string.Empty, 0f);
                    ShowSpecialDialog = string.Empty;
                }
                else
                {
                    switch (FadeType)
                    {
                        case Globals.FADE_TYPE.SCENE:
                            CheckShowDialogOrChatOrMinigame(CurrentStoryScreen.StartDialog, CurrentStoryScreen.StartChat, string.Empty);
                            break;

                        case Globals.FADE_TYPE.HOSCENE:
                            // Looks up the current scene's story entry by CurrentHoScene three
                            // times, once for each start field.
                            CheckShowDialogOrChatOrMinigame(GetStoryHiddenObjectScene(CurrentHoScene).StartDialog, GetStoryHiddenObjectScene(CurrentHoScene).StartChat, GetStoryHiddenObjectScene(CurrentHoScene).StartMinigame);
                            break;

                        case Globals.FADE_TYPE.MAP:
                            // The map start dialog is shown only the first time; it passes false
                            // for setSaveName, so Save writes an empty dialog name for it.
                            if (!ShownMapStartDialog)
                            {
                                ShowDialog("map-s", true, false, string.Empty, 0f);
                                ShownMapStartDialog = true;
                            }
                            break;
                    }
                }
                
            }
        }
    }

    /// <summary>
    /// Leaves an arcade round: clears the hint countdown and stored hint values and puts back the
    /// scene and story screen kept on ArcadeHoScene, which must be set.
    /// </summary>
    public static void FinishedArcadeScreen()
    {
        HintResetTimer = null;
        HintStored = false;
        HintTimeElapsed = 0f;
        HintTimeTotal = 0f;
        HintArrowRotation = 0f;
        HintMaskRotation = 0f;
        CurrentScene = ArcadeHoScene.OldCurrentScene;
        CurrentStoryScreen = ArcadeHoScene.OldCurrentStoryScreen;
    }

    /// <summary>
    /// Shows at most one item per call, in the order dialog, chat, minigame, and marks it shown on
    /// CurrentScene. Example: with dialog "a" and chat "b", the first call shows "a" and the second
    /// shows "b"; empty names are skipped. CurrentScene must not be null.
    /// </summary>
    public static void CheckShowDialogOrChatOrMinigame(string theDialog, string theChat, string theMinigame)
    {
        if (!CurrentScene.hasShownStartDialog && theDialog != string.Empty)
        {
            ShowDialog(theDialog, true, true, string.Empty, 0f);
            CurrentScene.hasShownStartDialog = true;

            return;
        }

        if (!CurrentScene.hasShownStartChat && theChat != string.Empty)
        {
            ShowChat(theChat, true);
            CurrentScene.hasShownStartChat = true;
            return;
        }

        if (!CurrentScene.hasShownStartMinigame && theMinigame != string.Empty)
        {
            ShowMinigame(theMinigame);
            CurrentScene.hasShownStartMinigame = true;
            return;
        }
    }

    /// <summary>
    /// Records the old index, then adds one; -1 becomes 0 for the first screen.
    /// </summary>
    public static bool NextStoryScreen(bool createGameObjects)
    {
        Globals.WriteLog("Next Scene");
        ShowingAllCompletedChat = false;
        ShowingAllCompletedDialog = false;
        ShowingAllCompletedMinigame = false;
        PreviousStoryIndex = CurrentStoryIndex;
        CurrentStoryIndex++;
        // Past the last entry (with 5 screens, index 4 becomes 5) play returns to the title screen
        // and false is returned; PreviousStoryIndex has still moved forward.
        if (CurrentStoryIndex >= StoryList.Count || CurrentStoryIndex < 0)
        {
            LoadAssets = new ArrayList();
            LoadAssets.Add("Textures/VideoFrameMainMenuMaterial.unity3d");
            Globals.LoadGotoScreen("ScreenTitle");
            return false;
        }

        SetStoryScreen(createGameObjects);
        return true;
    }

    /// <summary>
    /// An index of -1 leaves the matching screen field as it was.
    /// </summary>
    public static void SetStoryScreen(bool createGameObjects)
    {
        if (PreviousStoryIndex != -1)
            PreviousStoryScreen = (StoryScreen)StoryList[PreviousStoryIndex];
        
        if (CurrentStoryIndex != -1)
            CurrentStoryScreen = (StoryScreen)StoryList[CurrentStoryIndex];

        // Unload the previous screen
        foreach (Scene curScene in OpenScenes)
        {
            curScene.UnloadGraphics();
        }
        Globals.WriteLog("Autosaving.");
        Globals.Save(true);
        OpenScenes.Clear();
        
        // Load the Current Screen

        switch (CurrentStoryScreen.ScreenType)
        {
            case "backgroundscene":
                EZAnimator.instance.EndAll();
                Globals.StartBlackBehindFade("BlackFadeObject", true, false, -8.5f, 0f, 1f, 0, 0f, 0f);
                Globals.StartBlackBehindFade("BlackFadeObject2", true, false, -8.5f, 0f, 1f, 9, 0f, 0f);                
                LoadAssets = null;

                // Only the "intro" background preloads its five video frame bundles; other
                // backgrounds load with none.
                if (CurrentStoryScreen.Background == "intro")
                {
                    LoadAssets = new ArrayList();
                    LoadAssets.Add("Textures/VideoFrameIntroMaterial1.unity3d");
                    LoadAssets.Add("Textures/VideoFrameIntroMaterial2.unity3d");
                    LoadAssets.Add("Textures/VideoFrameIntroMaterial3.unity3d");
                    LoadAssets.Add("Textures/VideoFrameIntroMaterial4.unity3d");
                    LoadAssets.Add("Textures/VideoFrameIntroMaterial5.unity3d");
                }

                Globals.LoadGotoScreen("ScreenBackground");
                break;

            // Comic strips use ScreenChat and always preload the same fixed set of background
            // bundles.
            case "comicstripscene":
                EZAnimator.instance.EndAll();
                Globals.StartBlackBehindFade("BlackFadeObject", true, false, -8.5f, 0f, 1f, 0, 0f, 0f);
                Globals.StartBlackBehindFade("BlackFadeObject2", true, false, -8.5f, 0f, 1f, 9, 0f, 0f);				
                LoadAssets = null;
                LoadAssets = new ArrayList();
                LoadAssets.Add("Textures/EndingMaterial.unity3d");
                LoadAssets.Add("Textures/MaterialChatBackgroundBeach.unity3d");
                LoadAssets.Add("Textures/MinigameBackground2.unity3d");
                LoadAssets.Add("Textures/MaterialChatBackgroundGhostShip.unity3d");
                LoadAssets.Add("Textures/MaterialChatBackgroundPub.unity3d");
                LoadAssets.Add("Textures/MaterialChatBackgroundTower.unity3d");
                Globals.LoadGotoScreen("ScreenChat");
                break;

            // One HoScene per story scene, created and added in SceneList order; the start scene
            // becomes current before ScreenGame loads, and this case does not end running
            // animations.
            case "hiddenobjectscene":
                foreach (StoryHiddenObjectScene scene in CurrentStoryScreen.SceneList)
                {
                    HoScene curHoScene = new HoScene();
                    curHoScene.name = scene.Name;
                    curHoScene.Create();
                    OpenScenes.Add(curHoScene);
                }

                SetHoScene(CurrentStoryScreen.StartScene);

                Globals.StartBlackBehindFade("BlackFadeObject", true, false, -8.5f, 0f, 1f, 0, 0f, 0f);
				Globals.StartBlackBehindFade("BlackFadeObject2", true, false, -8.5f, 0f, 1f, 9, 0f, 0f);                
                LoadAssets = null;
                Globals.LoadGotoScreen("ScreenGame");
                break;

            case "minigamescene":
                EZAnimator.instance.EndAll();
                Globals.StartBlackBehindFade("BlackFadeObject", true, false, -8.5f, 0f, 1f, 0, 0f, 0f);
                Globals.StartBlackBehindFade("BlackFadeObject2", true, false, -8.5f, 0f, 1f, 9, 0f, 0f);
                string gotoScene = string.Empty;
                
                LoadAssets = null;

                // Maps a minigame code to its screen and bundles; an unknown code leaves gotoScene
                // empty, and that empty name is what is passed on.
                switch (CurrentStoryScreen.Minigame)
                {
                    case "m01":
                        gotoScene = "ScreenMinigame1";
                        LoadAssets = new ArrayList();
                        LoadAssets.Add("Textures/minigame1.unity3d");
                        LoadAssets.Add("Textures/Minigame1Image.unity3d");
                        LoadAssets.Add("Textures/Minigame1Background.unity3d");
                        break;

                    case "m02":
                        gotoScene = "ScreenMinigame2";
                        LoadAssets = new ArrayList();
                        LoadAssets.Add("Textures/Minigame2Background.unity3d");
                        LoadAssets.Add("Textures/AnimationDiamondBlue.unity3d");
                        LoadAssets.Add("Textures/AnimationDiamondGreen.unity3d");
                        LoadAssets.Add("Textures/AnimationDiamondLightBlue.unity3d");
                        LoadAssets.Add("Textures/AnimationDiamondOrange.unity3d");
                        LoadAssets.Add("Textures/AnimationDiamondPurple.unity3d");
                        LoadAssets.Add("Textures/AnimationDiamondRed.unity3d");
                        LoadAssets.Add("Textures/AnimationDiamondWhite.unity3d");
                        LoadAssets.Add("Textures/AnimationDiamondYellow.unity3d");
                        break;

                    case "m03":
                        gotoScene = "ScreenMinigame3";
                        LoadAssets = new ArrayList();
                        LoadAssets.Add("Textures/Minigame3Background.unity3d");
                        LoadAssets.Add("Textures/Minigame3.unity3d");
                        LoadAssets.Add("Textures/Minigame3Glow.unity3d");
                        break;

                    case "m05":
                        gotoScene = "ScreenMinigame5";
                        LoadAssets = new ArrayList();
                        LoadAssets.Add("Textures/minigame5.unity3d");
                        LoadAssets.Add("Textures/Minigame5Background.unity3d");
                        LoadAssets.Add("Textures/Minigame5BackgroundOver.unity3d");
                        break;

                    case "m06":
                        gotoScene = "ScreenMinigame6";
                        LoadAssets = new ArrayList();
                        LoadAssets.Add("Textures/MinigameBackground1.unity3d");
                        LoadAssets.Add("Textures/Minigame6.unity3d");
                        break;

                    case "m07":
                        gotoScene = "ScreenMinigame7";
                        LoadAssets = new ArrayList();
                        LoadAssets.Add("Textures/Minigame7Background.unity3d");
                        LoadAssets.Add("Textures/Minigame7.unity3d");
                        break;

                    case "m08":
                        gotoScene = "ScreenMinigame8";
                        LoadAssets = new ArrayList();
                        LoadAssets.Add("Textures/MinigameBackground1.unity3d");
                        LoadAssets.Add("Textures/Minigame8Grid.unity3d");
                        LoadAssets.Add("Textures/Minigame8Image.unity3d");
                        LoadAssets.Add("Textures/Minigame8.unity3d");
                        LoadAssets.Add("Textures/Minigame8Glow.unity3d");
                        break;

                    case "m09":
                        gotoScene = "ScreenMinigame9";
                        LoadAssets = new ArrayList();
                        LoadAssets.Add("Textures/Minigame9Background.unity3d");
                        LoadAssets.Add("Textures/AnimationDiamondBlue.unity3d");
                        LoadAssets.Add("Textures/AnimationDiamondGreen.unity3d");
                        LoadAssets.Add("Textures/AnimationDiamondLightBlue.unity3d");
                        LoadAssets.Add("Textures/AnimationDiamondOrange.unity3d");
                        LoadAssets.Add("Textures/AnimationDiamondPurple.unity3d");
                        LoadAssets.Add("Textures/AnimationDiamondRed.unity3d");
                        LoadAssets.Add("Textures/AnimationDiamondWhite.unity3d");
                        LoadAssets.Add("Textures/AnimationDiamondYellow.unity3d");
                        break;

                    case "m10":
                        gotoScene = "ScreenMinigame10";
                        LoadAssets = new ArrayList();
                        LoadAssets.Add("Textures/MinigameBackground2.unity3d");
                        LoadAssets.Add("Textures/Minigame10.unity3d");
                        break;
                }

                Globals.LoadGotoScreen(gotoScene);
                break;
        }        
    }

    /// <summary>
    /// Hides the scene being left, then looks up the new one by name; if no open scene has that
    /// name, CurrentScene becomes null.
    /// </summary>
    public static void SetHoScene(string sceneName)
    {
        if (CurrentScene != null)
        {
            ((HoScene)(CurrentScene)).HideScene();
        }

        CurrentHoScene = sceneName;
        CurrentScene = GetHiddenObjectScene(CurrentHoScene);
    }

    public static void ShowCurrentScene()
    {
        // Hidden-object scenes get their story entry so they show with its data; other scenes show
        // on their own.
        if (CurrentScene.sceneType == Scene.SCENE_TYPE.HIDDEN_OBJECT)
            ((HoScene)(CurrentScene)).ShowScene(GetStoryHiddenObjectScene(CurrentHoScene));
        else
            CurrentScene.Show();
    }

    /// <summary>
    /// Linear search of the current story screen's scenes; returns the first with that name, or
    /// null. CurrentStoryScreen must be set.
    /// </summary>
    public static StoryHiddenObjectScene GetStoryHiddenObjectScene(string sceneName)
    {
        foreach (StoryHiddenObjectScene scene in CurrentStoryScreen.SceneList)
        {
            if (scene.Name == sceneName)
            {
                return scene;
            }
        }
        return null;
    }
        
    /// <summary>
    /// Stops every running glow first, then, if the current hidden-object scene is completed, glows
    /// the globe always and each arrow only when its button is active. Nothing glows in arcade
    /// mode.
    /// </summary>
    public static void GlowNavigationArrows()
    {
        if (IsArcadeMode)
            return;

        GlowNavigationArrowsOffFunction(ref fadingNavButtonGlobe, GameObject.Find("ButtonNavGlobeGlow"));        
        GlowNavigationArrowsOffFunction(ref fadingNavButtonUp, GameObject.Find("ButtonNavUpGlow"));
        GlowNavigationArrowsOffFunction(ref fadingNavButtonDown, GameObject.Find("ButtonNavDownGlow"));
        GlowNavigationArrowsOffFunction(ref fadingNavButtonLeft, GameObject.Find("ButtonNavLeftGlow"));
        GlowNavigationArrowsOffFunction(ref fadingNavButtonRight, GameObject.Find("ButtonNavRightGlow"));

        if (CurrentHoScene != null)
        {
            if (GetHiddenObjectScene(CurrentHoScene).completedScene)
            {
                fadingNavButtonGlobe = GlowNavigationArrowsFunction(GameObject.Find("ButtonNavGlobeGlow"), true);
                fadingNavButtonUp = GlowNavigationArrowsFunction(GameObject.Find("ButtonNavUpGlow"), navButtonUp.active);
                fadingNavButtonDown = GlowNavigationArrowsFunction(GameObject.Find("ButtonNavDownGlow"), navButtonDown.active);
                fadingNavButtonLeft = GlowNavigationArrowsFunction(GameObject.Find("ButtonNavLeftGlow"), navButtonLeft.active);
                fadingNavButtonRight = GlowNavigationArrowsFunction(GameObject.Find("ButtonNavRightGlow"), navButtonRight.active);
            }
        }        
    }

    /// <summary>
    /// ref lets this set the caller's field to null; the glow object goes back to alpha 0 only if a
    /// fade was running.
    /// </summary>
    public static void GlowNavigationArrowsOffFunction(ref FadeSprite fadeSprite, GameObject goButton)
    {
        if (fadeSprite != null)
        {
            fadeSprite.End();
            fadeSprite.Clear();
            fadeSprite = null;

            if (goButton != null)
            {
                PackedSprite packedSprite = (PackedSprite)goButton.GetComponent("PackedSprite");
                packedSprite.SetColor(new Color(1f, 1f, 1f, 0f));
            }
        }
    }

    /// <summary>
    /// Returns null for an inactive button or a missing object, so the field then reads as not
    /// glowing; otherwise it returns the fade of the sprite's alpha from 0 to 1 so it can be
    /// stopped later.
    /// </summary>
    public static FadeSprite GlowNavigationArrowsFunction(GameObject goButton, bool isActive)
    {
        if (isActive == false)
            return null;

        if (goButton != null)
        {
            PackedSprite packedSprite = (PackedSprite)goButton.GetComponent("PackedSprite");
            return FadeSprite.Do(packedSprite, EZAnimation.ANIM_MODE.By, new Color(1f, 1f, 1f, 0f), new Color(1f, 1f, 1f, 1f), EZAnimation.linear, -0.5f, 0f, null, null);
        }

        return null;
    }

    /// <summary>
    /// While any open scene is incomplete, this only refreshes the arrow glow. Once all are
    /// complete it keeps the hint countdown, then runs the first non-empty of the all-completed
    /// dialog, chat or minigame; with none set it fades to the next story screen and clears the
    /// scene's top and bottom messages.
    /// </summary>
    public static void CheckAllFinishedScenes(HoScene fromHoScene)
    {
        foreach (Scene curScene in OpenScenes)
        {
            if (!curScene.completedScene)
            {
                GlowNavigationArrows();
                return;
            }
        }

        StoreHintValues();

        if (CurrentStoryScreen.AllCompletedDialog != string.Empty)
        {
            ShowingAllCompletedDialog = true;
            ShowDialog(CurrentStoryScreen.AllCompletedDialog, true, true, string.Empty, 0f);
        }
        else if (CurrentStoryScreen.AllCompletedChat != string.Empty)
        {
            ShowingAllCompletedChat = true;
            ShowChat(CurrentStoryScreen.AllCompletedChat, true);
        }
        else if (CurrentStoryScreen.AllCompletedMinigame != string.Empty)
        {
            ShowingAllCompletedMinigame = true;
            ShowMinigame(CurrentStoryScreen.AllCompletedMinigame);
        }
        else
        {
            StartNextSceneFade();
            if (fromHoScene != null)
            {
                fromHoScene.FadeoutTopMessage();

                if (fromHoScene.goBottomMessage != null)
                {
                    GameObject.Destroy(fromHoScene.goBottomMessage);
                    fromHoScene.goBottomMessage = null;
                }
            }
        }
    }

    /// <summary>
    /// Fade-in only: HasSetNextScene skips the phase-1 switch, and NextPhase right after Start
    /// jumps past the zero-length first phase, so after 1 s LogicFade only shows the start dialogs
    /// for the current scene.
    /// </summary>
    public static void StartJustFadeIn()
    {
        HasSetNextScene = true;
        if (CurrentScene.sceneType == Scene.SCENE_TYPE.HIDDEN_OBJECT)
            FadeType = Globals.FADE_TYPE.HOSCENE;
        else
            FadeType = Globals.FADE_TYPE.SCENE;

        if (CurrentStoryScreen.ScreenType == "hiddenobjectscene")
            NextHoScene = CurrentHoScene;

        FadeTimer = new Timer(0f);
        FadeTimer.AddPhase(1f);
        FadeTimer.Start();
        FadeTimer.NextPhase();

        Globals.StartBlackBehindFade("BlackFadeObject", false, false, -8.5f, 0f, 1f, 8, 1f, 0f);
    }

    /// <summary>
    /// The story screen switches after 0.5 s and the fade ends at 1 s; music fades out over 0.75 s.
    /// </summary>
    public static void StartNextSceneFade()
    {
        HasSetNextScene = false;
        FadeType = Globals.FADE_TYPE.SCENE;
        FadeTimer = new Timer(0.5f);
        FadeTimer.AddPhase(0.5f);
        FadeTimer.Start();
        Globals.StartBlackBehindFade("BlackFadeObject", true, false, -8.5f, 0f, 1f, 9, 1f, 0f);
        
        SoundCore.StopMusic(true, 0.75f);        
    }

    /// <summary>
    /// Hint values are kept first because the phase-1 switch replaces CurrentScene.
    /// </summary>
    public static void StartNextHoSceneFade(string sceneName)
    {
        StoreHintValues();
        NextHoScene = sceneName;
        HasSetNextScene = false;
        FadeType = Globals.FADE_TYPE.HOSCENE;
        FadeTimer = new Timer(0.5f);
        FadeTimer.AddPhase(0.5f);
        FadeTimer.Start();
        Globals.StartBlackBehindFade("BlackFadeObject", true, false, -8.5f, 0f, 1f, 9, 0.5f, 0f);
    }

    /// <summary>
    /// Works only on a hidden-object scene outside arcade mode. With a countdown running and both
    /// hint objects present it records time and angles; with no countdown it clears the stored
    /// values. A countdown with a missing object leaves earlier values in place.
    /// </summary>
    public static void StoreHintValues()
    {
        if (IsArcadeMode)
            return;

        if (CurrentScene != null && CurrentScene.sceneType == Scene.SCENE_TYPE.HIDDEN_OBJECT)
        {
            HoScene curHoScene = ((HoScene)CurrentScene);
            if (curHoScene != null)
            {
                if (HintResetTimer != null)
                {
                    if (curHoScene.goHintArrow != null && curHoScene.goHintMask != null)
                    {
                        HintStored = true;
                        HintTimeElapsed = HintResetTimer.ElapsedTime;
                        HintTimeTotal = HintResetTimer.GetCurrentPhaseLength();
                        HintArrowRotation = curHoScene.goHintArrow.transform.localEulerAngles.z;
                        HintMaskRotation = curHoScene.goHintMask.transform.localEulerAngles.z;
                    }
                }
                else
                {
                    HintStored = false;
                    HintTimeElapsed = 0f;
                    HintTimeTotal = 0f;
                    HintArrowRotation = 0f;
                    HintMaskRotation = 0f;                    
                }                
            }
        }
    }

    /// <summary>
    /// Rebuilds the countdown at its stored elapsed time and restores both angles, then spins the
    /// rest of the turn. Example: total 60, elapsed 15 gives -360 + 360 × 0.25 = -270 degrees over
    /// the remaining 45 s. The hint button stays disabled meanwhile.
    /// </summary>
    public static void SetHintValues()
    {
        HoScene curHoScene = ((HoScene)CurrentScene);
        
        if (IsArcadeMode)
            return;

        if (curHoScene != null && HintStored)
        {
            HintResetTimer = new Timer(HintTimeTotal);
            HintResetTimer.Start();
            HintResetTimer.ElapsedTime = HintTimeElapsed;
            curHoScene.goHintArrow.transform.localEulerAngles = new Vector3(0f, 0f, HintArrowRotation);
            curHoScene.goHintMask.transform.localEulerAngles = new Vector3(0f, 0f, HintMaskRotation);
            iTween.RotateAdd(curHoScene.goHintMask, iTween.Hash("amount", new Vector3(0f, 0f, -360f + (360f * (HintTimeElapsed / HintTimeTotal))), "time", HintTimeTotal - HintTimeElapsed, "easetype", iTween.EaseType.linear));
            iTween.RotateAdd(curHoScene.goHintArrow, iTween.Hash("amount", new Vector3(0f, 0f, -360f + (360f * (HintTimeElapsed / HintTimeTotal))), "time", HintTimeTotal - HintTimeElapsed, "easetype", iTween.EaseType.linear));
            UIButton theBtn = (UIButton)GameObject.Find("ButtonHint").GetComponent("UIButton");
            theBtn.controlIsEnabled = false;
        }
    }

    /// <summary>
    /// Map fade: the screen switches after 1 s and the map start dialog is checked at 2 s.
    /// </summary>
    public static void StartMapFade()
    {
        HasSetNextScene = false;
        FadeType = Globals.FADE_TYPE.MAP;
        FadeTimer = new Timer(1f);
        FadeTimer.AddPhase(1f);
        FadeTimer.Start();
        Globals.StartBlackBehindFade("BlackFadeObject", true, false, -8.5f, 0f, 1f, 9, 1f, 0f);
    }

    /// <summary>
    /// Both the name and the hidden-object type must match; otherwise the result is null.
    /// </summary>
    public static HoScene GetHiddenObjectScene(string sceneName)
    {
        foreach (Scene curScene in OpenScenes)
        {
            if (curScene.name == sceneName && curScene.sceneType == Scene.SCENE_TYPE.HIDDEN_OBJECT)
                return (HoScene)curScene;
        }
        return null;
    }

    /// <summary>
    /// A closed scene opens once every scene named in its rules is completed; an empty rule list
    /// opens it at once. Several scenes can open in one call, and each ShowDialog call replaces
    /// CurrentGameDialog.
    /// </summary>
    public static void CheckHoOpenRules()
    {
        if (CurrentStoryScreen == null)
            return;

        foreach (StoryHiddenObjectScene curScene in CurrentStoryScreen.SceneList)
        {
            if (curScene.Open == false)
            {
                bool openNow = true;
                foreach (string rule in curScene.OpenRules)
                {
                    if (GetHiddenObjectScene(rule).completedScene == false)
                    {
                        openNow = false;
                        break;
                    }
                }

                if (openNow)
                {
                    curScene.Open = true;
                    ((HoScene)(CurrentScene)).UpdateNavigationButtons();
                    // The open dialog carries the open minigame along; only without a dialog does
                    // the minigame start here directly.
                    if (curScene.OpenDialog != string.Empty)
                    {
                        ShowDialog(curScene.OpenDialog, true, true, curScene.OpenMinigame, 0f);
                    }
                    else if (curScene.OpenMinigame != string.Empty)
                    {
                        ShowMinigame(curScene.OpenMinigame);
                    }
                }
            }
        }
    }

    #endregion

    //////////////////////////////////////////
    //
    // Dialogs, Chats, Minigames
    //
    //////////////////////////////////////////

    #region Dialogs, Chats, Minigames

    // Game Dialog Dialogs
    public static void ShowDialog(string dialog, bool disableGuiButtons, bool setSaveName, string openMinigame, float delayTime)
    {
        // A new GameDialog replaces any open one. Only with setSaveName does Save record its name;
        // otherwise an empty name is saved.
        if (disableGuiButtons && CurrentScene != null)
            CurrentScene.DisableGuiButtons();

        CurrentGameDialog = new GameDialog();
        CurrentGameDialog.Show(dialog, openMinigame, delayTime);

        if (setSaveName)
        {
            CurrentGameDialog.SaveDialogName = dialog;
        }
        else
        {
            CurrentGameDialog.SaveDialogName = string.Empty;
        }
    }

    // Game Chat Dialogs
    public static void ShowChat(string chat, bool setSaveName)
    {
        // Unlike ShowDialog, this always disables the scene's GUI buttons when a scene exists.
        if (CurrentScene != null)
            CurrentScene.DisableGuiButtons();

        CurrentGameChat = new GameChat();
        CurrentGameChat.Show(chat);
        
        if (setSaveName)
        {
            CurrentGameChat.SaveChatName = chat;
        }
        else
        {
            CurrentGameChat.SaveChatName = string.Empty;
        }
    }

    /// <summary>
    /// Keeps the hint countdown, ends animations, and if a countdown was captured stops the hint
    /// spin and snaps arrow and mask to the stored angles. Scenes are marked not created so they
    /// rebuild on return. An unknown code keeps the previous FadeToScreenName; the screen loads
    /// once the 1 s FadeToScreen timer ends.
    /// </summary>
    public static void ShowMinigame(string minigame)
    {
        Globals.WriteLog("ShowMinigame() - " + minigame);
        StoreHintValues();

        EZAnimator.instance.EndAll();

        // Reset HoScene rotation if on one
        if (HintStored && CurrentScene != null && CurrentScene.sceneType == Scene.SCENE_TYPE.HIDDEN_OBJECT)
        {
            HoScene curHoScene = ((HoScene)CurrentScene);
            iTween.Stop(curHoScene.goHintMask);
            iTween.Stop(curHoScene.goHintArrow);
            curHoScene.goHintArrow.transform.localEulerAngles = new Vector3(0f, 0f, HintArrowRotation);
            curHoScene.goHintMask.transform.localEulerAngles = new Vector3(0f, 0f, HintMaskRotation);
        }

        // Reset the scenes
        SetAllOpenScenesAsNotCreated();

        switch (minigame)
        {
            case "m01":
                FadeToScreenName = "ScreenMinigame1";
                break;

            case "m02":
                FadeToScreenName = "ScreenMinigame2";
                break;

            case "m03":
                FadeToScreenName = "ScreenMinigame3";
                break;

            case "m05":
                FadeToScreenName = "ScreenMinigame5";
                break;

            case "m06":
                FadeToScreenName = "ScreenMinigame6";
                break;

            case "m07":
                FadeToScreenName = "ScreenMinigame7";
                break;

            case "m08":
                FadeToScreenName = "ScreenMinigame8";
                break;

            case "m09":
                FadeToScreenName = "ScreenMinigame9";
                break;

            case "m10":
                FadeToScreenName = "ScreenMinigame10";
                break;
        }

        FadeToScreen = new Timer(1f);
        FadeToScreen.Start();
        Globals.StartBlackBehindFade("BlackFadeObject", true, false, -8.5f, 0f, 1f, 0, 1f, 0f);
        SoundCore.StopMusic(true, 0.75f);
    }

    /// <summary>
    /// Centres a box the size of a minigame 6 piece, scaled by Globals.SCALE_DOWN, on the object's
    /// screen position and tests the mouse against it; every object gets the same box size. Both
    /// values are in screen pixels from the bottom-left.
    /// </summary>
    public static bool IsMouseOver(GameObject gameObject)
    {
        Vector3 pos = Camera.main.WorldToScreenPoint(gameObject.transform.position);

        Rect boundingBox = new Rect(pos.x - Minigame6Piece.WIDTH / 2 * Globals.SCALE_DOWN, pos.y - Minigame6Piece.HEIGHT / 2 * Globals.SCALE_DOWN,
            Minigame6Piece.WIDTH * Globals.SCALE_DOWN, Minigame6Piece.HEIGHT * Globals.SCALE_DOWN);

        return boundingBox.Contains(Input.mousePosition);
    }


    #endregion

    //////////////////////////////////////////
    //
    // Loading Scenes, HO, and Saving
    //
    //////////////////////////////////////////

    #region Scene and Game Creation

    public static void SetAllOpenScenesAsNotCreated()
    {
        foreach (Scene curScene in OpenScenes)
        {
            curScene.hasCreatedGameObjects = false;
        }
    }

    /// <summary>
    /// Only hidden-object scenes are unloaded and flagged doPreLoad so their graphics load again on
    /// the next ScreenGame.
    /// </summary>
    public static void SetAllOpenScenesAsUnloaded()
    {
        foreach (Scene curScene in OpenScenes)
        {
            if (curScene.sceneType == Scene.SCENE_TYPE.HIDDEN_OBJECT)
            {
                HoScene curHoScene = (HoScene)curScene;
                curHoScene.UnloadGraphics();
                curHoScene.doPreLoad = true;
            }
        }
    }

	// Create XmlCore xml preset
	public static void CreateStoryXmlPreset(XmlCore xmlCore)
	{
		// Registers "screen" entries inside "story" so GetXmlValue("story") returns them as a
		// list.
		xmlCore.XmlPresetStart("story");
		xmlCore.XmlPresetInsert("screen");
		xmlCore.XmlPresetEnd("story");
	}

	/// <summary>
	/// Resets the story position and parses the story bundle's main text asset; the bundle comes
	/// from GetAssetBundle, so its download must already be done.
	/// </summary>
	public static void OpenStory()
	{
		CurrentStoryIndex = -1;
		CurrentStoryScreen = null;
		PreviousStoryIndex = -1;
		PreviousStoryScreen = null;
        StoryList.Clear();
		OpenStoryXml(((TextAsset)GetAssetBundle("Resources/scenes/story.unity3d").assetBundle.mainAsset).text, "scenes/story");
	}

	// Open a story file
	public static bool OpenStoryXml(string xmlContents, string filename)
	{
        // Each list entry comes back as an XML fragment string and is parsed again with a
        // declaration added; entries with an unrecognised type are dropped, so story indexes count
        // recognised screens only. The method always returns true.
        bool retVal = false;
		XmlCore xmlCore;
		ArrayList xmlArray;
		XmlCore screenXml;
		string type = string.Empty;
		
		// This is a class just to hold the values read from the xml tree
		StoryScreen screen;
		
        xmlCore = new XmlCore(filename, xmlContents);
		CreateStoryXmlPreset(xmlCore);
		xmlCore.Open();
        StoryList.Clear();

        xmlArray = (ArrayList)xmlCore.GetXmlValue("story", new ArrayList());
        foreach (string storyItem in xmlArray)
		{
            // The declaration names utf-16 because the fragment is parsed from a string, not
            // bytes.
            screenXml = new XmlCore(filename, "<?xml version=\"1.0\" encoding=\"utf-16\"?>" + storyItem);
			screenXml.Open();
            type = (string)screenXml.GetXmlValue("type", string.Empty);

			screen = new StoryScreen();
			switch (type)
			{
				// Hidden-object screens read their scenes, each scene's open rules (names of
				// scenes that must be completed first) and the music list; GetXmlValue returns the
				// same type as the default it is given.
				case "hiddenobjectscene":
					screen.ScreenType = type;
					screen.Name = (string)screenXml.GetXmlValue("name", string.Empty);
					screen.StartScene = (string)screenXml.GetXmlValue("startscene", string.Empty);
					screen.Map = (string)screenXml.GetXmlValue("map", string.Empty);
					screen.AllCompletedDialog = (string)screenXml.GetXmlValue("allcompleteddialog", string.Empty);
					screen.AllCompletedChat = (string)screenXml.GetXmlValue("allcompletedchat", string.Empty);
					screen.AllCompletedMinigame = (string)screenXml.GetXmlValue("allcompletedminigame", string.Empty);

					/////////////////////////////////////////////////////////////
					// Read Scenes
                    ArrayList xmlScenes = (ArrayList)screenXml.GetXmlValue("scenes", new ArrayList());
                    foreach (string xmlScene in xmlScenes)
					{
                        XmlCore sceneXml = new XmlCore(filename, "<?xml version=\"1.0\" encoding=\"utf-16\"?>" + xmlScene);
						StoryHiddenObjectScene scene = new StoryHiddenObjectScene();
						sceneXml.Open();
						scene.Name = (string)sceneXml.GetXmlValue("name", string.Empty);
                        scene.MapName = (string)sceneXml.GetXmlValue("mapname", string.Empty);
                        scene.Open = (bool)sceneXml.GetXmlValue("open", false);
						scene.NavigationUp = (string)sceneXml.GetXmlValue("navigation-up", string.Empty);
						scene.NavigationDown = (string)sceneXml.GetXmlValue("navigation-down", string.Empty);
						scene.NavigationLeft = (string)sceneXml.GetXmlValue("navigation-left", string.Empty);
						scene.NavigationRight = (string)sceneXml.GetXmlValue("navigation-right", string.Empty);
						scene.StartChat = (string)sceneXml.GetXmlValue("startchat", string.Empty);
						scene.StartDialog = (string)sceneXml.GetXmlValue("startdialog", string.Empty);
						scene.EndDialog = (string)sceneXml.GetXmlValue("enddialog", string.Empty);
                        scene.OpenDialog = (string)sceneXml.GetXmlValue("opendialog", string.Empty);
						scene.OpenMinigame = (string)sceneXml.GetXmlValue("openminigame", string.Empty);
						scene.StartMinigame = (string)sceneXml.GetXmlValue("startminigame", string.Empty);
						scene.EndMinigame = (string)sceneXml.GetXmlValue("endminigame", string.Empty);
                        scene.MapX = (float)sceneXml.GetXmlValue("mapx", 0f);
                        scene.MapY = (float)sceneXml.GetXmlValue("mapy", 0f);
						
						ArrayList xmlOpenRules = (ArrayList)sceneXml.GetXmlValue("openrules", new ArrayList());
                        foreach (string xmlOpenRule in xmlOpenRules)
						{
                            XmlCore openRuleXml = new XmlCore(filename, "<?xml version=\"1.0\" encoding=\"utf-16\"?>" + xmlOpenRule);
							openRuleXml.Open();
							scene.OpenRules.Add((string)openRuleXml.GetXmlValue("scene", string.Empty));
							openRuleXml = null;
						}

						sceneXml = null;
						
						screen.SceneList.Add(scene);
					}
					///////////////////////////////////////

					/////////////////////////////////////////////////////////////
					// Read Music
					ArrayList xmlMusicArray = (ArrayList)screenXml.GetXmlValue("music", new ArrayList());
                    foreach (string xmlMusic in xmlMusicArray)
					{
                        XmlCore musicXml = new XmlCore(filename, "<?xml version=\"1.0\" encoding=\"utf-16\"?>" + xmlMusic);
						musicXml.Open();
						screen.Music.Add((string)musicXml.GetXmlValue("song", string.Empty));
						musicXml = null;
					}
					///////////////////////////////////////

					StoryList.Add(screen);
					break;

				// Comic strips keep only a name and a strip; minigame screens add the code and
				// dialogs; background screens add the background and start dialog and chat.
				case "comicstripscene":
					screen.ScreenType = type;
					screen.Name = (string)screenXml.GetXmlValue("name", string.Empty);
					screen.Comicstrip = (string)screenXml.GetXmlValue("comicstrip", string.Empty);
						
					StoryList.Add(screen);
					break;

				case "minigamescene":
					screen.ScreenType = type;
					screen.Name = (string)screenXml.GetXmlValue("name", string.Empty);
					screen.Minigame = (string)screenXml.GetXmlValue("minigame", string.Empty);
					screen.StartDialog = (string)screenXml.GetXmlValue("startdialog", string.Empty);
					screen.EndDialog = (string)screenXml.GetXmlValue("enddialog", string.Empty);
					StoryList.Add(screen);
					break;

				case "backgroundscene":
					screen.ScreenType = type;
					screen.Name = (string)screenXml.GetXmlValue("name", string.Empty);
					screen.Background = (string)screenXml.GetXmlValue("background", string.Empty);
					screen.StartDialog = (string)screenXml.GetXmlValue("startdialog", string.Empty);
					screen.StartChat = (string)screenXml.GetXmlValue("startchat", string.Empty);
					StoryList.Add(screen);
					break;
			}

			screenXml = null;
		}
		
		xmlCore = null;
        retVal = true;
        return retVal;
	}

    /// <summary>
    /// Writes one value per line in a fixed order that Load reads back line by line; any added
    /// field must go in the same place in both. A null writer writes nothing.
    /// </summary>
    public static void Save(StringWriter sw)
    {
		int count = 0;
        
		if (sw == null)
            return;
		
		// Scenes
		sw.WriteLine(OpenScenes.Count.ToString());
		foreach (Scene curScene in OpenScenes)
		{
			// Each scene writes its type number and then its own data.
			sw.WriteLine((int)(curScene.sceneType));
			curScene.Save(sw);
		}

		// Temporary Temp Ho Scene Files
		sw.WriteLine(UsedHoFiles.Count.ToString());
		foreach (string curFile in UsedHoFiles)
		{
			sw.WriteLine(curFile);
		}

        // An empty line stands for no current scene; Load then finds no scene for that name.
        if (CurrentScene == null)
        {
            sw.WriteLine(string.Empty);
        }
        else
        {
            sw.WriteLine(CurrentScene.name);
        }

        // Dialogs & Chat & Minigame
        if (CurrentGameDialog != null)
        {
            sw.WriteLine(CurrentGameDialog.SaveDialogName);
        }
        else
        {
            sw.WriteLine(string.Empty);
        }

        if (CurrentGameChat != null)
        {
            sw.WriteLine(CurrentGameChat.SaveChatName);
        }
        else
        {
            sw.WriteLine(string.Empty);
        }

        sw.WriteLine(CurrentHosceneMinigame);

        sw.WriteLine(CurrentStoryIndex.ToString());
        sw.WriteLine(PreviousStoryIndex.ToString());
        sw.WriteLine(CurrentHoScene);
        sw.WriteLine(ShownMapStartDialog.ToString());
        sw.WriteLine(ShownArcadeStartDialog.ToString());

        sw.WriteLine(ShowingAllCompletedDialog.ToString());
        sw.WriteLine(ShowingAllCompletedChat.ToString());
        sw.WriteLine(ShowingAllCompletedMinigame.ToString());

        // Writes the number of open story scenes and then their names, so Load can open them
        // again.
        count = 0;
        if (CurrentStoryScreen != null)
        {
            foreach (StoryHiddenObjectScene curScene in CurrentStoryScreen.SceneList)
            {
                if (curScene.Open)
                {
                    count++;
                }
            }
        }
        
        sw.WriteLine(count.ToString());
        if (CurrentStoryScreen != null)
        {
            foreach (StoryHiddenObjectScene curScene in CurrentStoryScreen.SceneList)
            {
                if (curScene.Open)
                {
                    sw.WriteLine(curScene.Name);
                }
            }
        }
        
        sw.WriteLine(ArcadeScenes.Count.ToString());
        foreach (ArcadeScene curArcadeScene in ArcadeScenes)
        {
            curArcadeScene.Save(sw);
        }

        // Hints
        sw.WriteLine(HintStored.ToString());
        sw.WriteLine(HintTimeElapsed.ToString());
        sw.WriteLine(HintTimeTotal.ToString());
        sw.WriteLine(HintArrowRotation.ToString());
        sw.WriteLine(HintMaskRotation.ToString());
    }

    /// <summary>
    /// With onlyLoadScenes set, only the scene block is read, into the existing OpenScenes by
    /// index, so count and order must match the save. Otherwise all state is cleared and rebuilt. A
    /// null reader leaves only the Clear done.
    /// </summary>
    public static void Load(StringReader sr, bool onlyLoadScenes)
    {
        int count = 0;
		if (!onlyLoadScenes)
            Clear();

        if (sr == null)
            return;
		
		count = int.Parse(sr.ReadLine());
        if (!onlyLoadScenes)
            OpenScenes.Clear();

		for (int i = 0;i < count;i++)
		{
			Scene.SCENE_TYPE type = (Scene.SCENE_TYPE)(int.Parse(sr.ReadLine()));
			switch (type)
			{
				case Scene.SCENE_TYPE.HIDDEN_OBJECT:					
					HoScene curHoScene = new HoScene();

                    if (onlyLoadScenes)
                        curHoScene = (HoScene)OpenScenes[i];
                    
					curHoScene.Create();
					curHoScene.Load(sr);
                    if (!onlyLoadScenes)
					    OpenScenes.Add(curHoScene);
					break;
				
				default:
					break;
			}
		}

        if (onlyLoadScenes)
            return;

		// Temporary Temp Ho Scene Files
		count = int.Parse(sr.ReadLine());
		UsedHoFiles.Clear();
		for (int i = 0;i < count;i++)
		{
			UsedHoFiles.Add(sr.ReadLine());
		}

        // Finds the saved current scene by name among the scenes just loaded.
        CurrentScene = GetHiddenObjectScene(sr.ReadLine());

        // Dialogs & Chat & Minigame
        LoadCurrentGameDialog = sr.ReadLine();
        LoadCurrentGameChat = sr.ReadLine();
        CurrentHosceneMinigame = sr.ReadLine();

        // Story
        CurrentStoryIndex = int.Parse(sr.ReadLine());
        PreviousStoryIndex = int.Parse(sr.ReadLine());
        CurrentHoScene = sr.ReadLine();
        ShownMapStartDialog = bool.Parse(sr.ReadLine());
        ShownArcadeStartDialog = bool.Parse(sr.ReadLine());

        ShowingAllCompletedDialog = bool.Parse(sr.ReadLine());
        ShowingAllCompletedChat = bool.Parse(sr.ReadLine());
        ShowingAllCompletedMinigame = bool.Parse(sr.ReadLine());

        // An index outside StoryList, or -1, gives a null screen instead of an error.
        if (CurrentStoryIndex != -1 && CurrentStoryIndex <= StoryList.Count - 1)
            CurrentStoryScreen = (StoryScreen)StoryList[CurrentStoryIndex];
        else
            CurrentStoryScreen = null;

        if (PreviousStoryIndex != -1 && PreviousStoryIndex <= StoryList.Count - 1)
            PreviousStoryScreen = (StoryScreen)StoryList[PreviousStoryIndex];
        else
            PreviousStoryScreen = null;
		
		// Reopens the saved open scenes by name; names not in the current story screen are
		// skipped.
		count = int.Parse(sr.ReadLine());
		for (int i = 0;i < count;i++)
		{
			StoryHiddenObjectScene curHoScene = GetStoryHiddenObjectScene(sr.ReadLine());
			if (curHoScene != null)
				curHoScene.Open = true;
		}

        // Re-resolves CurrentScene from CurrentHoScene, hiding the scene set a few lines above.
        if (CurrentScene != null && CurrentScene.sceneType == Scene.SCENE_TYPE.HIDDEN_OBJECT)
        {
            SetHoScene(CurrentHoScene);
        }

        
        count = int.Parse(sr.ReadLine());
        ArcadeScenes.Clear();
        for (int i = 0; i < count; i++)
        {
            ArcadeScene curScene = new ArcadeScene();
            curScene.Load(sr);
            ArcadeScenes.Add(curScene);
        }

        // Hints
        HintStored = bool.Parse(sr.ReadLine());
        HintTimeElapsed = float.Parse(sr.ReadLine());
        HintTimeTotal = float.Parse(sr.ReadLine());
        HintArrowRotation = float.Parse(sr.ReadLine());
        HintMaskRotation = float.Parse(sr.ReadLine());

        // Recovery: a hidden-object story screen with no current scene rebuilds its scenes from
        // the story and loads ScreenGame again.
        if (CurrentStoryScreen != null && CurrentStoryScreen.ScreenType == "hiddenobjectscene" && CurrentScene == null)
        {
            Globals.WriteLogForce("Admin.Load Error: No scenes opened. Re-loading scenes.");
            SetStoryScreen(false);
        }
    }

    #endregion

    /// <summary>
    /// Returns the cached WWW for the lower-cased path if present; otherwise starts a load and
    /// caches it at once, so later callers get the same, possibly unfinished, download.
    /// </summary>
    public static WWW GetAssetBundle(string key)
    {
        string lowerKey = key.ToLower();

        if (AssetBundleWwws.ContainsKey(lowerKey))
            return AssetBundleWwws[lowerKey];

        // Default path is StreamingAssets under the data folder; Android reads from the assets
        // inside the package and iOS from the Raw folder.
        string url = "file://" + Application.dataPath + "/StreamingAssets/";

        if (Application.platform == RuntimePlatform.Android)
        {
            url = "jar:file://" + Application.dataPath + "!/assets/";
        }
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            url = "file://" + Application.dataPath + "/Raw/";
        }

        // Each new download gets its own GameObject carrying a LoadAssetBundle component, named
        // after the key.
        GameObject go = new GameObject();
        go.name = "Loading - " + key;
        LoadAssetBundle loadAssetBundle = (LoadAssetBundle)go.AddComponent(typeof(LoadAssetBundle));

        WWW www = loadAssetBundle.GetWww(url + key);

        AssetBundleWwws.Add(lowerKey, www);
        return www;
    }
}
