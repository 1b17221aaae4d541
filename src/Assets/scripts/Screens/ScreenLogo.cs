/*
 * Plays start-up logos before the title screen: Start scans Data/logos for numbered image files
 * with optional sound, and NextLogo shows them one at a time under a three-phase black overlay.
 * Update advances on timer end or on a click, Escape or Return, and OnGUI draws the logo and
 * overlay. After the last logo, or when none are found, it loads ScreenTitle.
 */
using UnityEngine;
using System.Collections;

public class ScreenLogo : MonoBehaviour {
  private const string LOGO_PATH = "/Data/logos/";
  private const string LOGO_PATH_PREFIX = "logo-";
  
  /// <summary>
  /// Overlay phase lengths in seconds, 4 s per logo in total.
  /// </summary>
  private const float FADE_PHASE_1 = 1.75f;
  private const float FADE_PHASE_2 = 0.75f;
  private const float FADE_PHASE_3 = 1.5f;
  
  public Texture blackTexture;
  
  private int logoIndex = 0;
  private Texture2D currentLogo;
  private AudioClip currentAudioClip;
  private ArrayList logoList = new ArrayList();
  private Timer fadeTimer = null;
  private bool hasResetInput = false;

  public void Awake() {
    Admin.CheckGameStart(Application.loadedLevelName);
  }
	// <summary>
	// Use this for early initialization.
	// </summary>
	public void Start() {
    // The first logo is shown half a second after start, and only when Admin.GameStartLoaded is
    // set.
    if (Admin.GameStartLoaded) {
      ScanForLogos();
      Screen.showCursor = false;
      Invoke("NextLogo", 0.5f);
      Globals.SetAllButtonsClickSound();
    }
	}
  
  public void OnGUI() {
    if (currentLogo != null) {
      GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), currentLogo);
    }
    if (fadeTimer != null) {
      Color tempColorSaver = GUI.color;
	    // Phase 0 uses GetPercentageInv as the overlay alpha, phase 1 keeps it clear, and phase 2
	    // uses GetPercentage. GUI.color is restored afterwards so later GUI draws are not tinted.
	    switch(fadeTimer.CurrentPhase) {
        case 0:
          GUI.color = new Color(0f, 0f, 0f, fadeTimer.GetPercentageInv());
          break;
        case 1:
          GUI.color = new Color(0f, 0f, 0f, 0f);
          break;
        case 2:
          GUI.color = new Color(0f, 0f, 0f, fadeTimer.GetPercentage());
          break;
      }
      GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), blackTexture);
      GUI.color = tempColorSaver;
    }
  }
  
  public void Update() {
    if (!hasResetInput && Input.GetMouseButtonDown(0)) {
      Input.ResetInputAxes();
      hasResetInput = true;
    }
    if (fadeTimer != null) {
      fadeTimer.Update();

      if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Return)) {
        NextLogo();
      }
      // Checked again because NextLogo above may have nulled the timer after the last logo.
      if (fadeTimer != null && fadeTimer.Finished) {
        NextLogo();
      }
    }

    // The clip plays once, as soon as it is ready, and is then dropped.
    if (currentAudioClip != null && currentAudioClip.isReadyToPlay) {
      AudioSource.PlayClipAtPoint(currentAudioClip, Vector3.zero, Config.SoundVolume);
      currentAudioClip = null;
    }
  }
  
  private void NextLogo() {
    if (logoList.Count == 0 || logoIndex >= logoList.Count) {
      fadeTimer = null;
      currentLogo = null;
	    Globals.LoadGotoScreen("ScreenTitle");
    } else {
      LogoPart logoPart = (LogoPart)logoList[logoIndex];
      
      WWW www = new WWW("file:///" + logoPart.imageFile);
      currentLogo = www.texture;
      www.Dispose();
      if (Config.SoundOn && logoPart.audioFile != string.Empty) {
      	 WWW audioWWW = new WWW("file:///" + logoPart.audioFile);
        currentAudioClip = audioWWW.audioClip;
      }
      
      fadeTimer = new Timer(FADE_PHASE_1);
      fadeTimer.AddPhase(FADE_PHASE_2);
      fadeTimer.AddPhase(FADE_PHASE_3);
      fadeTimer.Start();
      
      logoIndex++;
    }
  }

  /// <summary>
  /// Probes logo-0, logo-1 and onwards, preferring .png over .jpg and .ogg over .wav, and stops at
  /// the first index without an image. For example, with logo-0.png and logo-1.jpg but no logo-2,
  /// two logos are found and logo-3 is never checked.
  /// </summary>
  private void ScanForLogos() {
    int index = 0;
    bool finishedScanning = false;
    string logoFileBase = string.Empty;
    while (!finishedScanning) {
      LogoPart logoPart = new LogoPart();
      
      finishedScanning = true;
      logoFileBase = Application.dataPath + LOGO_PATH + LOGO_PATH_PREFIX + index.ToString();

      if (System.IO.File.Exists(logoFileBase + ".png")) {
        finishedScanning = false;
        logoPart.imageFile = logoFileBase + ".png";
      } else if (System.IO.File.Exists(logoFileBase + ".jpg")) {
        finishedScanning = false;
        logoPart.imageFile= logoFileBase + ".jpg";
      }
      
      if (System.IO.File.Exists(logoFileBase + ".ogg")) {
        logoPart.audioFile = logoFileBase + ".ogg";
      } else if (System.IO.File.Exists(logoFileBase + ".wav")) {
        logoPart.audioFile = logoFileBase + ".wav";
      }
      
      if (logoPart.imageFile != string.Empty) {
        logoList.Add(logoPart);
      }
      index++;
    }
  }
}

public class LogoPart {
  /// <summary>
  /// An empty string means no file; audio is optional, while an image is required for a logo to be
  /// listed.
  /// </summary>
  public string imageFile = string.Empty;
  public string audioFile = string.Empty;
  public LogoPart() {
  }
}
