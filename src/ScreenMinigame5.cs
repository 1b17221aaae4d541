/*
 * Runs a puzzle of six rotating circles. Awake builds the UI panels, textures and music, and Start
 * gathers the circles at fixed starting angles and opens the intro dialog. Update then drives the
 * scene each frame: a click turns one circle by -90 degrees, and LogicFinished checks whether all
 * circles share one z angle. Once solved, it chains finishedTimer, then FadeToExit, into loading
 * the next story screen, while victoryTimer hides the victory panel. The Timer fields act as phase
 * flags, where null means that phase is not running.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class ScreenMinigame5 : MonoBehaviour
{
    public GameObject PrefabParticleMinigameFinished;
    public GameObject GoSkipButton;
    public Material materialPieces;
    public Material materialMinigame5Background;
    public Material materialMinigame5BackgroundOver;

    /// <summary>
    /// Non-null while a click rotation plays; LogicMinigame accepts no new click until it expires.
    /// </summary>
    private Timer rotateTimer;
    /// <summary>
    /// Set once the puzzle is solved; while non-null, LogicMinigame ignores input, ButtonMenu
    /// refuses to open, and the solve check is no longer run.
    /// </summary>
    private Timer finishedTimer;
    private Timer FadeToExit;
    /// <summary>
    /// Started when the dialog reports OK; when it finishes, Update shows GoSkipButton and clears
    /// this field.
    /// </summary>
    private Timer SkipPuzzleTimer;
    /// <summary>
    /// Runs for three seconds after solving, then dismisses the victory panel and removes the
    /// dimming.
    /// </summary>
    private Timer victoryTimer;

    /// <summary>
    /// Filled in Start in the order Circle6 to Circle1; the solve check compares every entry
    /// against the first one's angle.
    /// </summary>
    ArrayList listCircles = new ArrayList();

    void OnApplicationQuit()
    {
        // save before quitting
        Globals.Save(false);
        Globals.OnApplicationQuitCheck();
    }

    void Awake()
    {
        // Every step of Awake and Start is guarded by GameStartLoaded, so if this check leaves it
        // false, no panels, textures or circles are set up.
        Admin.CheckGameStart(Application.loadedLevelName);

        if (Admin.GameStartLoaded)
        {
            // get UIPanelManager object
            Transform panelManager = GameObject.Find("UIPanelManager").transform;

            // get panels from principle UIPanelManager
            GameObject panelObject = null;
            // Each panel prefab is parented under UIPanelManager and "(Clone)" is stripped so
            // later lookups such as GameObject.Find("PanelVictory") and "PanelGameMenu" match the
            // plain names.
            panelObject = (GameObject)Instantiate(Admin.PrefabPanelCredits);
            panelObject.transform.parent = panelManager;
            panelObject.name = panelObject.name.Replace("(Clone)", string.Empty);

            panelObject = (GameObject)Instantiate(Admin.PrefabPanelOptions);
            panelObject.transform.parent = panelManager;
            panelObject.name = panelObject.name.Replace("(Clone)", string.Empty);

            panelObject = (GameObject)Instantiate(Admin.PrefabPanelHelp);
            panelObject.transform.parent = panelManager;
            panelObject.name = panelObject.name.Replace("(Clone)", string.Empty);

            panelObject = (GameObject)Instantiate(Admin.PrefabPanelGameMenu);
            panelObject.transform.parent = panelManager;
            panelObject.name = panelObject.name.Replace("(Clone)", string.Empty);
            
            panelObject = (GameObject)Instantiate(Admin.PrefabPanelVictory);
            panelObject.transform.parent = panelManager;
            panelObject.name = panelObject.name.Replace("(Clone)", string.Empty);

            // The textures come from asset bundles and are assigned to the shared materials, so
            // every renderer using these materials picks them up.
            materialPieces.mainTexture = (Texture2D)Admin.GetAssetBundle("Textures/minigame5.unity3d").assetBundle.mainAsset;
            materialMinigame5Background.mainTexture = (Texture2D)Admin.GetAssetBundle("Textures/Minigame5Background.unity3d").assetBundle.mainAsset;
            materialMinigame5BackgroundOver.mainTexture = (Texture2D)Admin.GetAssetBundle("Textures/Minigame5BackgroundOver.unity3d").assetBundle.mainAsset;

            // create mouse cursor
            Globals.CreateMouseCursor(8);
            // start fade
            Globals.StartBlackBehindFade("BlackFadeObjectStart", false, false, -8.5f, 0, 1, 8, 1, 0);
            // stop sounds

            Admin.SoundCore.StopEverything();

            // music
            List<string> listMusic = new List<string>();
            listMusic.Clear();
            listMusic.Add("adventure_forest");
            listMusic.Add("adventure_outside_cave");
            listMusic.Add("adventure_outside_tower");
            listMusic.Add("adventure_secret_room");
            listMusic.Add("creepy_inside_house");
            listMusic.Add("creepy_inside_ship");
            listMusic.Add("creepy_kitchen");
            listMusic.Add("creepy_library");
            listMusic.Add("creepy_witch_house");
            listMusic.Add("mystery_cave");
            listMusic.Add("mystery_mask");
            listMusic.Add("mystery_museum");
            listMusic.Add("mystery_mystical_room");
            listMusic.Add("mystery_temple");
            listMusic.Add("peaceful_beach");
            listMusic.Add("peaceful_captains_cabin");
            listMusic.Add("peaceful_docks");
            listMusic.Add("peaceful_living_room");
            listMusic.Add("peaceful_river");
            listMusic.Add("peaceful_ship_deck");
            listMusic.Add("pleasant_fountain");
            listMusic.Add("pleasant_gate");
            listMusic.Add("pleasant_market");
            listMusic.Add("pleasant_pirate_bar");
            listMusic.Add("really_scary_boathouse");
            listMusic.Add("really_scary_ghostship");
            listMusic.Add("really_scary_hidden_loft");
            listMusic.Add("really_scary_hidden_room");
            listMusic.Add("really_scary_prison");
            Admin.SoundCore.PlayMusicList(listMusic, false, 1.0f);

            //Show Skip Button after 1 minute 
            GoSkipButton.SetActiveRecursively(false);


            // fix fonts to minigame camera
            Globals.SetLocalizationTextMinigame();
        }
    }

    void Start()
    {
        if (Admin.GameStartLoaded)
        {
            // check mode and rotate ui manager
            Globals.SetUiManagerToTouchpad();

            //list with circle
            GameObject circle = null;
            // Starting z angles are 0, 270, 180, 0, 270 and 90; each click subtracts 90. For
            // example, Circle5 goes 270 → 180 → 90 → 0 in three clicks, Circle1 reaches 0 in one,
            // and Circle4 in two.
            circle = GameObject.Find("Circle6");
            circle.transform.localEulerAngles = new Vector3(0, 0, 0);
            listCircles.Add(circle);
            circle = GameObject.Find("Circle5");
            circle.transform.localEulerAngles = new Vector3(0, 0, 270);
            listCircles.Add(circle);
            circle = GameObject.Find("Circle4");
            circle.transform.localEulerAngles = new Vector3(0, 0, 180);
            listCircles.Add(circle);
            circle = GameObject.Find("Circle3");
            circle.transform.localEulerAngles = new Vector3(0, 0, 0);
            listCircles.Add(circle);
            circle = GameObject.Find("Circle2");
            circle.transform.localEulerAngles = new Vector3(0, 0, 270);
            listCircles.Add(circle);
            circle = GameObject.Find("Circle1");
            circle.transform.localEulerAngles = new Vector3(0, 0, 90);
            listCircles.Add(circle);

            // ask for dialog
            Admin.ShowDialog("m05-s", false, false, string.Empty, 0);

            // set all buttons to change cursos and toque sound
            Globals.SetAllButtonsClickSound();
        }
    }

    void Update()
    {
        // check Debug keys
        Admin.LogicDebug();

        // check if showing dialog
        if (Admin.CurrentGameDialog != null)
        {
            // The dialog is re-checked for null after its Update, since that call may clear
            // Admin.CurrentGameDialog.
            Admin.CurrentGameDialog.Update();

            if (Admin.CurrentGameDialog != null && Admin.CurrentGameDialog.HasPressedOK &&
                SkipPuzzleTimer == null)
            {
                SkipPuzzleTimer = new Timer(Globals.SKIP_PUZZLE_WAIT);
                SkipPuzzleTimer.Start();
            }
 
            return;
        }

        //Skip minigame
        if (SkipPuzzleTimer != null)
        {
            SkipPuzzleTimer.Update();
            if (SkipPuzzleTimer.Finished)
            {
                SkipPuzzleTimer = null;
                GoSkipButton.SetActiveRecursively(true);
            }
        }

        // Input runs before the finish check, so a rotation clicked this frame is seen by the
        // solve test from the next frames on.
        LogicMinigame();

        LogicFinished();

        UpdateKeys();
    }

    public void UpdateKeys()
    {
        // GameObject.Find returns only active objects, so Escape acts only while the game menu
        // panel is active.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            GameObject go = GameObject.Find("PanelGameMenuUI");

            if (go != null)
            {
                PanelGameMenuUI pgmUI = go.GetComponent<PanelGameMenuUI>();

                if (pgmUI != null)
                {
                    pgmUI.ButtonExit();
                }
            }
        }

        // The Menu key goes through the same guards as the on-screen menu button.
        if (Input.GetKeyUp(KeyCode.Menu))
        {
            ButtonMenu();
        }
    }

    /// <summary>
    /// Setting every circle to 0 makes all angles equal, so LogicFinished treats the puzzle as
    /// solved on the next frame.
    /// </summary>
    private void CompleteMinigame()
    {
        foreach (GameObject go in listCircles)
        {
            go.transform.localEulerAngles = new Vector3(0, 0, 0);
        }
    }

    private void LogicMinigame()
    {
        if (Admin.IsShowingMenu || finishedTimer != null)
        {
            return;
        }

        // A click is taken only when no rotation is running; the 0.5 s timer matches the 0.5 s
        // animation, so each turn ends on a multiple of 90 before the next one starts.
        if (rotateTimer == null && Input.GetMouseButtonDown(0))
        {
            CheckObjectsClick(Input.mousePosition.x, Input.mousePosition.y);
        }

        if (rotateTimer != null)
        {
            rotateTimer.Update();
            if (rotateTimer.Finished)
            {
                rotateTimer = null;
            }
        }
    }

    private void LogicFinished()
    {
        // FadeToExit runs for one second after finishedTimer ends. When it finishes, it clears the
        // dialog and animations, advances the story, and loads ScreenGame unless a level load is
        // already under way.
        if (FadeToExit != null)
        {
            FadeToExit.Update();
            if (FadeToExit.Finished)
            {
                FadeToExit = null;

                // clear dialog
                Admin.CurrentGameDialog = null;

                // stop animations ... very important
                EZAnimator.instance.EndAll();

                Admin.NextStoryScreen(false);

                if (!Application.isLoadingLevel)
                {
                    Admin.LoadAssets = null;
                    Globals.LoadGotoScreen("ScreenGame");
                }
            }
        }

        if (finishedTimer == null)
        {
            bool goodRotation = true;
            int rotationInit = -1;

            // An empty list counts as unsolved, so a scene whose Start skipped setup never
            // triggers victory.
            if(listCircles.Count == 0)
            {
                goodRotation = false;
            }
            else
            {
                foreach (GameObject go in listCircles)
                {
                    if (rotationInit == -1)
                    {
                        // Angles read back as floats such as 269.9998 or 359.9997; rounding then
                        // taking % 360 maps 359.9997 to 360 and then to 0, so it matches a circle
                        // at 0.
                        rotationInit = (int)Math.Round(go.transform.localEulerAngles.z) % 360;
                    }

                    // The x and y angles are truncated to int and must be zero, and every circle's
                    // z must match the first circle's z.
                    if ((int)go.transform.localEulerAngles.x != 0 || 
                        (int)go.transform.localEulerAngles.y != 0 || 
                        (int)Math.Round(go.transform.localEulerAngles.z) % 360 != rotationInit)
                    {
                        goodRotation = false;
                        break;
                    }
                }
            }

            if (goodRotation)
            {
                // Once finishedTimer is set, later frames take the else branch instead of
                // re-testing the circles.
                finishedTimer = new Timer(Globals.MINIGAME_FINISHED_LENGTH);
                finishedTimer.Start();

                // The menu button and, if it is active, the skip button are disabled so neither
                // can act during the victory sequence.
                UIButton button = (UIButton)GameObject.Find("ButtonMenu").GetComponent("UIButton");
                button.controlIsEnabled = false;

                GameObject goSkip = GameObject.Find("ButtonSkip");
                if (goSkip != null)
                {
                    button = (UIButton)goSkip.GetComponent("UIButton");
                    button.controlIsEnabled = false;
                }

                Admin.SoundCore.PlaySound(Admin.SoundCore.SoundPuzzleDone);

                //Victory
                GameObject goVictory = GameObject.Find("PanelVictory");
                // The victory panel is moved to layer 8, the same layer ButtonMenu gives the game
                // menu panel.
                Globals.SetGameObjectAndChildrenLayer(goVictory.transform, 8);
                UIPanelManager panelManager = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
                panelManager.BringIn("PanelVictory");

                // create fade black in front of the minigame camera behind ui.
                Globals.StartBlackBehindFade("BlackFadeObject", true, true, 2.5f, 0, 0.6f, 0, 1, 0);

                // victoryTimer runs alongside finishedTimer and dismisses the victory panel after
                // three seconds.
                victoryTimer = new Timer(3.0f);
                victoryTimer.Start();
            }
        }
        else
        {
            finishedTimer.Update();

            if (finishedTimer.Finished)
            {
                // finishedTimer stays Finished on every later frame, so this null check keeps the
                // exit fade and sound fades from restarting each frame.
                if (FadeToExit == null)
                {
                    FadeToExit = new Timer(1);
                    FadeToExit.Start();

                    Globals.StartBlackBehindFade("BlackFadeObjectStart", true, false, -8.5f, 0, 1, 8, 1, 0);
                    Admin.SoundCore.StopMusic(true, 0.75f);
                    Admin.SoundCore.StopEnvironment(true, 0.75f);
                    Admin.SoundCore.StopSweetener(true, 0.75f);
                }
            }
        }

        if (victoryTimer != null)
        {
            victoryTimer.Update();
            if (victoryTimer.Finished)
            {
                UIPanelManager panelManager = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
                // Dismissing the victory panel is paired with the fade below, which reverses the
                // earlier 0 to 0.6 dimming back to 0.
                panelManager.Dismiss(UIPanelManager.MENU_DIRECTION.Forwards);

                // create fade black in front of the minigame camera behind ui.
                Globals.StartBlackBehindFade("BlackFadeObject", true, true, 2.5f, 0.6f, 0, 0, 1, 0);

                victoryTimer = null;
            }
        }
    }

    /// <summary>
    /// Converts the mouse to a world point and rotates the first circle, in list order, whose
    /// centre is closer than half its sprite width times 1.12. For example, a width of 4 gives a
    /// radius of 2.24. The distance is three-dimensional, so any z gap between that point and the
    /// circle adds to it. The method returns false when no circle is hit.
    /// </summary>
    public bool CheckObjectsClick(float theX, float theY)
    {
        bool checkClick = false;

        foreach (GameObject go in listCircles)
        {
            if (go != null)
            {
                Sprite spriteObject = (Sprite)go.GetComponent("Sprite");

                //Get position in worldPoint
                Vector3 mousePosXY = Camera.main.ScreenToWorldPoint(Input.mousePosition);

                if (Vector3.Distance(mousePosXY, go.transform.position) < (spriteObject.width / 2) * 1.12f)
                {
                    // A relative rotation of -90 degrees on z, linear over 0.5 s, with the
                    // rotateTimer below lasting the same time.
                    AnimateRotation.Do(go, EZAnimation.ANIM_MODE.By, new Vector3(0, 0, -90), EZAnimation.linear, 0.5f, 0, null, null);
                    rotateTimer = new Timer(0.5f);
                    rotateTimer.Start();
                    Admin.SoundCore.PlaySound(Admin.SoundCore.SoundRotateWheel);

                    return true;
                }
            }
        }

        return checkClick;
    }

    void ButtonSkip()
    {
        UIPanelManager panelManager = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
        // Before the puzzle is solved, the skip does nothing while any panel is current; it is
        // also refused while a dialog is showing.
        if (finishedTimer == null && panelManager.CurrentPanel != null)
        {
            return;
        }

        // check if showing dialog
        if (Admin.CurrentGameDialog != null)
        {
            return;
        }

        // Snaps every circle to 0, so the normal solve check on the next frame runs the victory
        // sequence.
        CompleteMinigame();
    }

    void ButtonMenu()
    {
        UIPanelManager panelManager = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
        // make sure we're not up
        if (finishedTimer != null || (rotateTimer == null && panelManager.CurrentPanel != null))
        {
            return;
        }

        // check if showing dialog
        if (Admin.CurrentGameDialog != null)
        {
            return;
        }

        UIButton button = (UIButton)GameObject.Find("ButtonMenu").GetComponent("UIButton");
        // The menu button is disabled while the menu panel is up.
        button.controlIsEnabled = false;

        // Admin.IsShowingMenu, set just below, makes LogicMinigame ignore clicks while the menu is
        // open.
        panelManager.BringIn("PanelGameMenu");

        // create fade black in front of the minigame camera behind ui.
        Globals.StartBlackBehindFade("BlackFadeObject", true, true, 2.5f, 0, 0.6f, 0, 1, 0);
        // is showing menu...
        Admin.IsShowingMenu = true;

        // set layer to minigame camera layer
        GameObject panelMenu = GameObject.Find("PanelGameMenu");
        // Layer 8 puts the menu panel on the same layer used for the victory panel.
        Globals.SetGameObjectAndChildrenLayer(panelMenu.transform, 8);
    }
}
