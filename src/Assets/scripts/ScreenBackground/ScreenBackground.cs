/*
 * Plays one non-interactive story screen, chosen by the current story screen's background name: an
 * intro with timed image fades, subtitles and thunder, a chapter title card, a single text card,
 * or scrolling end credits. Start builds the chosen variant and its Timer. Each frame, Update runs
 * all four Logic methods, and each of them does nothing unless its root object is active. Every
 * variant finishes by calling NextScreen, either when its timer ends or, except for the intro, on
 * a key or mouse press. NextScreen starts a one-second fade, and when it ends Update advances the
 * story and loads ScreenGame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScreenBackground : MonoBehaviour
{
    public GameObject GoChapter;
    public GameObject GoChapterText;
    public GameObject GoSubtitleText;
    public GameObject GoEnding;
    public GameObject GoEndingObjects;
    public GameObject GoIntroObjects;
    public GameObject GoIntroSubtitleText;
    public GameObject GoText;
    public GameObject GoTextText;
    public PackedSprite SpriteIntro1;
    public PackedSprite SpriteIntro2;
    public PackedSprite SpriteIntro3;
    public PackedSprite SpriteIntro4;
    public PackedSprite SpriteIntro5;
    public Material materialIntro1;
    public Material materialIntro2;
    public Material materialIntro3;
    public Material materialIntro4;
    public Material materialIntro5;

    private SpriteText spriteTextChapter;
    private SpriteText spriteTextSubtitle;
    private SpriteText spriteTextText;
    /// <summary>
    /// Last timer phase whose fade was already started. It begins at -1 so that phase 0 counts as
    /// new on the first frame. LogicChapter and LogicText share it, which works because Start
    /// creates at most one variant.
    /// </summary>
    private int TimerHasSet = -1;
    /// <summary>
    /// Length of the whole intro; when it finishes, LogicIntro calls NextScreen.
    /// </summary>
    private Timer VideoStartTimer  = null;
    private Timer ScrollTimer = null;
    private Timer ChapterTimer = null;
    private Timer TextTimer = null;
    /// <summary>
    /// Non-null while the exit fade runs; it also acts as the guard that keeps NextScreen from
    /// starting the exit twice.
    /// </summary>
    private Timer FadeToExit = null;
    /// <summary>
    /// SubtitleText entries that LogicIntro plays in order. subtitleListIndex points at
    /// currentSubtitleText, which becomes null once the list is done.
    /// </summary>
    private ArrayList subtitleList = new ArrayList();
    private SubtitleText currentSubtitleText = null;
    private int subtitleListIndex = 0;

    void OnApplicationQuit()
    {
        Globals.Save(false);
        Globals.OnApplicationQuitCheck();
    }

    void Awake()
    {
        // Start builds the screen only if Admin.GameStartLoaded is true after this check.
        Admin.CheckGameStart(Application.loadedLevelName);
    }

    // Use this for initialization
    void Start()
    {
        if (Admin.GameStartLoaded == true)
        {
            Globals.SetUiManagerToTouchpad();
            if (Admin.CurrentStoryScreen != null)
            {
                // The switch matches on the lowercased but untrimmed name. The text check below
                // trims first, so a value such as "Text-TheEnd" reaches CreateTextIntro as
                // "text-theend". No case here starts with "text", so at most one Create method
                // runs.
                switch (Admin.CurrentStoryScreen.Background.ToLower())
                {
                    case "intro":
                        CreateIntro();
                        break;
                    case "c01":
                        CreateChapterIntro("1");
                        break;
                    case "c02":
                        CreateChapterIntro("2");
                        break;
                    case "c03":
                        CreateChapterIntro("3");
                        break;
                    case "c04":
                        CreateChapterIntro("4");
                        break;
                    case "ending":
                        CreateEndingIntro();
                        break;
                }

                if (Admin.CurrentStoryScreen.Background.ToLower().Trim().StartsWith("text") == true)
                {
                    // The whole trimmed name is passed on and later used as the text key.
                    CreateTextIntro(Admin.CurrentStoryScreen.Background.ToLower().Trim());
                }
            }
            Globals.SetAllButtonsClickSound();
        }
    }
    
    // Update is called once per frame
    void Update()
    {
        // Counts down the one-second fade started by NextScreen. Once it finishes, this block
        // stops all EZAnimator animations, starts a second fade on another object and moves to the
        // next story screen.
        if (FadeToExit != null)
        {
            FadeToExit.Update();
            if (FadeToExit.Finished == true)
            {
                FadeToExit = null;
                EZAnimator.instance.EndAll();
                Globals.StartBlackBehindFade("BlackFadeObjectBlack", true, false, -8.5f, 0f, 1f, 8, 0f, 0f);
                Admin.NextStoryScreen(false);
                // Skips loading ScreenGame when a level load is already in progress.
                if (Application.isLoadingLevel == false)
                {
                    Admin.LoadAssets = null;
                    Globals.LoadGotoScreen("ScreenGame");                    
                }
            }
        }

        // All four run every frame, but each returns at once unless its root object is active, so
        // only the variant built in Start does any work.
        LogicChapter();
        LogicText();
        LogicEnding();
        LogicIntro(); 
    }

    private void LogicIntro()
    {
        if (GoIntroObjects.active == true)
        {
            // No skip input is read here, so the intro runs until VideoStartTimer ends.
            if (VideoStartTimer != null)
            {
                VideoStartTimer.Update();
                if (VideoStartTimer.Finished == true)
                {
                    VideoStartTimer = null;
                    NextScreen();
                }
            }

            if (currentSubtitleText != null)
            {
                // Update returns true once the entry's own timer has finished. The next entry then
                // starts its timer on its first Update call, one frame later. Each entry built in
                // CreateIntro lasts its delay plus its time (3, 5.5, 7 and 4.5 seconds), about 20
                // seconds in all, which fits inside the 26-second VideoStartTimer.
                if (currentSubtitleText.Update() == true)
                {
                    subtitleListIndex++;
                    if (subtitleListIndex < subtitleList.Count)
                    {
                        currentSubtitleText = (SubtitleText)subtitleList[subtitleListIndex];
                    }
                    else
                    {
                        currentSubtitleText = null;
                        // After the last entry, the shared subtitle object is hidden.
                        GoIntroSubtitleText.SetActiveRecursively(false);
                    }
                }
            }
        }
    }

    private void LogicChapter()
    {
        if (GoChapter.active == true)
        {
            if (ChapterTimer != null)
            {
                // A fade is started only on the first frame of each phase, and it uses the phase's
                // own length as its duration, so each fade spans its whole phase.
                if (TimerHasSet != ChapterTimer.CurrentPhase)
                {
                    // Phases as built by CreateChapterIntro: 0 waits 1 s, 1 fades the header in
                    // over 2 s, 2 pauses 0.5 s, 3 fades the subtitle in over 2 s, 4 holds 2 s, 5
                    // fades both out over 2 s, and 6 waits 1 s, for 10.5 s in all.
                    switch (ChapterTimer.CurrentPhase)
                    {
                        case 0: 
                            break;
                        case 1: // Show chapter text / fade chapter text in
                            FadeText.Do(spriteTextChapter, EZAnimation.ANIM_MODE.By, new Color(1f, 1f, 1f, 0), new Color(1f, 1f, 1f, 1), new EZAnimation.Interpolator(EZAnimation.linear), ChapterTimer.GetCurrentPhaseLength(), 0f, null, null);
                            break;
                        case 2:
                            break;
                        case 3: // Show sub title text / fade sub title text in
                            FadeText.Do(spriteTextSubtitle, EZAnimation.ANIM_MODE.By, new Color(1f, 1f, 1f, 0), new Color(1f, 1f, 1f, 1), new EZAnimation.Interpolator(EZAnimation.linear), ChapterTimer.GetCurrentPhaseLength(), 0f, null, null);
                            break;
                        case 4:
                            break;
                        case 5: // Fade both texts out
                            FadeText.Do(spriteTextChapter, EZAnimation.ANIM_MODE.By, new Color(1f, 1f, 1f, 1), new Color(1f, 1f, 1f, 0), new EZAnimation.Interpolator(EZAnimation.linear), ChapterTimer.GetCurrentPhaseLength(), 0f, null, null);
                            FadeText.Do(spriteTextSubtitle, EZAnimation.ANIM_MODE.By, new Color(1f, 1f, 1f, 1), new Color(1f, 1f, 1f, 0), new EZAnimation.Interpolator(EZAnimation.linear), ChapterTimer.GetCurrentPhaseLength(), 0f, null, null);
                            break;
                        case 6:
                            break;
                    }
                    TimerHasSet = ChapterTimer.CurrentPhase;
                }

                // The phase is read before Update, so a phase change made by this Update is acted
                // on in the next frame.
                ChapterTimer.Update();
                if (ChapterTimer.Finished == true)
                {
                    ChapterTimer = null;
                    NextScreen();
                }

                // Escape, Return, or a left or right click skips ahead. Because of NextScreen's
                // guard, repeated presses during the exit fade do nothing.
                if (Input.GetKeyDown(KeyCode.Escape) == true || Input.GetKeyDown(KeyCode.Return) == true || Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
                {
                    NextScreen();
                }
            }
        }
    }

    private void LogicText()
    {
        if (GoText.active == true)
        {
            if (TextTimer != null)
            {
                if (TimerHasSet != TextTimer.CurrentPhase)
                {
                    // Phases as built by CreateTextIntro: 0 waits 0.5 s, 1 fades in over 2 s, 2
                    // holds 2 s, 3 fades out over 2 s, and 4 waits 0.5 s, for 7 s in all.
                    switch (TextTimer.CurrentPhase)
                    {
                        case 0:
                            break;
                        case 1: // Show text / fade text in
                            FadeText.Do(spriteTextText, EZAnimation.ANIM_MODE.By, new Color(1f, 1f, 1f, 0), new Color(1f, 1f, 1f, 1), new EZAnimation.Interpolator(EZAnimation.linear), TextTimer.GetCurrentPhaseLength(), 0f, null, null);
                            break;
                        case 2:
                            break;
                        case 3: // Fade text out
                            FadeText.Do(spriteTextText, EZAnimation.ANIM_MODE.By, new Color(1f, 1f, 1f, 1), new Color(1f, 1f, 1f, 0), new EZAnimation.Interpolator(EZAnimation.linear), TextTimer.GetCurrentPhaseLength(), 0f, null, null);
                            break;
                        case 4:
                            break;
                    }
                    TimerHasSet = TextTimer.CurrentPhase;
                }

                TextTimer.Update();
                if (TextTimer.Finished == true)
                {
                    TextTimer = null;
                    NextScreen();
                }

                if (Input.GetKeyDown(KeyCode.Escape) == true || Input.GetKeyDown(KeyCode.Return) == true || Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
                {
                    NextScreen();
                }
            }
        }
    }

    private void LogicEnding()
    {
        if (GoEnding.active == true)
        {
            if (ScrollTimer != null)
            {
                // Taking GetPercentage as a 0-to-1 fraction of the 73-second ScrollTimer, the
                // panel moves linearly from y = -500 to y = 1450. Halfway through it sits at -500
                // + 0.5 * 1950 = 475.
                GoEnding.transform.position = new Vector3(0, -500 + ScrollTimer.GetPercentage() * 1950, 0);
                Globals.CutFloatDecimals(GoEnding, 0f);

                // The position is set before the timer updates, so each frame shows the progress
                // from the previous frame's update.
                ScrollTimer.Update();
                if (ScrollTimer.Finished == true)
                {
                    ScrollTimer = null;
                    NextScreen();
                }

                if (Input.GetKeyDown(KeyCode.Escape) == true || Input.GetKeyDown(KeyCode.Return) == true || Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
                {
                    NextScreen();
                }
            }
        }
    }

    /// <summary>
    /// Starts the exit only once; later calls while FadeToExit is set do nothing. Clearing
    /// ChapterTimer and ScrollTimer stops those Logic methods from reading input or finishing
    /// again. Music, environment and sweetener sounds fade out over 0.75 s, inside the 1 s exit
    /// fade.
    /// </summary>
    private void NextScreen()
    {
        if (FadeToExit == null)
        {
            ChapterTimer = null;
            ScrollTimer = null;
            FadeToExit = new Timer(1f);
            FadeToExit.Start();
            Globals.StartBlackBehindFade("BlackFadeObjectExtra", true, false, -8.5f, 0f, 1f, 8, 1f, 0f);

            Admin.SoundCore.StopMusic(true, 0.75f);
            Admin.SoundCore.StopEnvironment(true, 0.75f);
            Admin.SoundCore.StopSweetener(true, 0.75f);
        }
    }

    /// <summary>
    /// Shows only the chapter objects and loads the header and subtitle text for keys such as
    /// "CHAPTER 2 - HEADER". Both texts start fully transparent so that LogicChapter's fades can
    /// reveal them.
    /// </summary>
    private void CreateChapterIntro(string chapter)
    {
        GoChapter.SetActiveRecursively(true);
        GoEnding.SetActiveRecursively(false);
        GoEndingObjects.SetActiveRecursively(false);
        GoIntroObjects.SetActiveRecursively(false);
        GoText.SetActiveRecursively(false);

        spriteTextChapter = (SpriteText)GoChapterText.GetComponent("SpriteText");
        spriteTextSubtitle = (SpriteText)GoSubtitleText.GetComponent("SpriteText");

        spriteTextChapter.Text = Admin.GameTextCore.GetText("CHAPTER " + chapter + " - HEADER");
        spriteTextSubtitle.Text = Admin.GameTextCore.GetText("CHAPTER " + chapter + " - SUBTITLE");
        spriteTextChapter.SetColor(new Color(1f, 1f, 1f, 0f));
        spriteTextSubtitle.SetColor(new Color(1f, 1f, 1f, 0f));

        // Seven phases, indexed 0 to 6 in LogicChapter's switch. Adding or removing a phase shifts
        // which phase triggers each fade.
        ChapterTimer = new Timer(1f);
        ChapterTimer.AddPhase(2f);
        ChapterTimer.AddPhase(0.5f);
        ChapterTimer.AddPhase(2f);
        ChapterTimer.AddPhase(2f);
        ChapterTimer.AddPhase(2f);
        ChapterTimer.AddPhase(1f);
        ChapterTimer.Start();

        Globals.StartBlackBehindFade("BlackFadeObject", false, false, -8.5f, 0f, 1f, 8, 1f, 0f);

        Admin.SoundCore.StopEverything();
        Admin.SoundCore.PlaySound(Admin.SoundCore.SoundChapter);
    }

    /// <summary>
    /// The chapter argument is the trimmed, lowercased background name and also serves as the text
    /// key. Only "text-theend" plays the chapter sound after everything else is stopped.
    /// </summary>
    private void CreateTextIntro(string chapter)
    {
        GoChapter.SetActiveRecursively(false);
        GoEnding.SetActiveRecursively(false);
        GoEndingObjects.SetActiveRecursively(false);
        GoIntroObjects.SetActiveRecursively(false);
        GoText.SetActiveRecursively(true);

        spriteTextText = (SpriteText)GoTextText.GetComponent("SpriteText");
        spriteTextText.Text = Admin.GameTextCore.GetText(chapter);
        spriteTextText.SetColor(new Color(1f, 1f, 1f, 0f));

        // Five phases, matching cases 0 to 4 in LogicText.
        TextTimer = new Timer(0.5f);
        TextTimer.AddPhase(2f);
        TextTimer.AddPhase(2f);
        TextTimer.AddPhase(2f);
        TextTimer.AddPhase(0.5f);
        TextTimer.Start();

        Globals.StartBlackBehindFade("BlackFadeObject", false, false, -8.5f, 0f, 1f, 8, 1f, 0f);

        Admin.SoundCore.StopEverything();
        if (chapter == "text-theend")
        {
            Admin.SoundCore.PlaySound(Admin.SoundCore.SoundChapter);
        }
    }

    /// <summary>
    /// Fills the credit labels on PanelEnding's children by name, two of them with fixed strings
    /// instead of looked-up text. It then starts the 73-second scroll that LogicEnding drives.
    /// </summary>
    private void CreateEndingIntro()
    {
        GoChapter.SetActiveRecursively(false);
        GoEnding.SetActiveRecursively(true);
        GoEndingObjects.SetActiveRecursively(true);
        GoIntroObjects.SetActiveRecursively(false);
        GoText.SetActiveRecursively(false);

        Globals.SetGameObjectText(Admin.GameTextCore.GetText("CREDITS HEADER"), "PanelEnding", "3-Credits", "spritetext");
        Globals.SetGameObjectText("Pirate Mysteries", "PanelEnding", "1-Title", "spritetext");
        Globals.SetGameObjectText(Admin.GameTextCore.GetText("CREDITS SUBTITLE"), "PanelEnding", "2-Subtitle", "spritetext");
        Globals.SetGameObjectText(Admin.GameTextCore.GetText("CREDITS DEVELOPED BY") + "Norvitia Games", "PanelEnding", "4-Developed", "spritetext");
        Globals.SetGameObjectText(Admin.GameTextCore.GetText("CREDITS CREATED BY"), "PanelEnding", "6-Programmed", "spritetext");
        Globals.SetGameObjectText(Admin.GameTextCore.GetText("CREDITS ART BY"), "PanelEnding", "10-Art", "spritetext");
        Globals.SetGameObjectText(Admin.GameTextCore.GetText("CREDITS SOUND BY"), "PanelEnding", "14-Sound", "spritetext");
        Globals.SetGameObjectText(Admin.GameTextCore.GetText("CREDITS SPECIAL THANKS"), "PanelEnding", "17-Special", "spritetext");
        Globals.SetGameObjectText(Admin.GameTextCore.GetText("CREDITS THANKS FOR PLAYING"), "PanelEnding", "22-Thanks", "spritetext");

        ScrollTimer = new Timer(73);
        ScrollTimer.Start();

        Globals.StartBlackBehindFade("BlackFadeObject", false, false, -8.5f, 0f, 1f, 8, 1f, 0f);

        Admin.SoundCore.StopEverything();
        Admin.SoundCore.PlayMusic("Sound/Music/mainmenu.unity3d", true, false, true);
    }

    /// <summary>
    /// Loads the five intro frame textures from asset bundles into their materials, queues the four
    /// subtitles, starts the music and the 26-second timer, and schedules the image fades and
    /// thunder sounds.
    /// </summary>
    private void CreateIntro()
    {
        GoChapter.SetActiveRecursively(false);
        GoEnding.SetActiveRecursively(false);
        GoEndingObjects.SetActiveRecursively(false);
        GoIntroObjects.SetActiveRecursively(true);
        GoText.SetActiveRecursively(false);

        materialIntro1.mainTexture = (Texture2D)Admin.GetAssetBundle("Textures/VideoFrameIntroMaterial1.unity3d").assetBundle.mainAsset;
        materialIntro2.mainTexture = (Texture2D)Admin.GetAssetBundle("Textures/VideoFrameIntroMaterial2.unity3d").assetBundle.mainAsset;
        materialIntro3.mainTexture = (Texture2D)Admin.GetAssetBundle("Textures/VideoFrameIntroMaterial3.unity3d").assetBundle.mainAsset;
        materialIntro4.mainTexture = (Texture2D)Admin.GetAssetBundle("Textures/VideoFrameIntroMaterial4.unity3d").assetBundle.mainAsset;
        materialIntro5.mainTexture = (Texture2D)Admin.GetAssetBundle("Textures/VideoFrameIntroMaterial5.unity3d").assetBundle.mainAsset;

        Globals.StartBlackBehindFade("BlackFadeObject", false, false, -8.5f, 0f, 1f, 8, 1f, 0f);

        SpriteText spriteTextIntroSubtitle = (SpriteText)GoIntroSubtitleText.GetComponent("SpriteText");
        // All four entries share one text object and one position, which works because LogicIntro
        // plays them one at a time.
        subtitleList.Add(new SubtitleText(Admin.GameTextCore.GetText("INTRO - MESSAGE 1"), 1f, 2f, GoIntroSubtitleText, spriteTextIntroSubtitle, new Vector3(0.1f, -270.4f, -1f)));
        subtitleList.Add(new SubtitleText(Admin.GameTextCore.GetText("INTRO - MESSAGE 2"), 1f, 4.5f, GoIntroSubtitleText, spriteTextIntroSubtitle, new Vector3(0.1f, -270.4f, -1f)));
        subtitleList.Add(new SubtitleText(Admin.GameTextCore.GetText("INTRO - MESSAGE 3"), 1f, 6f, GoIntroSubtitleText, spriteTextIntroSubtitle, new Vector3(0.1f, -270.4f, -1f)));
        subtitleList.Add(new SubtitleText(Admin.GameTextCore.GetText("INTRO - MESSAGE 4"), 1f, 3.5f, GoIntroSubtitleText, spriteTextIntroSubtitle, new Vector3(0.1f, -270.4f, -1f)));

        subtitleListIndex = 0;
        currentSubtitleText = (SubtitleText)subtitleList[subtitleListIndex];

        Admin.SoundCore.StopEverything();
        Admin.SoundCore.PlayMusic("Sound/Music/creepy_inside_house.unity3d", true, false, true);

        VideoStartTimer = new Timer(26f);
        VideoStartTimer.Start();

        // The images start transparent and fade in over 1 s after delays of 4, 7, 12, 17 and 22 s.
        // The last one is fully shown at 23 s, before the 26-second timer ends.
        SpriteIntro1.SetColor(new Color(1f, 1f, 1f, 0f));
        SpriteIntro2.SetColor(new Color(1f, 1f, 1f, 0f));
        SpriteIntro3.SetColor(new Color(1f, 1f, 1f, 0f));
        SpriteIntro4.SetColor(new Color(1f, 1f, 1f, 0f));
        SpriteIntro5.SetColor(new Color(1f, 1f, 1f, 0f));

        FadeSprite.Do(SpriteIntro1, EZAnimation.ANIM_MODE.By, new Color(1f, 1f, 1f, 0f), new Color(1f, 1f, 1f, 1f), new EZAnimation.Interpolator(EZAnimation.linear), 1f, 4f, null, null);
        FadeSprite.Do(SpriteIntro2, EZAnimation.ANIM_MODE.By, new Color(1f, 1f, 1f, 0f), new Color(1f, 1f, 1f, 1f), new EZAnimation.Interpolator(EZAnimation.linear), 1f, 7f, null, null);
        FadeSprite.Do(SpriteIntro3, EZAnimation.ANIM_MODE.By, new Color(1f, 1f, 1f, 0f), new Color(1f, 1f, 1f, 1f), new EZAnimation.Interpolator(EZAnimation.linear), 1f, 12f, null, null);
        FadeSprite.Do(SpriteIntro4, EZAnimation.ANIM_MODE.By, new Color(1f, 1f, 1f, 0f), new Color(1f, 1f, 1f, 1f), new EZAnimation.Interpolator(EZAnimation.linear), 1f, 17f, null, null);
        FadeSprite.Do(SpriteIntro5, EZAnimation.ANIM_MODE.By, new Color(1f, 1f, 1f, 0f), new Color(1f, 1f, 1f, 1f), new EZAnimation.Interpolator(EZAnimation.linear), 1f, 22f, null, null);

        // Runs alongside the timers on this MonoBehaviour; nothing in this class stops it,
        // including NextScreen.
        StartCoroutine(PlayThunderSounds());
    }

    /// <summary>
    /// Each wait counts from the previous sound, so the thunder plays at 8, 13, 21, 21.5 and 22.5
    /// seconds after the intro starts.
    /// </summary>
    IEnumerator PlayThunderSounds()
    {
        yield return new WaitForSeconds(8f);
        Admin.SoundCore.PlaySound(Admin.SoundCore.SoundThunder8);
        yield return new WaitForSeconds(5f);
        Admin.SoundCore.PlaySound(Admin.SoundCore.SoundThunder5);
        yield return new WaitForSeconds(8f);
        Admin.SoundCore.PlaySound(Admin.SoundCore.SoundThunder8);
        yield return new WaitForSeconds(.5f);
        Admin.SoundCore.PlaySound(Admin.SoundCore.SoundThunder5);
        yield return new WaitForSeconds(1f);
        Admin.SoundCore.PlaySound(Admin.SoundCore.SoundThunder2);
    }
}
