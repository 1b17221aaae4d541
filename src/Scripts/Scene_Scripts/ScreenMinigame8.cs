/*
 * Runs minigame 8, a grid of 70 tiles the player clicks to turn until every one is upright. Awake
 * adds the shared UI panels, cursor, fade and music; Start calls CreateLevel, which binds the
 * scene tiles, randomizes them, loads textures and shows the intro dialog. Each frame Update lets
 * an open dialog run alone, then LogicMinigame handles hover and clicks and LogicFinished watches
 * for a solved grid. Solving calls CreateFinishedParticle, whose timers dismiss the victory panel
 * after 3 seconds and fade out to ScreenGame after 8.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScreenMinigame8 : MonoBehaviour {
    private const int NUM_HORIZONTAL = 10;
    private const int NUM_VERTICAL = 7;
    /// <summary>
    /// Screen position of the top-left tile's centre; tiles are 64 pixels apart and Y is later
    /// flipped against a 640-pixel height.
    /// </summary>
    private const float START_X = 198;
    private const float START_Y = 125;

    public GameObject Image;
    public GameObject Grid;

    /// <summary>
    /// Non-null once the puzzle is solved; it blocks further input and completion checks, and its
    /// end starts FadeToExit.
    /// </summary>
    private Timer finishedTimer = null;
    private Timer FadeToExit = null;
    /// <summary>
    /// Created once a dialog's OK is pressed; when it runs out the skip button is shown.
    /// </summary>
    private Timer SkipPuzzleTimer = null;
    private Timer victoryTimer = null;

    private ArrayList listPieces = new ArrayList();
    /// <summary>
    /// The tile under the pointer this frame; mouseOverObjectGlow is the tile whose glow object is
    /// currently shown.
    /// </summary>
    public Minigame8Piece mouseOverObject = null;
    public Minigame8Piece mouseOverObjectGlow = null;

    public GameObject PrefabParticleMinigameFinished;
    public GameObject GoSkipButton;

    // World materials
    public Material materialMinigameBackground1;
    public Material materialMinigame8Grid;
    public Material materialMinigame8Image;
    public Material materialMinigame8;
    public Material materialMinigame8Glow;

    /* Every time the game quits, save the player's data, BEFORE Unity completely quits */
    void OnApplicationQuit() {
        Globals.Save(false);
        Globals.OnApplicationQuitCheck();
    }

    void Awake() {
        // The setup below runs only when Admin reports the game start as loaded; otherwise Start
        // also does nothing.
        Admin.CheckGameStart(Application.loadedLevelName);
        if (Admin.GameStartLoaded) {
            // Add new panels to the scene
            Transform panelParent = GameObject.Find("UIPanelManager").transform;

            GameObject go = null;
            go = (GameObject)Instantiate(Admin.PrefabPanelCredits);
            go.transform.parent = panelParent;
            // Instantiate appends "(Clone)" to names; removing it lets later code find and bring
            // in the panels by their plain names.
            go.name = go.name.Replace("(Clone)", "");

            go = (GameObject)Instantiate(Admin.PrefabPanelOptions);
            go.transform.parent = panelParent;
            go.name = go.name.Replace("(Clone)", "");

            go = (GameObject)Instantiate(Admin.PrefabPanelHelp);
            go.transform.parent = panelParent;
            go.name = go.name.Replace("(Clone)", "");

            go = (GameObject)Instantiate(Admin.PrefabPanelGameMenu);
            go.transform.parent = panelParent;
            go.name = go.name.Replace("(Clone)", "");

            // Add victory panel last
            go = (GameObject)Instantiate(Admin.PrefabPanelVictory);
            go.transform.parent = panelParent;
            go.name = go.name.Replace("(Clone)", "");

            // Create the mouse cursor
            Globals.CreateMouseCursor(8);

            Globals.StartBlackBehindFade("BlackFadeObjectStart", false, false,
                        -8.5f, 0.0f, 1.0f, 8, 1f, 0f);

            Admin.SoundCore.StopEverything();
            List<string> miniList = new List<string>();
            miniList.Clear();
            miniList.Add("adventure_forest");
            miniList.Add("adventure_outside_cave");
            miniList.Add("adventure_outside_tower");
            miniList.Add("adventure_secret_room");
            miniList.Add("creepy_inside_house");
            miniList.Add("creepy_inside_ship");
            miniList.Add("creepy_kitchen");
            miniList.Add("creepy_library");
            miniList.Add("creepy_witch_house");
            miniList.Add("mystery_cave");
            miniList.Add("mystery_mask");
            miniList.Add("mystery_museum");
            miniList.Add("mystery_mystical_room");
            miniList.Add("mystery_temple");
            miniList.Add("peaceful_beach");
            miniList.Add("peaceful_captains_cabin");
            miniList.Add("peaceful_docks");
            miniList.Add("peaceful_living_room");
            miniList.Add("peaceful_river");
            miniList.Add("peaceful_ship_deck");
            miniList.Add("pleasant_fountain");
            miniList.Add("pleasant_gate");
            miniList.Add("pleasant_market");
            miniList.Add("pleasant_pirate_bar");
            miniList.Add("really_scary_boathouse");
            miniList.Add("really_scary_ghostship");
            miniList.Add("really_scary_hidden_loft");
            miniList.Add("really_scary_hidden_room");
            miniList.Add("really_scary_prison");

            Admin.SoundCore.PlayMusicList(miniList, false, 1f);
            // The skip button stays hidden until SkipPuzzleTimer runs out.
            GoSkipButton.SetActiveRecursively(false);

            Globals.SetLocalizationTextMinigame();
        }
    }

    // Use this for initialization
    void Start() {
        if (Admin.GameStartLoaded) {
            Globals.SetUiManagerToTouchpad();

            CreateLevel();

            Globals.SetAllButtonsClickSound();
        }
    }

    // Update is called once per frame
    void Update() {
        Admin.LogicDebug();

        // Don't allow logic while showing the game dialog
        if (Admin.CurrentGameDialog != null) {
            // While a dialog is up it gets the frame and all puzzle logic is skipped, so the skip
            // timer also does not tick until the dialog is gone.
            Admin.CurrentGameDialog.Update();

            // Have player wait 60 seconds before skipping the puzzle
            if (Admin.CurrentGameDialog != null && Admin.CurrentGameDialog.HasPressedOK && SkipPuzzleTimer == null) {
                SkipPuzzleTimer = new Timer(Globals.SKIP_PUZZLE_WAIT);
                SkipPuzzleTimer.Start();
            }

            return;
        }

        if (SkipPuzzleTimer != null) {
            SkipPuzzleTimer.Update();
            if (SkipPuzzleTimer.Finished) {
                SkipPuzzleTimer = null;

                GoSkipButton.SetActiveRecursively(true);
            }
        }

        LogicMinigame();
        LogicFinished();

        UpdateKeys();
    }

    public void UpdateKeys() {
        #region KeyCode

        // Did the player press the back button?
        if (Input.GetKeyUp(KeyCode.Escape)) {
            GameObject menuObj = GameObject.Find("PanelGameMenuUI");
            // Escape routes to the game menu panel's exit action only when that panel object
            // exists in the scene.
            if (menuObj != null) {
                PanelGameMenuUI menuUIScript = menuObj.GetComponent<PanelGameMenuUI>();
                if (menuUIScript != null) {
                    menuUIScript.ButtonExit();
                }
            }
        }

        // Did player press menu button?
        if (Input.GetKeyUp(KeyCode.Menu)) {
            // Goes through the same checks as the on-screen menu button.
            ButtonMenu();
        }

        #endregion
    }

    private void CompleteMinigame() {
        // Used by the skip button: setting every tile to 0 degrees makes the next LogicFinished
        // pass see a solved grid and start the normal ending.
        foreach (Minigame8Piece piece in listPieces) {
            piece.gameObject.transform.localEulerAngles = new Vector3(0, 0, 0);
            piece.Rotation = 0;
        }
    }

    private void LogicMinigame() {
        // No hovering or turning while the game menu is open or after the grid is solved.
        if (Admin.IsShowingMenu || finishedTimer != null) {
            return;
        }

        mouseOverObject = null;

        // If the pointer is over a tile, any shown glow is switched off and cleared; it is
        // switched back on below, so the glow follows the pointer from tile to tile. Should two
        // rectangles report a hit, the later tile in the list wins.
        foreach (Minigame8Piece piece in listPieces) {
            if (piece.IsMouseOver()) {
                if (mouseOverObjectGlow != null) {
                    if (mouseOverObjectGlow.gameObjectMO != null)
                        mouseOverObjectGlow.gameObjectMO.active = false;
                    mouseOverObjectGlow = null;
                }

                mouseOverObject = piece;
                if (Input.GetMouseButtonDown(0)) {
                    // Clicks during a tile's quarter-second turn are ignored, so a tile turns at
                    // most one step per animation.
                    if (piece.animateRotation == null ||
                        (piece.animateRotation != null && !piece.animateRotation.running)) {

                        piece.NextRotation();
                        Admin.SoundCore.PlaySound(Admin.SoundCore.SoundRotatePiece);
                    }
                }
            }
        }

        if (mouseOverObject != null) {
            if (mouseOverObjectGlow == null) {
                mouseOverObjectGlow = mouseOverObject;

                if (mouseOverObjectGlow.gameObjectMO != null)
                    mouseOverObjectGlow.gameObjectMO.active = true;

                // The glow is drawn fully opaque white.
                PackedSprite sprite = (PackedSprite)mouseOverObjectGlow.gameObjectMO.GetComponent("PackedSprite");
                sprite.SetColor(new Color(1f, 1f, 1f, 1f));
            }
        }
        else if (mouseOverObjectGlow != null) {
            if (mouseOverObjectGlow.gameObjectMO != null)
                mouseOverObjectGlow.gameObjectMO.active = false;

            mouseOverObjectGlow = null;
        }
    }

    private void LogicFinished() {
        // FadeToExit is the last step: after its one second the dialog is cleared, running
        // animations are ended, Admin.NextStoryScreen is called, and ScreenGame is loaded unless a
        // level load is already in progress.
        if (FadeToExit != null) {
            FadeToExit.Update();
            if (FadeToExit.Finished) {
                FadeToExit = null;

                Admin.CurrentGameDialog = null;

                EZAnimator.instance.EndAll();
                Admin.NextStoryScreen(false);

                if (Application.isLoadingLevel == false) {
                    Admin.LoadAssets = null;

                    // Load the screen
                    Globals.LoadGotoScreen("ScreenGame");
                }
            }
        }

        if (finishedTimer == null) {
            // Check to see if we have finished everything
            bool finished = true;

            // An empty list never counts as solved, so nothing finishes before CreateLevel has
            // added tiles.
            if (listPieces.Count == 0) {
                finished = false;
            }
            else {
                foreach (Minigame8Piece piece in listPieces) {
                    Vector3 vecRot = piece.gameObject.transform.localEulerAngles;
                    // The solved test reads the tile's actual z angle, not Rotation. Euler angles
                    // are floats after animation, so the angle is rounded first: 359.9997 rounds
                    // to 360, and 360 % 360 is 0, which counts as upright.
                    if ((int)System.Math.Round(vecRot.z) % 360 != 0) {
                        finished = false;
                        break;
                    }
                }
            }

            // Start the particle finished timer
            if (finished) {
                CreateFinishedParticle();
            }
        }
        else {
            // Once the 8-second timer ends, the black fade starts, music, environment and
            // sweetener sound are stopped, and the 1-second FadeToExit begins.
            finishedTimer.Update();
            if (finishedTimer.Finished) {
                if (FadeToExit == null) {
                    FadeToExit = new Timer(1);
                    FadeToExit.Start();

                    Globals.StartBlackBehindFade("BlackFadeObjectStart", true, false,
                                                -8.5f, 0.0f, 1.0f, 8, 1f, 0f);

                    Admin.SoundCore.StopMusic(true, 0.75f);
                    Admin.SoundCore.StopEnvironment(true, 0.75f);
                    Admin.SoundCore.StopSweetener(true, 0.75f);
                }
            }
        }

        // Three seconds after solving, the current panel is dismissed forwards and another black
        // fade starts.
        if (victoryTimer != null) {
            victoryTimer.Update();
            if (victoryTimer.Finished) {
                UIPanelManager panelManager = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
                panelManager.Dismiss(UIPanelManager.MENU_DIRECTION.Forwards);

                Globals.StartBlackBehindFade("BlackFadeObject", true, true,
                                2.5f, 0.6f, 0f, 0, 1f, 0f);

                victoryTimer = null;
            }
        }
    }

    public void CreateFinishedParticle() {
        // Show everything for 8 seconds
        finishedTimer = new Timer(8);
        finishedTimer.Start();

        UIButton buttonMenu = (UIButton)GameObject.Find("ButtonMenu").GetComponent("UIButton");
        // The menu button and, when present, the skip button are disabled so neither can interrupt
        // the ending.
        buttonMenu.controlIsEnabled = false;
        GameObject goSkip = GameObject.Find("ButtonSkip");
        if (goSkip != null) {
            buttonMenu = (UIButton)goSkip.GetComponent("UIButton");
            buttonMenu.controlIsEnabled = false;
        }

        // Create the particle object
        Instantiate(PrefabParticleMinigameFinished);

        // The tiles and grid are hidden and the whole picture is shown in their place, then scaled
        // up by 6 percent after a 3-second delay.
        foreach (Minigame8Piece piece in listPieces) {
            piece.gameObject.SetActiveRecursively(false);
        }

        Grid.active = false;
        Image.active = true;

        AnimateScale.Do(Image, EZAnimation.ANIM_MODE.FromTo, new Vector3(1, 1, 1), new Vector3(1.06f, 1.06f, 1),
                        EZAnimation.linear, 5f / Time.timeScale, 3f, null, null);

        Admin.SoundCore.PlaySound(Admin.SoundCore.SoundPuzzleDone);

        GameObject goPanelVictory = GameObject.Find("PanelVictory");
        // The victory panel is moved to layer 8, the same layer the game menu is placed on, before
        // being brought in.
        Globals.SetGameObjectAndChildrenLayer(goPanelVictory.transform, 8);

        UIPanelManager panelManager = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
        panelManager.BringIn("PanelVictory");

        Globals.StartBlackBehindFade("BlackFadeObject", true, true,
                                2.5f, 0.0f, 0.6f, 0, 1f, 0f);

        // Show the victory 3 seconds after the particle
        victoryTimer = new Timer(3f);
        victoryTimer.Start();
    }

    public void CreateLevel() {
        int number = 1;
        // Tiles are visited row by row, top to bottom, numbered 1 to 70 to match scene objects
        // M8-01 to M8-70; PadLeft gives the two-digit form.
        for (int y = 0; y < NUM_VERTICAL; ++y) {
            for (int x = 0; x < NUM_HORIZONTAL; ++x) {
                Minigame8Piece piece = new Minigame8Piece();
                piece.gameObject = GameObject.Find("M8-" + number.ToString().PadLeft(2, '0'));
                // TileMO is the hover glow child, hidden until the pointer is over the tile.
                piece.gameObjectMO = piece.gameObject.transform.FindChild("TileMO").gameObject;
                piece.gameObjectMO.active = false;

                piece.X = START_X + (x * 64);
                // Y is flipped so rows count up from the bottom, as mouse coordinates do. Example:
                // x 9, y 6 gives X 198 + 576 = 774 and Y 640 - (125 + 384) = 131.
                piece.Y = (640 - (START_Y + (y * 64)));

                piece.SetRandomRotation();

                listPieces.Add(piece);

                ++number;
            }
        }

        // Set Textures
        materialMinigameBackground1.mainTexture = (Texture2D)Admin.GetAssetBundle("Textures/MinigameBackground1.unity3d").assetBundle.mainAsset;
        materialMinigame8Grid.mainTexture = (Texture2D)Admin.GetAssetBundle("Textures/Minigame8Grid.unity3d").assetBundle.mainAsset;
        materialMinigame8Image.mainTexture = (Texture2D)Admin.GetAssetBundle("Textures/Minigame8Image.unity3d").assetBundle.mainAsset;
        materialMinigame8.mainTexture = (Texture2D)Admin.GetAssetBundle("Textures/Minigame8.unity3d").assetBundle.mainAsset;
        materialMinigame8Glow.mainTexture = (Texture2D)Admin.GetAssetBundle("Textures/Minigame8Glow.unity3d").assetBundle.mainAsset;

        // Update waits on this dialog; pressing its OK starts the skip countdown.
        Admin.ShowDialog("m08-s", false, false, string.Empty, 0f);
    }

    void ButtonSkip() {
        UIPanelManager panelManager = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
        // Skipping is refused while a dialog is up, or while a panel is shown before the grid is
        // solved.
        if (finishedTimer == null && panelManager.CurrentPanel != null) {
            return;
        }

        if (Admin.CurrentGameDialog != null) {
            return;
        }

        CompleteMinigame();
    }

    void ButtonMenu() {
        UIPanelManager panelManager = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
        // The menu cannot open during the ending, over another panel or over a dialog.
        if (finishedTimer != null || panelManager.CurrentPanel != null) {
            return;
        }

        if (Admin.CurrentGameDialog != null) {
            return;
        }

        UIButton buttonMenu = (UIButton)GameObject.Find("ButtonMenu").GetComponent("UIButton");
        buttonMenu.controlIsEnabled = false;

        panelManager.BringIn("PanelGameMenu");
        Globals.StartBlackBehindFade("BlackFadeObject", true, true,
                                2.5f, 0.0f, 0.6f, 0, 1f, 0f);

        // Setting IsShowingMenu stops LogicMinigame from handling hover and clicks.
        Admin.IsShowingMenu = true;

        // Move it to camera layer 8
        GameObject goPanelGameMenu = GameObject.Find("PanelGameMenu");
        Globals.SetGameObjectAndChildrenLayer(goPanelGameMenu.transform, 8);
    }
}
