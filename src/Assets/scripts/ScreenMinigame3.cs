/*
 * Runs a riddle minigame: each of 24 scene objects carries a riddle text, one riddle is shown at a
 * time, and the player must click the matching object five times in a row to win. Awake builds the
 * UI panels and music, Start builds the riddle list and shows the first riddle, and Update drives
 * everything per frame through LogicMinigame, LogicFinished and UpdateKeys. A set of nullable
 * Timer fields acts as the state machine: a non-null timer means that phase is running, and
 * LogicMinigame ignores clicks while any of them runs. A wrong click clears the streak,
 * CorrectRiddle starts the finish sequence once five riddles have been answered, and LogicFinished
 * then fades out and loads the next story screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScreenMinigame3 : MonoBehaviour
{
    /// <summary>
    /// Length of the unbroken streak of correct answers needed to finish; CorrectRiddle compares
    /// usedRiddles.Count against it.
    /// </summary>
    private const int NUM_QUESTIONS = 5;
    public GameObject MessageObjectText;
    public GameObject PrefabParticleMinigameFinished;
    public GameObject GoSkipButton;
    public Material materialMinigame3Background;
    public Material materialMinigame3;
    public Material materialMinigame3Glow;
    private Minigame3Riddle currentRiddle;
    /// <summary>
    /// Riddle whose hover glow is currently lit at full alpha, or null when the pointer is over no
    /// riddle.
    /// </summary>
    private Minigame3Riddle mouseOverObjectGlow;
    /// <summary>
    /// Most recent picks, capped at 10 by NextRiddle and never cleared, so a riddle seen lately is
    /// not repeated even after a wrong answer resets the streak.
    /// </summary>
    private ArrayList previousRiddles = new ArrayList();
    /// <summary>
    /// All 24 riddles built in Start; it is only read after that.
    /// </summary>
    private ArrayList listRiddles = new ArrayList();
    /// <summary>
    /// Riddles in the current streak, including the one now shown; ClearRiddles empties it on a
    /// wrong answer, so progress restarts from zero.
    /// </summary>
    private ArrayList usedRiddles = new ArrayList();
    private Timer FadeinTimer;
    private Timer FadeoutTimer;
    private Timer WrongTimer;
    /// <summary>
    /// The correct riddle whose red glow is showing after a wrong click, kept until WrongTimer ends
    /// so its glow can be reset.
    /// </summary>
    private Minigame3Riddle wrongRiddle;
    private Timer rotateTimer;
    private Timer finishedTimer;
    private Timer FadeToExit;
    private Timer SkipPuzzleTimer;
    private Timer victoryTimer;

    public ScreenMinigame3()
    {
    }

    private void OnApplicationQuit()
    {
        // Saves progress before the application closes, then runs the global quit check.
        Globals.Save(false);
        Globals.OnApplicationQuitCheck();
    }

    private void Awake()
    {
        // Check if game started properly
        Admin.CheckGameStart(Application.loadedLevelName);
        
        // Everything below is skipped when the game was not started properly, and Start and Update
        // check the same flag.
        if (Admin.GameStartLoaded)
        {
            Transform parent = GameObject.Find("UIPanelManager").transform;
            GameObject panelObject = null;
            // Instantiate Credits Panel
            panelObject = (GameObject) UnityEngine.Object.Instantiate(Admin.PrefabPanelCredits);
            panelObject.transform.parent = parent;
            // Removing the "(Clone)" suffix lets the later GameObject.Find calls by name locate
            // these panel instances.
            panelObject.name = panelObject.name.Replace("(Clone)", string.Empty);

            // Instantiate Options Panel
            panelObject = (GameObject) UnityEngine.Object.Instantiate(Admin.PrefabPanelOptions);
            panelObject.transform.parent = parent;
            panelObject.name = panelObject.name.Replace("(Clone)", string.Empty);

            // Instantiate Help Panel
            panelObject = (GameObject) UnityEngine.Object.Instantiate(Admin.PrefabPanelHelp);
            panelObject.transform.parent = parent;
            panelObject.name = panelObject.name.Replace("(Clone)", string.Empty);

            // Instantiate Game Menu Panel
            panelObject = (GameObject) UnityEngine.Object.Instantiate(Admin.PrefabPanelGameMenu);
            panelObject.transform.parent = parent;
            panelObject.name = panelObject.name.Replace("(Clone)", string.Empty);

            // Instantiate Victory Panel
            panelObject = (GameObject)UnityEngine.Object.Instantiate(Admin.PrefabPanelVictory);
            panelObject.transform.parent = parent;
            panelObject.name = panelObject.name.Replace("(Clone)", string.Empty);

            Globals.CreateMouseCursor(8);
            Globals.StartBlackBehindFade("BlackFadeObjectStart", false, false, -8.5f, 0.0f, 1f, 8, 1f, 0.0f);		
            Admin.SoundCore.StopEverything();
            List<string> list = new List<string> ();
            list.Clear();
            list.Add("adventure_forest");
            list.Add("adventure_outside_cave");
            list.Add("adventure_outside_tower");
            list.Add("adventure_secret_room");
            list.Add("creepy_inside_house");
            list.Add("creepy_inside_ship");
            list.Add("creepy_kitchen");
            list.Add("creepy_library");
            list.Add("creepy_witch_house");
            list.Add("mystery_cave");
            list.Add("mystery_mask");
            list.Add("mystery_museum");
            list.Add("mystery_mystical_room");
            list.Add("mystery_temple");
            list.Add("peaceful_beach");
            list.Add("peaceful_captains_cabin");
            list.Add("peaceful_docks");
            list.Add("peaceful_living_room");
            list.Add("peaceful_river");
            list.Add("peaceful_ship_deck");
            list.Add("pleasant_fountain");
            list.Add("pleasant_gate");
            list.Add("pleasant_market");
            list.Add("pleasant_pirate_bar");
            list.Add("really_scary_boathouse");
            list.Add("really_scary_ghostship");
            list.Add("really_scary_hidden_loft");
            list.Add("really_scary_hidden_room");
            list.Add("really_scary_prison");
            Admin.SoundCore.PlayMusicList(list, false, 1f);
            // The skip button stays hidden until SkipPuzzleTimer in Update runs out after the
            // intro dialog is accepted.
            this.GoSkipButton.SetActiveRecursively(false);
            Globals.SetLocalizationTextMinigame();
        }
    }

    private void Start()
    {
        if (Admin.GameStartLoaded)
        {
            Globals.SetUiManagerToTouchpad();

            // Builds riddles 1 to 24; for index 7 the text key is "M3 - RIDDLE 7" and the scene
            // object is "Riddle07", because PadLeft pads the number to two digits.
            for (int index = 1; index <= 24; ++index)
            {
                Minigame3Riddle minigame3Riddle = new Minigame3Riddle();
                minigame3Riddle.Text = Admin.GameTextCore.GetText("M3 - RIDDLE " + index.ToString());
                minigame3Riddle.gameObject = GameObject.Find("Riddle" + index.ToString().PadLeft(2, '0'));
                // The "RiddleMO" child is the glow sprite used for hover, correct and wrong
                // feedback; it starts hidden.
                minigame3Riddle.glowGameObject = minigame3Riddle.gameObject.transform.FindChild("RiddleMO").gameObject;
                minigame3Riddle.glowGameObject.active = false;

                // The object's screen position is captured once here, scaled up by SCALE_UP, and
                // IsMouseOver scales it back down; later camera moves will not update X and Y.
                Vector3 v = Camera.main.WorldToScreenPoint(minigame3Riddle.gameObject.transform.position);
                minigame3Riddle.X = v.x * Globals.SCALE_UP;
                minigame3Riddle.Y = v.y * Globals.SCALE_UP;
                this.listRiddles.Add(minigame3Riddle);
            }
            // Picks and shows the first riddle before the intro dialog appears; clicks are ignored
            // until the dialog closes because Update returns early while it is open.
            this.NextRiddle();
            this.materialMinigame3Background.mainTexture = (Texture2D) Admin.GetAssetBundle("Textures/Minigame3Background.unity3d").assetBundle.mainAsset;
            this.materialMinigame3.mainTexture = (Texture2D) Admin.GetAssetBundle("Textures/Minigame3.unity3d").assetBundle.mainAsset;
            this.materialMinigame3Glow.mainTexture = (Texture2D) Admin.GetAssetBundle("Textures/Minigame3Glow.unity3d").assetBundle.mainAsset;
            Admin.ShowDialog("m03-s", false, false, string.Empty, 0f);
            Globals.SetAllButtonsClickSound();
        }
    }
    
    private void Update()
    {
        Admin.LogicDebug();

        // While a dialog is open only the dialog is updated; the return stops minigame logic,
        // finish logic and key handling for that frame.
        if (Admin.CurrentGameDialog != null)
        {
            Admin.CurrentGameDialog.Update();
            // The null test on SkipPuzzleTimer starts the skip delay only once, on the first frame
            // after OK is pressed.
            if (Admin.CurrentGameDialog != null && Admin.CurrentGameDialog.HasPressedOK && SkipPuzzleTimer == null)
            {
                SkipPuzzleTimer = new Timer(Globals.SKIP_PUZZLE_WAIT);
                SkipPuzzleTimer.Start();
            }
            return;
        }

        // When the skip delay ends the skip button is shown and the timer is nulled, so this
        // happens only once.
        if (SkipPuzzleTimer != null)
        {
            SkipPuzzleTimer.Update();
            if (SkipPuzzleTimer.Finished)
            {
                SkipPuzzleTimer = null;
                GoSkipButton.SetActiveRecursively(true);
            }
        }

        LogicMinigame();
        LogicFinished();
        UpdateKeys();
    }

    public void UpdateKeys()
    {
        #region Force Back to Menu
        // Escape exits through the game menu panel's ButtonExit, but only when that panel object
        // exists and has the component.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            GameObject menuPanel = GameObject.Find("PanelGameMenuUI");
            if (menuPanel != null)
            {
                PanelGameMenuUI panel = menuPanel.GetComponent<PanelGameMenuUI>();
                if (panel != null)
                {
                  panel.ButtonExit();
                }
            }
        }
        #endregion

        #region Back Key
        // The platform Menu key opens the in-game menu through ButtonMenu, which applies its own
        // guards.
        if (Input.GetKeyUp(KeyCode.Menu))
        {
            ButtonMenu();
        }
        #endregion

    }
    
    /// <summary>
    /// Answers five riddles in a row: each NextRiddle adds a riddle to usedRiddles and
    /// CorrectRiddle marks it, so on the fifth pass the count reaches NUM_QUESTIONS and the finish
    /// sequence starts.
    /// </summary>
    private void CompleteMinigame()
    {
        // Starting from an empty streak ensures exactly five passes are needed to reach the finish
        // count.
        ClearRiddles();

        for (int i = 0; i < NUM_QUESTIONS; i++)
        {
            NextRiddle();
            CorrectRiddle(currentRiddle);
        }

       // Each pass leaves fade timers running; nulling them keeps a finished FadeoutTimer from
       // calling NextRiddle again.
       FadeinTimer = null;
       FadeoutTimer = null; 
    }

    private void LogicMinigame()
    {
        // No input or fades are processed while the menu is open or after the finish sequence has
        // begun.
        if (Admin.IsShowingMenu || finishedTimer != null)
        {
            return;
        }

        // When the 2 second wrong-answer pause ends, the red fade is stopped and the glow is reset
        // to transparent, then StartFadeout hides the riddle text so a new riddle follows.
        if (WrongTimer != null)
        {
            WrongTimer.Update();
            if (WrongTimer.Finished)
            {
                WrongTimer = null;
                this.wrongRiddle.fadingGlowObject.End();
                this.wrongRiddle.fadingGlowObject.Clear();
                this.wrongRiddle.fadingGlowObject = null;
                PackedSprite ps = (PackedSprite)this.wrongRiddle.glowGameObject.GetComponent("PackedSprite");
                ps.SetColor(new Color(1.0f, 1.0f, 1.0f, 0.0f));
                wrongRiddle.glowGameObject.active = true;
                this.wrongRiddle = null;
                StartFadeout();
            }
        }

        if (FadeinTimer != null)
        {
            FadeinTimer.Update();
            if (FadeinTimer.Finished)
            {
                FadeinTimer = null;
            }
        }

        // A finished fade-out leads to the next riddle unless the minigame has finished; this is
        // how the game moves to the next riddle after every answer.
        if (FadeoutTimer != null)
        {
            FadeoutTimer.Update();
            if (FadeoutTimer.Finished)
            {
                FadeoutTimer = null;
                if (finishedTimer == null)
                {
                    NextRiddle();
                }
            }
        }

        // Find the mouseOverObject
        Minigame3Riddle mouseOverObject = null;
        // Only the first riddle under the pointer is used, because the mouseOverObject check skips
        // any later overlapping ones.
        foreach (Minigame3Riddle mgRiddle in listRiddles)
        {
            if (mgRiddle.IsMouseOver() && mouseOverObject == null)
            {
                // mouseOverObject is still null at this point, so any existing hover glow is
                // released on every frame a riddle is hovered and taken up again below; a glow
                // still running a fade is left visible.
                if (mouseOverObject != mgRiddle && mouseOverObjectGlow != null)
                {
                    if (mouseOverObjectGlow.fadingGlowObject == null)
                        mouseOverObjectGlow.glowGameObject.active = false;
                    mouseOverObjectGlow = null;
                }
                // Clicks count only when no wrong pause and no fade-in or fade-out is running, so
                // a click during a transition does nothing.
                if (WrongTimer == null && FadeinTimer == null && FadeoutTimer == null && Input.GetMouseButtonDown(0))
                {
                    if (mgRiddle == currentRiddle)
                    {
                        // Correct!
                        this.CorrectRiddle(mgRiddle);
                    }
                    else
                    {
                        // Wrong!
                        this.ClearRiddles();
                        this.WrongTimer = new Timer(2f);
                        this.WrongTimer.Start();
                        currentRiddle.glowGameObject.active = true;
                        PackedSprite ps = (PackedSprite)currentRiddle.glowGameObject.GetComponent("PackedSprite");
                        ps.SetColor(new Color(1.0f, 1.0f, 1.0f, 0.0f));
                        this.wrongRiddle = currentRiddle;
                        this.wrongRiddle.fadingGlowObject = FadeSprite.Do(ps, EZAnimation.ANIM_MODE.By, new Color(1.0f, 0.0f, 0.0f, 0.0f), new Color(1.0f, 0.0f, 0.0f, 1.0f), new EZAnimation.Interpolator(EZAnimation.linear), -0.5f, 0.0f, null, null);
                        Admin.SoundCore.PlaySound(Admin.SoundCore.SoundRiddleWrong);
                    }
                }
                mouseOverObject = mgRiddle;
            }
        }

        // Hovering gives the riddle a full-alpha white glow; when the pointer leaves all riddles,
        // the glow is hidden unless a fade animation still owns it.
        if (mouseOverObject != null)
        {
            if (mouseOverObjectGlow == null)
            {
                mouseOverObjectGlow = mouseOverObject;
                mouseOverObjectGlow.glowGameObject.active = true;
                PackedSprite ps = (PackedSprite)mouseOverObjectGlow.glowGameObject.GetComponent("PackedSprite");
                ps.SetColor(new Color(1.0f, 1.0f, 1.0f, 1.0f));
            }
        }
        else
        {
            if (mouseOverObjectGlow != null)
            {
                if (mouseOverObjectGlow.fadingGlowObject == null)
                    mouseOverObjectGlow.glowGameObject.active = false;
                mouseOverObjectGlow = null;
            }
        }
    }

    private void LogicFinished()
    {
        // After the 1 second exit fade, animations are ended and the dialog cleared before the
        // story moves on; ScreenGame is loaded only if NextStoryScreen did not already start a
        // level load.
        if (FadeToExit != null)
        {
            FadeToExit.Update();
            if (FadeToExit.Finished)
            {
                FadeToExit = null;

                // Setup clean before going to next level
                Admin.CurrentGameDialog = null;
                EZAnimator.instance.EndAll();

                // Load the proper next level
                Admin.NextStoryScreen(false);
                if (!Application.isLoadingLevel)
                {
                    Admin.LoadAssets = null;
                    Globals.LoadGotoScreen("ScreenGame");
                }
            }
        }
        // Once the finish delay ends, the exit fade starts a single time (guarded by FadeToExit
        // being null), together with a fade of black over the screen and music, environment and
        // sweetener sounds fading out over 0.75 seconds.
        if (finishedTimer != null)
        {
            finishedTimer.Update();

            if (finishedTimer.Finished)
            {
                if (FadeToExit == null)
                {
                    FadeToExit = new Timer(1f);
                    FadeToExit.Start();
                    Globals.StartBlackBehindFade("BlackFadeObjectStart", true, false, -8.5f, 0.0f, 1f, 8, 1f, 0.0f);
                    Admin.SoundCore.StopMusic(true, 0.75f);
                    Admin.SoundCore.StopEnvironment(true, 0.75f);
                    Admin.SoundCore.StopSweetener(true, 0.75f);
                }
            }
        }

        // Three seconds after the victory panel appears, it is dismissed and the dark overlay
        // behind it is faded away again.
        if (victoryTimer != null)
        {
            victoryTimer.Update ();
            if (victoryTimer.Finished)
            {
                UIPanelManager pm = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
                pm.Dismiss(UIPanelManager.MENU_DIRECTION.Forwards);
                Globals.StartBlackBehindFade("BlackFadeObject", true, true, 2.5f, 0.6f, 0.0f, 0, 1.0f, 0.0f);
                victoryTimer = null;
            }
        }
    }

    /// <summary>
    /// Hides every glow in the current streak, stopping any running fade first, and empties the
    /// streak.
    /// </summary>
    void ClearRiddles()
    {
        foreach (Minigame3Riddle riddle in usedRiddles)
        {
            if (riddle.fadingGlowObject != null)
            {
                riddle.fadingGlowObject.End();
                riddle.fadingGlowObject = null;
            }
            riddle.glowGameObject.active = false;
        }
        this.usedRiddles.Clear();
    }

    /// <summary>
    /// Flashes the answered riddle's glow from opaque white to transparent, then either finishes
    /// the game or moves on to the next riddle.
    /// </summary>
    private void CorrectRiddle(Minigame3Riddle riddle)
    {
        PackedSprite ps = (PackedSprite)riddle.glowGameObject.GetComponent("PackedSprite");
        ps.SetColor(new Color(1.0f, 1.0f, 1.0f, 1.0f));
        riddle.glowGameObject.active = true;
        riddle.fadingGlowObject = FadeSprite.Do(ps, EZAnimation.ANIM_MODE.By, new Color(1.0f, 1.0f, 1.0f, 1.0f), new Color(1.0f, 1.0f, 1.0f, 0.0f), new EZAnimation.Interpolator(EZAnimation.linear), -1f, 0.0f, null, null);
        
        // The current riddle was added to usedRiddles by NextRiddle, so the count includes it:
        // answering the fifth riddle of a streak makes the count 5 and ends the game, while the
        // first correct answer gives 1 and goes to the else branch.
        if (usedRiddles.Count >= NUM_QUESTIONS)
        {
            finishedTimer = new Timer(Globals.MINIGAME_FINISHED_LENGTH);
            finishedTimer.Start();
            // Turning off the menu and skip buttons stops ButtonMenu and ButtonSkip from being
            // used during the finish sequence; the skip button may not exist, so it is checked for
            // null.
            UIButton uiButton = (UIButton)GameObject.Find("ButtonMenu").GetComponent("UIButton");
            uiButton.controlIsEnabled = false;
            GameObject skipGO = GameObject.Find("ButtonSkip");
            if (skipGO != null)
            {
                uiButton = (UIButton) skipGO.GetComponent("UIButton");
                uiButton.controlIsEnabled = false;
            }
            Admin.SoundCore.PlaySound(Admin.SoundCore.SoundPuzzleDone);
            StartFadeout();

            // The victory panel is moved to layer 8 with all its children before it is brought in
            // over a dark fade; victoryTimer dismisses it later.
            GameObject pg = GameObject.Find("PanelVictory"); 
            Globals.SetGameObjectAndChildrenLayer(pg.transform, 8);

            UIPanelManager pm = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
            pm.BringIn("PanelVictory");
            Globals.StartBlackBehindFade("BlackFadeObject", true, true, 2.5f, 0.0f, 0.6f, 0, 1.0f, 0.0f);
            victoryTimer = new Timer(3.0f);
            victoryTimer.Start();
        }
        else
        {
            StartFadeout();
            Admin.SoundCore.PlaySound(Admin.SoundCore.SoundRiddleCorrect);
        }
    }

    /// <summary>
    /// Fades the riddle text out over one second; when FadeoutTimer ends, LogicMinigame calls
    /// NextRiddle unless the game is finished.
    /// </summary>
    private void StartFadeout()
    {

       FadeoutTimer = new Timer(1f);
       FadeoutTimer.Start();
       MessageObjectText.active = true;
       Globals.FadeTextAlphaOnAll(MessageObjectText, 1.0f, 0.0f, 1.0f, 0.0f, new EZAnimation.Interpolator(EZAnimation.linear));
    }

    /// <summary>
    /// Picks a random riddle that is neither in the current streak nor among the last 10 shown,
    /// makes it current and fades its text in.
    /// </summary>
    private void NextRiddle()
    {
        FadeinTimer = new Timer(1f);
        FadeinTimer.Start();

        Minigame3Riddle riddle = null;

        // This loop always ends: usedRiddles is always a subset of previousRiddles, and
        // previousRiddles holds at most 10 of the 24 riddles, so at least 14 remain to choose
        // from.
        while (riddle == null)
        {
            riddle = (Minigame3Riddle)this.listRiddles[UnityEngine.Random.Range(0, (listRiddles.Count))];
            if (this.usedRiddles.Contains(riddle) || this.previousRiddles.Contains(riddle))
            {
                riddle = null;
            }
            else
            {
                this.currentRiddle = riddle;
                this.usedRiddles.Add(riddle);
                this.previousRiddles.Add(riddle);
                // After adding, the list can hold 11 entries; removing from the front drops the
                // oldest one, so it keeps the 10 most recent.
                while (this.previousRiddles.Count > 10)
                {
                    this.previousRiddles.RemoveAt(0);
                }
            }
        }
        MessageObjectText.active = true;

        // The text fades in while the new riddle text is set on the same SpriteText.
        Globals.FadeTextAlphaOnAll(MessageObjectText, 0.0f, 1.0f, 1f, 0.0f, new EZAnimation.Interpolator(EZAnimation.linear));
        SpriteText sp = (SpriteText)MessageObjectText.GetComponent("SpriteText");
        sp.Text = riddle.Text;
    }

    /// <summary>
    /// Skipping is refused while a panel is open before the game has finished, and while a dialog
    /// is showing; otherwise the whole minigame is completed at once.
    /// </summary>
    private void ButtonSkip()
    {
        UIPanelManager uiPanelManager = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
        if ((finishedTimer == null)
            && (uiPanelManager.CurrentPanel != null))
        {
            return;
        }
        if (Admin.CurrentGameDialog != null)
        {
            return;
        }

        CompleteMinigame();
    }

    /// <summary>
    /// The menu opens only before the finish, when no dialog is showing, and, while rotateTimer is
    /// null, when no other panel is current.
    /// </summary>
    private void ButtonMenu()
    {
        UIPanelManager uiPanelManager = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
        if ((this.finishedTimer != null)
            || ((this.rotateTimer == null)
            && (uiPanelManager.CurrentPanel != null)))
        {
            return;
        }
        if (Admin.CurrentGameDialog != null)
        {
            return;
        }

        UIButton uiButton = (UIButton)GameObject.Find("ButtonMenu").GetComponent("UIButton");
        uiButton.controlIsEnabled = false;
        uiPanelManager.BringIn("PanelGameMenu");							
        Globals.StartBlackBehindFade("BlackFadeObject", true, true, 2.5f, 0.0f, 0.6f, 0, 1.0f, 0.0f);
        // Setting IsShowingMenu makes LogicMinigame return early, which pauses riddle input while
        // the menu is open.
        Admin.IsShowingMenu = true;

        GameObject pg = GameObject.Find("PanelGameMenu"); 
        Globals.SetGameObjectAndChildrenLayer(pg.transform, 8);
    }
}

/// <summary>
/// Holds one riddle: its text, its scene object, its glow sprite, the fade animation now running on
/// that glow, and its centre in scaled-up screen coordinates.
/// </summary>
public class Minigame3Riddle
{
    private const float WIDTH = 80f;
    private const float HEIGHT = 80f;
    public float X;
    public float Y;
    public string Text = string.Empty;
    public GameObject gameObject;
    public GameObject glowGameObject;
    public FadeSprite fadingGlowObject;

    public Minigame3Riddle()
    {
    }

    /// <summary>
    /// Tests whether the pointer is inside an 80 by 80 box centred on the riddle; for X = 400 and Y
    /// = 300 the box spans 360 to 440 and 260 to 340 before the SCALE_DOWN factor is applied. The
    /// box is then adjusted for screen orientation and compared with Input.mousePosition.
    /// </summary>
    public bool IsMouseOver()
    {
        Rect r = new Rect((X - WIDTH * 0.5f) * Globals.SCALE_DOWN, (Y - HEIGHT * 0.5f) * Globals.SCALE_DOWN, WIDTH * Globals.SCALE_DOWN, HEIGHT * Globals.SCALE_DOWN);
        Rect ro = Globals.GetOrientationRect(r);
        Vector3 pos = new Vector3(Input.mousePosition.x, Input.mousePosition.y);
        if (ro.Contains(pos))
        {
            return true;
        }
        return false;
    }
}
