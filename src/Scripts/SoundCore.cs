/*
 * Keeps one sound manager alive across scenes. It plays one-shot effects and single music tracks
 * loaded from asset bundles. It also plays a playlist that starts at a random entry and then runs
 * in order, fades music out, and pauses all audio when the Windows player loses the foreground.
 * Play requests only store a bundle path and call Admin.GetAssetBundle. Update polls that request
 * each frame, and once it is done, LoadedMusic or LoadedMusicList puts the clip on MusicSource and
 * starts it. Update also advances the playlist after a song ends plus a wait, drives the fade
 * timer, and runs the per-frame Admin.LogicRegistration call.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

public class SoundCore : MonoBehaviour
{
    private const float SWEETENER_MIN_WAIT = 2.5f;
    private const float SWEETENER_MAX_WAIT = 5f;
    public const float MUSICLIST_WAIT = 10f;
    public const float MUSICLIST_NOTGAME_WAIT = 1f;

    /// <summary>
    /// When set, Awake replaces SoundHint's clip with an .ogg read from the data folder.
    /// </summary>
    private bool LoadSoundsFromHarddrive = false;

    /// <summary>
    /// Source treated as the music now playing; the playlist, fade and stop logic all read it, and
    /// null means no music is active.
    /// </summary>
    public AudioSource CurrentAudioMusic;

    /// <summary>
    /// Bundle path of the clip last played through LoadedMusic; a new request is compared with it
    /// to skip restarts and to decide whether the old bundle can be unloaded.
    /// </summary>
    private string CurrentAudioMusicFile = string.Empty;
    /// <summary>
    /// Non-empty while a single-song bundle requested by PlayMusic is still loading; Update polls
    /// it and LoadedMusic empties it.
    /// </summary>
    private string LoadingAudioMusicFile = string.Empty;
    /// <summary>
    /// Same role as LoadingAudioMusicFile but for the next playlist song; LoadedMusicList empties
    /// it once the song starts.
    /// </summary>
    private string LoadingAudioMusicListFile = string.Empty;
    /// <summary>
    /// Options captured by PlayMusic and applied by LoadedMusic once the bundle arrives.
    /// </summary>
    private bool LoadingFadeOut = false;
    private bool LoadingLoop = false;
    /// <summary>
    /// Seconds of silence between playlist songs, set by PlayMusicList.
    /// </summary>
    private float MusicListWait = MUSICLIST_WAIT;

    public bool didPauseMusic = false;

    /// <summary>
    /// -1 means no playlist; otherwise the index of the song last requested from MusicList.
    /// </summary>
    public int MusicListIndex = -1;
    public List<string> MusicList = null;

    /// <summary>
    /// Created once the current playlist song has stopped; when it finishes, Update requests the
    /// next song.
    /// </summary>
    public Timer MusicListTimer = null;

    /// <summary>
    /// Non-null while music is fading out; Update lowers the volume each frame and, on finish,
    /// stops the music and starts FadeToMusic.
    /// </summary>
    private Timer FadeMusicTimer = null;

    /// <summary>
    /// Source and clip to start once the fade finishes; a null FadeToMusic means the fade just ends
    /// in silence.
    /// </summary>
    private AudioSource FadeToMusic = null;
    private AudioClip FadeToClip = null;
    /// <summary>
    /// Volume at the start of the fade, scaled down by the timer each frame.
    /// </summary>
    private float FadeMusicOriginalVolume = 0f;

    public AudioSource MusicSource = null;
    public AudioSource SoundButtonClick = null;
    public AudioSource SoundFoundObject = null;
    public AudioSource SoundNoMoreClicks = null;
    public AudioSource SoundOpenDialog = null;
    public AudioSource SoundPieceLand = null;
    public AudioSource SoundPiecePickUp = null;
    public AudioSource SoundPuzzleDone = null;
    public AudioSource SoundRotatePiece = null;
    public AudioSource SoundRotateWheel = null;
    public AudioSource SoundScreenDone = null;
    public AudioSource SoundWindowLand = null;
    public AudioSource SoundHint = null;
    public AudioSource SoundThump = null;
    public AudioSource SoundTorchStart = null;
    public AudioSource SoundTorchFound = null;
    public AudioSource SoundEarthquakeDeep = null;
    public AudioSource SoundJugBubble4 = null;
    public AudioSource SoundFilledFull = null;
    public AudioSource SoundReset = null;
    public AudioSource SoundRiddleCorrect = null;
    public AudioSource SoundRiddleWrong = null;
    public AudioSource SoundChapter = null;
    public AudioSource SoundIntro = null;
    public AudioSource SoundThunder2 = null;
    public AudioSource SoundThunder5 = null;
    public AudioSource SoundThunder8 = null;

    /// <summary>
    /// Sources paused by PauseEverything, replayed and cleared by ContinueEverything.
    /// </summary>
    public ArrayList PausedList = new ArrayList();
    public ArrayList PausedMovieList = new ArrayList();

    /// <summary>
    /// Cleared by the focus and pause callbacks and set back to true at the end of every Update.
    /// </summary>
    public bool isGameInFocus = true;
    /// <summary>
    /// True while the Windows player has paused all audio because another window is in front; keeps
    /// the pause and resume from repeating every frame.
    /// </summary>
    public bool HasPaused = false;

    #region STUFF

    /// <summary>
    /// Win32 imports; Update uses FindWindow and GetForegroundWindow to tell when the game window
    /// is not in front.
    /// </summary>
    [DllImport("user32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
    public static extern IntPtr GetFocus();

    [DllImport("user32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
    public static extern IntPtr GetForegroundWindow();

    [DllImport("kernel32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
    public static extern IntPtr GetCurrentProcess();

    [DllImport("user32.dll")]
    public static extern IntPtr FindWindow(string sClassName, string sAppName);

    #endregion

    /// <summary>
    /// Keeps this object across scene loads and registers it as Admin.SoundCore so other code can
    /// reach it.
    /// </summary>
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);

        if (LoadSoundsFromHarddrive == true)
        {
            SoundHint.clip = Globals.LoadSound("file:///" + Application.dataPath + "/" + "Sound/SFX/hint.ogg");
        }

        Admin.SoundCore = this;
    }

    private void Start()
    {

    }

    /// <summary>
    /// Both Unity callbacks only flip isGameInFocus through LostFocus and GotFocus; no audio is
    /// paused here.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (pause == true)
        {
            LostFocus();
        }
        else
        {
            GotFocus();
        }
    }

    void OnApplicationFocus(bool focus)
    {
        if (focus == true)
        {
            GotFocus();
        }
        else
        {
            LostFocus();
        }
    }

    void LostFocus()
    {
        if (isGameInFocus == true)
        {
            isGameInFocus = false;
        }
    }

    void GotFocus()
    {
        if (isGameInFocus == false)
        {
            isGameInFocus = true;
        }
    }

    /// <summary>
    /// Runs the per-frame work in order: the Windows foreground check, the Admin logic tick,
    /// polling of pending music bundles, then playlist advance and fade while not paused or
    /// unfocused.
    /// </summary>
    private void Update()
    {
        if (Application.platform == RuntimePlatform.WindowsPlayer)
        {
            // Finds the game's window by Unity's window class and its title and compares it with
            // whichever window has the foreground.
            IntPtr gameWindowHandle = FindWindow("UnityWndClass", "Pirate Mysteries");
            IntPtr foregroundWindowHandle = GetForegroundWindow();

            if (gameWindowHandle != foregroundWindowHandle)
            {
                if (HasPaused == false)
                {
                    PauseEverything();
                    HasPaused = true;
                }
            }
            else
            {
                if (HasPaused == true)
                {
                    HasPaused = false;
                    ContinueEverything();
                }
            }
        }

        // Game logic is ticked every frame, except in the Windows player while paused in the
        // background.
        if (Application.platform == RuntimePlatform.WindowsPlayer)
        {
            if (HasPaused == false)
            {
                Admin.LogicRegistration();
            }
        }
        else
        {
            Admin.LogicRegistration();
        }



        //Music

        if (LoadingAudioMusicFile != string.Empty)
        {
            // The bundle request is polled each frame, and the clip is only taken once the
            // download reports done.
            if (Admin.GetAssetBundle(LoadingAudioMusicFile).isDone == true)
            {
                LoadedMusic();
            }
        }

        if (LoadingAudioMusicListFile != string.Empty)
        {
            if (Admin.GetAssetBundle(LoadingAudioMusicListFile).isDone == true)
            {
                LoadedMusicList();
            }
        }

        // Playlist and fade only advance while the Windows player is in front, or on other
        // platforms while in focus.
        if ((Application.platform == RuntimePlatform.WindowsPlayer && HasPaused == false) ||
            (Application.platform != RuntimePlatform.WindowsPlayer && isGameInFocus == true))
        {
            //Sounds

            if (Config.SoundOn == true)
            {

            }



            //Music

            if (MusicList != null)
            {
                if (isGameInFocus == true && Config.MusicOn == true)
                {
                    // Starts the wait only when nothing is timing and the current music has
                    // stopped, so the next song follows MusicListWait seconds after the last one
                    // ended.
                    if (MusicListTimer == null && CurrentAudioMusic != null && CurrentAudioMusic.isPlaying == false)   //needs this for initial song start
                    {
                        StartMusicListTimer();
                    }
                    if (MusicListTimer != null)
                    {
                        MusicListTimer.Update();

                        if (MusicListTimer.Finished == true)
                        {
                            MusicListTimer = null;

                            // A song still playing when the wait ends is left alone; the timer is
                            // already cleared, so a new wait starts once it stops.
                            if (CurrentAudioMusic == null || (CurrentAudioMusic != null && CurrentAudioMusic.isPlaying == false))  //no gameobject object or music has stopped playing
                            {
                                UnloadAsset("Sound/Music/" + MusicList[MusicListIndex] + ".unity3d");
                                // Example: with 3 songs and index 2, the index becomes 3, wraps to
                                // 0, and song 0 is requested.
                                MusicListIndex++;

                                if (MusicListIndex >= MusicList.Count) //wrap around
                                {
                                    MusicListIndex = 0;
                                }

                                Globals.WriteLog("MusicList: Playing next song.");

                                try
                                {
                                    if (MusicList.Count != 0)
                                    {
                                        // Frees a playlist bundle still pending from an earlier
                                        // request, if any; UnloadAsset ignores the empty path left
                                        // by LoadedMusicList.
                                        UnloadAsset(LoadingAudioMusicListFile);
                                        LoadingAudioMusicListFile = "Sound/Music/" + MusicList[MusicListIndex] + ".unity3d";
                                        Admin.GetAssetBundle(LoadingAudioMusicListFile);
                                    }
                                }
                                catch (Exception) { }   //sometimes low level error on ld android occurs
                            }
                        }
                    }
                }
            }



            //Fade

            if (FadeMusicTimer != null)
            {
                FadeMusicTimer.Update();

                if (CurrentAudioMusic != null)
                {
                    // Volume is the timer's inverse percentage times the starting volume; a value
                    // of 0.5 with a starting volume of 0.8 gives 0.4.
                    CurrentAudioMusic.volume = (FadeMusicTimer.GetPercentageInv() * FadeMusicOriginalVolume);  //reducer volume while increasing percentage
                }
                if (FadeMusicTimer.Finished == true)
                {
                    FadeMusicTimer = null;
                    if (CurrentAudioMusic != null)
                    {
                        CurrentAudioMusic.Stop();
                    }
                    // Clearing CurrentAudioMusic before PlayMusicFile means a fade with no target
                    // leaves no music current.
                    CurrentAudioMusic = null;
                    if (FadeToMusic != null)
                    {
                        // The new clip is only assigned now because FadeToMusic is MusicSource,
                        // the same source that was fading.
                        FadeToMusic.clip = FadeToClip;
                    }
                    PlayMusicFile(FadeToMusic);
                }
            }
        }



        // Resets focus every frame, so a false value set by a callback lasts only until the end of
        // the next Update.
        isGameInFocus = true;
    }

    /// <summary>
    /// Ends any playlist. With fadeOut the fade has no target, so the music fades over
    /// fadeOutLength seconds and then stops; otherwise it stops at once.
    /// </summary>
    public void StopMusic(bool fadeOut, float fadeOutLength)
    {
        MusicList = null;
        MusicListIndex = -1;

        if (CurrentAudioMusic != null)
        {
            if (fadeOut == true)
            {
                FadeMusicTimer = new Timer(fadeOutLength);
                FadeMusicTimer.Start();

                FadeToMusic = null;

                FadeMusicOriginalVolume = CurrentAudioMusic.volume;
            }
            else
            {
                CurrentAudioMusic.Stop();
                CurrentAudioMusic = null;
            }
        }
    }

    public void StopEnvironment(bool fadeOut, float fadeOutLength)
    {

    }

    public void StopSweetener(bool fadeOut, float fadeOutLength)
    {

    }

    /// <summary>
    /// Queues a single track. It is ignored while unfocused, drops any playlist, and returns early
    /// if the same path is already playing and restartIfSameSong is false. Otherwise it replaces
    /// any pending request with theMusic, and LoadedMusic plays it once Update sees the bundle
    /// ready.
    /// </summary>
    public void PlayMusic(string theMusic, bool fadeOut, bool restartIfSameSong, bool loop)
    {
        if (isGameInFocus == false)
        {
            return;
        }

        if (MusicList != null)
        {
            MusicList.Clear();
        }
        MusicList = null;
        MusicListIndex = -1;

        if (CurrentAudioMusic != null)
        {
            if (CurrentAudioMusicFile == theMusic && CurrentAudioMusic.isPlaying == true && restartIfSameSong == false)
            {
                return;
            }
        }

        // Frees a bundle requested earlier but not yet played, so only the latest request is
        // loaded.
        UnloadAsset(LoadingAudioMusicFile);

        LoadingAudioMusicFile = theMusic;

        LoadingFadeOut = fadeOut;
        LoadingLoop = loop;

        Admin.GetAssetBundle(LoadingAudioMusicFile);
    }

    /// <summary>
    /// Called by Update once the requested bundle is done; the bundle's main asset is taken as the
    /// clip.
    /// </summary>
    public void LoadedMusic()
    {
        AudioClip loadedClip = (AudioClip)Admin.GetAssetBundle(LoadingAudioMusicFile).assetBundle.mainAsset;
        if (MusicSource != null)
        {
            MusicSource.loop = LoadingLoop;
        }

        // With fadeOut and music already current, a one-second fade is queued and the new clip
        // waits in FadeToClip; with music switched off, the clip is swapped in at once.
        if (LoadingFadeOut == true && CurrentAudioMusic != null)
        {
            if (Config.MusicOn == true)
            {
                FadeMusicTimer = new Timer(1f);
                FadeMusicTimer.Start();

                FadeToMusic = MusicSource;
                FadeToClip = loadedClip;

                FadeMusicOriginalVolume = CurrentAudioMusic.volume;
            }
            else
            {
                MusicSource.clip = loadedClip;
                PlayMusicFile(MusicSource);
            }
        }
        else
        {
            // Without a fade, the previous track's bundle is freed unless the same path is being
            // replayed.
            if (CurrentAudioMusicFile != LoadingAudioMusicFile)
            {
                UnloadAsset(CurrentAudioMusicFile);
            }
            MusicSource.clip = loadedClip;

            PlayMusicFile(MusicSource);
        }
        CurrentAudioMusicFile = LoadingAudioMusicFile;
        // When music is disabled the source is stopped right after starting, leaving the new clip
        // assigned to it.
        if (Config.MusicOn == false && CurrentAudioMusic != null)
        {
            CurrentAudioMusic.Stop();
        }

        LoadingAudioMusicFile = string.Empty;
    }

    /// <summary>
    /// Starts a playlist of song names that map to 'Sound/Music/&lt;name&gt;.unity3d' bundles. The
    /// same list instance is ignored unless restartIfSameList is set, and a null or empty list only
    /// clears the playlist state.
    /// </summary>
    public void PlayMusicList(List<string> theMusicList, bool restartIfSameList, float waitLength)
    {
        if (MusicList == theMusicList && restartIfSameList == false)
        {
            return;
        }

        MusicList = null;
        MusicListIndex = -1;
        MusicListTimer = null;

        MusicListWait = waitLength;

        if (theMusicList == null || (theMusicList != null && theMusicList.Count == 0))
        {
            return;
        }

        MusicList = theMusicList;
        MusicListIndex = UnityEngine.Random.Range(0, MusicList.Count);

        LoadingAudioMusicListFile = "Sound/Music/" + MusicList[MusicListIndex] + ".unity3d";
        Admin.GetAssetBundle(LoadingAudioMusicListFile);

        Globals.WriteLog("MusicList: Starting first song.");
    }

    /// <summary>
    /// Plays the playlist song with looping off so it ends and Update can move to the next entry.
    /// </summary>
    public void LoadedMusicList()
    {
        MusicSource.clip = (AudioClip)Admin.GetAssetBundle(LoadingAudioMusicListFile).assetBundle.mainAsset;
        MusicSource.loop = false;

        PlayMusicFile(MusicSource);

        if (Config.MusicOn == false && CurrentAudioMusic != null)
        {
            CurrentAudioMusic.Stop();
        }

        LoadingAudioMusicListFile = string.Empty;
    }

    /// <summary>
    /// Makes theMusic the current music and applies the configured music volume each time; null is
    /// ignored.
    /// </summary>
    private void PlayMusicFile(AudioSource theMusic)
    {
        if (theMusic != null)
        {
            CurrentAudioMusic = theMusic;
            CurrentAudioMusic.volume = Config.MusicVolume;
            CurrentAudioMusic.Play();
        }
    }

    /// <summary>
    /// Plays a one-shot effect at Config.SoundVolume, doing nothing when sound is off or the source
    /// is null.
    /// </summary>
    public void PlaySound(AudioSource theSound)
    {
        if (Config.SoundOn == false)
        {
            return;
        }

        if (theSound != null)
        {
            theSound.volume = Config.SoundVolume;
            theSound.Play();
        }
    }

    private void StartMusicListTimer()
    {
        MusicListTimer = new Timer(MusicListWait);
        MusicListTimer.Start();
    }

    /// <summary>
    /// Clears playlist, fade and current-music state, then stops every playing AudioSource found in
    /// the loaded scenes, not only those held here.
    /// </summary>
    public void StopEverything()
    {
        MusicList = null;
        MusicListIndex = -1;

        FadeMusicTimer = null;

        MusicListTimer = null;

        CurrentAudioMusic = null;

        foreach (AudioSource snd in FindObjectsOfType(typeof(AudioSource)))
        {
            if (snd.isPlaying == true)
            {
                Globals.WriteLog("STOPPING: " + snd.name);
                snd.Stop();
            }
        }
    }

    /// <summary>
    /// Pauses every playing AudioSource and records it, so ContinueEverything restarts only what
    /// was paused.
    /// </summary>
    public void PauseEverything()
    {
        PausedList.Clear();
        PausedMovieList.Clear();

        foreach (AudioSource snd in FindObjectsOfType(typeof(AudioSource)))
        {
            if (snd.isPlaying == true)
            {
                Globals.WriteLog("PAUSING: " + snd.name);
                snd.Pause();
                PausedList.Add(snd);
            }
        }
    }

    /// <summary>
    /// Calls Play on each source recorded by PauseEverything, then empties both lists.
    /// </summary>
    public void ContinueEverything()
    {
        foreach (AudioSource snd in PausedList)
        {
            Globals.WriteLog("CONTINUE: " + snd.name);
            snd.Play();
        }

        PausedList.Clear();
        PausedMovieList.Clear();
    }



    /// <summary>
    /// Unloads the bundle whose key in Admin.AssetBundleWwws equals the lowercased path, including
    /// its loaded objects, and removes the entry; empty or unknown paths do nothing.
    /// </summary>
    public void UnloadAsset(string file)
    {
        if (file == string.Empty)
        {
            return;
        }

        foreach (KeyValuePair<string, WWW> kvp in Admin.AssetBundleWwws)
        {
            if (kvp.Key == file.ToLower())
            {
                kvp.Value.assetBundle.Unload(true);
                // Removing from the dictionary during enumeration only works because the loop
                // breaks straight after.
                Admin.AssetBundleWwws.Remove(kvp.Key);
                break;
            }
        }
    }
}
