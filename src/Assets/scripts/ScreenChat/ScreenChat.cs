/*
 * Runs a chat or comic-strip story screen. Start loads the six background textures and shows the
 * chat named by the current story screen once, only to read its background name. That name picks
 * which background object to enable, which music tracks to play and how long to wait, and then
 * that first chat is discarded. When the wait ends, Update shows a fresh chat and updates it every
 * frame. CloseScreen starts a two-second fade, after which Update advances the story and loads
 * ScreenGame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ScreenChat : MonoBehaviour
{
    public GameObject BackgroundEnding;
    public GameObject BackgroundBeach;
    public GameObject BackgroundCave;
    public GameObject BackgroundPub;
    public GameObject BackgroundTower;
    public GameObject BackgroundGhostShip;
    public Material materialEnding;
    public Material materialBeach;
    public Material materialCave;
    public Material materialGhostShip;
    public Material materialPub;
    public Material materialTower;

    /// <summary>
    /// Null during the start wait; Update and LogicDebug skip it while it is null.
    /// </summary>
    private GameChat TheGameChat = null;
    /// <summary>
    /// Delay before the real chat is shown; its length depends on the background.
    /// </summary>
    private Timer StartTimer = null;
    /// <summary>
    /// Set by CloseScreen and counted down in Update.
    /// </summary>
    private Timer FadeToExit = null;

    void OnApplicationQuit()
    {
        Globals.Save(false);
        Globals.OnApplicationQuitCheck();
    }

    void Awake()
    {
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
                // Track names collected by the background switch and passed to PlayMusicList as
                // one list.
                List<string> chatMusicList = new List<string>();
                chatMusicList.Clear();

                // All six textures are loaded whichever background is used, because the materials
                // are assigned before the background is known.
                materialEnding.mainTexture = (Texture2D)Admin.GetAssetBundle("Textures/EndingMaterial.unity3d").assetBundle.mainAsset;
                materialBeach.mainTexture = (Texture2D)Admin.GetAssetBundle("Textures/MaterialChatBackgroundBeach.unity3d").assetBundle.mainAsset;
                materialCave.mainTexture = (Texture2D)Admin.GetAssetBundle("Textures/MinigameBackground2.unity3d").assetBundle.mainAsset;
                materialGhostShip.mainTexture = (Texture2D)Admin.GetAssetBundle("Textures/MaterialChatBackgroundGhostShip.unity3d").assetBundle.mainAsset;
                materialPub.mainTexture = (Texture2D)Admin.GetAssetBundle("Textures/MaterialChatBackgroundPub.unity3d").assetBundle.mainAsset;
                materialTower.mainTexture = (Texture2D)Admin.GetAssetBundle("Textures/MaterialChatBackgroundTower.unity3d").assetBundle.mainAsset;

                // This first chat exists only to read ChatBackground. It is cleared and dropped
                // below, and a new one is shown when StartTimer ends.
                TheGameChat = new GameChat();
                TheGameChat.Show(Admin.CurrentStoryScreen.Comicstrip);

                // Matched lowercased. Any name not listed gets no background object, the full list
                // of 29 tracks and a 1 s wait.
                switch (TheGameChat.ChatBackground.ToLower())
                {
                    default:
                        chatMusicList.Add("adventure_forest");
                        chatMusicList.Add("adventure_outside_cave");
                        chatMusicList.Add("adventure_outside_tower");
                        chatMusicList.Add("adventure_secret_room");
                        chatMusicList.Add("creepy_inside_house");
                        chatMusicList.Add("creepy_inside_ship");
                        chatMusicList.Add("creepy_kitchen");
                        chatMusicList.Add("creepy_library");
                        chatMusicList.Add("creepy_witch_house");
                        chatMusicList.Add("mystery_cave");
                        chatMusicList.Add("mystery_mask");
                        chatMusicList.Add("mystery_museum");
                        chatMusicList.Add("mystery_mystical_room");
                        chatMusicList.Add("mystery_temple");
                        chatMusicList.Add("peaceful_beach");
                        chatMusicList.Add("peaceful_captains_cabin");
                        chatMusicList.Add("peaceful_docks");
                        chatMusicList.Add("peaceful_living_room");
                        chatMusicList.Add("peaceful_river");
                        chatMusicList.Add("peaceful_ship_deck");
                        chatMusicList.Add("pleasant_fountain");
                        chatMusicList.Add("pleasant_gate");
                        chatMusicList.Add("pleasant_market");
                        chatMusicList.Add("pleasant_pirate_bar");
                        chatMusicList.Add("really_scary_boathouse");
                        chatMusicList.Add("really_scary_ghostship");
                        chatMusicList.Add("really_scary_hidden_loft");
                        chatMusicList.Add("really_scary_hidden_room");
                        chatMusicList.Add("really_scary_prison");
                        StartTimer = new Timer(1f);
                        StartTimer.Start();
                        break;
                    case "ending":
                        BackgroundEnding.active = true;
                        chatMusicList.Add("peaceful_beach");
                        chatMusicList.Add("peaceful_living_room");
                        chatMusicList.Add("peaceful_river");
                        chatMusicList.Add("pleasant_fountain");
                        chatMusicList.Add("pleasant_market");
                        // The ending chat waits 4 s before it appears, longer than any other
                        // background.
                        StartTimer = new Timer(4f);
                        StartTimer.Start();
                        break;
                    case "beach":
                        BackgroundBeach.active = true;
                        chatMusicList.Add("peaceful_beach");
                        chatMusicList.Add("peaceful_living_room");
                        chatMusicList.Add("peaceful_river");
                        chatMusicList.Add("peaceful_ship_deck");
                        chatMusicList.Add("pleasant_fountain");
                        chatMusicList.Add("pleasant_gate");
                        // The beach chat waits only 0.5 s, the shortest delay.
                        StartTimer = new Timer(0.5f);
                        StartTimer.Start();
                        break;
                    case "cave":
                        BackgroundCave.active = true;
                        chatMusicList.Add("adventure_outside_cave");
                        chatMusicList.Add("mystery_cave");
                        chatMusicList.Add("mystery_mask");
                        chatMusicList.Add("mystery_museum");
                        StartTimer = new Timer(1f);
                        StartTimer.Start();
                        break;
                    case "pub":
                        BackgroundPub.active = true;
                        chatMusicList.Add("pleasant_market");
                        chatMusicList.Add("pleasant_pirate_bar");
                        StartTimer = new Timer(1f);
                        StartTimer.Start();
                        break;
                    case "tower":
                        BackgroundTower.active = true;
                        chatMusicList.Add("peaceful_beach");
                        chatMusicList.Add("peaceful_captains_cabin");
                        chatMusicList.Add("peaceful_living_room");
                        chatMusicList.Add("peaceful_river");
                        chatMusicList.Add("peaceful_ship_deck");
                        chatMusicList.Add("pleasant_fountain");
                        chatMusicList.Add("pleasant_gate");
                        StartTimer = new Timer(1f);
                        StartTimer.Start();
                        break;
                    case "ghostship":
                        BackgroundGhostShip.active = true;
                        chatMusicList.Add("peaceful_beach");
                        chatMusicList.Add("peaceful_captains_cabin");
                        chatMusicList.Add("peaceful_living_room");
                        chatMusicList.Add("peaceful_river");
                        chatMusicList.Add("peaceful_ship_deck");
                        chatMusicList.Add("pleasant_fountain");
                        chatMusicList.Add("pleasant_gate");
                        StartTimer = new Timer(1f);
                        StartTimer.Start();
                        break;
                }
                Admin.SoundCore.StopEverything();
                Admin.SoundCore.PlayMusicList(chatMusicList, false, 1f);
                // After this, TheGameChat stays null until StartTimer finishes in Update.
                TheGameChat.Clear();
                TheGameChat = null;
                Globals.CreateMouseCursor(0);
                Globals.StartBlackBehindFade("BlackFadeObjectStart", false, false, -8.5f, 0f, 1f, 0, 1f, 0f);

                // Only the "chat-ending1" strip adds the deep earthquake sound, with loop set
                // before it is played.
                if (Admin.CurrentStoryScreen.Comicstrip == "chat-ending1")
                {
                    Admin.SoundCore.SoundEarthquakeDeep.loop = true;
                    Admin.SoundCore.PlaySound(Admin.SoundCore.SoundEarthquakeDeep);
                }
            }
            Globals.SetAllButtonsClickSound();
        }
	}
	
	// Update is called once per frame
	void Update()
    {
        LogicDebug();

        // When the fade from CloseScreen ends, the story advances and ScreenGame loads, unless a
        // level load is already in progress.
        if (FadeToExit != null)
        {
            FadeToExit.Update();
            if (FadeToExit.Finished == true)
            {
                FadeToExit = null;
                Admin.NextStoryScreen(false);
                if (Application.isLoadingLevel == false)
                {
                    Admin.LoadAssets = null;
                    Globals.LoadGotoScreen("ScreenGame");                    
                }
            }
        }

        // StartTimer is only created in Start after the CurrentStoryScreen null check, so
        // Comicstrip is read here only when Start found a story screen.
        if (StartTimer != null)
        {
            StartTimer.Update();
            if (StartTimer.Finished == true)
            {
                StartTimer = null;
                // The chat is created once the wait ends, and from then on it is updated every
                // frame below.
                TheGameChat = new GameChat();
                TheGameChat.Show(Admin.CurrentStoryScreen.Comicstrip);
                Globals.SetAllButtonsClickSound();
            }
        }

        if (TheGameChat != null)
        {
            TheGameChat.Update();
        }
	}

    /// <summary>
    /// Left Ctrl + Left Shift + F5 shows the current chat again by its own name. It does nothing
    /// during the start wait, when TheGameChat is null.
    /// </summary>
    public void LogicDebug()
    {
        if (Input.GetKey(KeyCode.LeftControl) == true && Input.GetKey(KeyCode.LeftShift) == true && Input.GetKeyDown(KeyCode.F5) == true)
        {
            if (TheGameChat != null)
            {
                TheGameChat.Show(TheGameChat.ChatName);
            }
        }
    }

    /// <summary>
    /// Starts the two-second exit, with music, environment and sweetener sounds fading over 1.75 s
    /// inside that window. There is no guard, so each call creates a new FadeToExit and restarts
    /// the wait.
    /// </summary>
    public void CloseScreen()
    {
        FadeToExit = new Timer(2f);
        FadeToExit.Start();
        Globals.StartBlackBehindFade("BlackFadeObjectStart", true, false, -8.5f, 0f, 1f, 0, 1f, 1f);

        Admin.SoundCore.StopMusic(true, 1.75f);
        Admin.SoundCore.StopEnvironment(true, 1.75f);
        Admin.SoundCore.StopSweetener(true, 1.75f);
    }
}
