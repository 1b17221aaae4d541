/*
 * Runs a measuring puzzle in which the player drags small glasses of fixed volume onto three big
 * glasses until each holds exactly its target. Awake and Start build the panels, music and level
 * only when Admin reports the game start loaded. Each Update then either services an open dialog
 * and stops, or runs LogicMinigame for dragging and pouring, LogicFinished for the victory and
 * exit sequence, and UpdateKeys. One shared timer animates a single pour at a time. Once
 * finishedTimer is set, play freezes while the victory panel shows and the scene fades out to the
 * story screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScreenMinigame7 : MonoBehaviour
{
	#region Variables - Inspector
	
	public GameObject PrefabPanelGameMenu;
	public GameObject PrefabParticleMinigameFinished;
	public GameObject PrefabAnimParticleMagicGlass;
	
	public GameObject GoSkipButton;
	
	public Material materialMinigame7Background;
	public Material materialMinigame7;
	
	#endregion
	
	#region Variables - Non-Persistent
	
	/// <summary>
	/// Untyped lists of Minigame7BigGlass and Minigame7SmallGlass. The foreach loops cast each
	/// entry back, and the finish checks treat an empty list as unsolved.
	/// </summary>
	private ArrayList listBigGlasses = new ArrayList();
	private ArrayList listSmallGlasses = new ArrayList();
	
	/// <summary>
	/// The one small glass following the pointer, or null when nothing is held.
	/// </summary>
	private Minigame7SmallGlass draggingSmallGlass = null;
	/// <summary>
	/// These three fields describe the single pour in progress. While bigGlassIncreaseTimer is set,
	/// no other glass can be dropped.
	/// </summary>
	private Minigame7BigGlass bigGlassIncreasingGlass = null;
	private float bigGlassIncreaseValue = 0;
	private Timer bigGlassIncreaseTimer = null;
	
	/// <summary>
	/// Set once all big glasses are correct. From then on LogicMinigame returns at once and
	/// LogicFinished drives the exit.
	/// </summary>
	private Timer finishedTimer;
	private Timer FadeToExit;
	
	private Timer SkipPuzzleTimer;
	
	private Timer victoryTimer;
	/// <summary>
	/// Keeps the stuck dialog to at most one showing, because ButtonReset never clears it.
	/// </summary>
	private bool shownResetMessageBox = false;
	
	#endregion
	
	private void OnApplicationQuit()
	{
		Globals.Save(false);
		Globals.OnApplicationQuitCheck();
	}

	private void Awake()
	{
		// Scene setup here and in Start runs only when Admin reports the game start as loaded.
		Admin.CheckGameStart(Application.loadedLevelName);
		
		if (Admin.GameStartLoaded == true)
		{
			// Create UI
			
			Transform TransformUIPanelManager = GameObject.Find("UIPanelManager").transform;
			
			GameObject theGameObject = null;
			theGameObject = (GameObject)Instantiate(Admin.PrefabPanelCredits);
			theGameObject.transform.parent = TransformUIPanelManager;
			// Each panel is parented to UIPanelManager and loses the "(Clone)" suffix that
			// Instantiate adds, so later lookups by name see the prefab's own name.
			theGameObject.name = theGameObject.name.Replace("(Clone)", string.Empty);
			
			theGameObject = (GameObject)Instantiate(Admin.PrefabPanelOptions);
			theGameObject.transform.parent = TransformUIPanelManager;
			theGameObject.name = theGameObject.name.Replace("(Clone)", string.Empty);
			
			theGameObject = (GameObject)Instantiate(Admin.PrefabPanelHelp);
			theGameObject.transform.parent = TransformUIPanelManager;
			theGameObject.name = theGameObject.name.Replace("(Clone)", string.Empty);
			
			theGameObject = (GameObject)Instantiate(Admin.PrefabPanelGameMenu);
			theGameObject.transform.parent = TransformUIPanelManager;
			theGameObject.name = theGameObject.name.Replace("(Clone)", string.Empty);
			
			theGameObject = (GameObject)Instantiate(Admin.PrefabPanelVictory);
			theGameObject.transform.parent = TransformUIPanelManager;
			theGameObject.name = theGameObject.name.Replace("(Clone)", string.Empty);
			
			// Fade In
			
			Globals.CreateMouseCursor(8);
			Globals.StartBlackBehindFade("BlackFadeObjectStart", false, false, -8.5f, 0, 1, 8, 1, 0);
			
			// Music
			
			Admin.SoundCore.StopEverything();
			
			List<string> musicList = new List<string>();
			musicList.Clear();
			
			musicList.Add("adventure_forest");
			musicList.Add("adventure_outside_cave");
			musicList.Add("adventure_outside_tower");
			musicList.Add("adventure_secret_room");
			musicList.Add("creepy_inside_house");
			musicList.Add("creepy_inside_ship");
			musicList.Add("creepy_kitchen");
			musicList.Add("creepy_library");
			musicList.Add("creepy_witch_house");
			musicList.Add("mystery_cave");
			musicList.Add("mystery_mask");
			musicList.Add("mystery_museum");
			musicList.Add("mystery_mystical_room");
			musicList.Add("mystery_temple");
			musicList.Add("peaceful_beach");
			musicList.Add("peaceful_captains_cabin");
			musicList.Add("peaceful_docks");
			musicList.Add("peaceful_living_room");
			musicList.Add("peaceful_river");
			musicList.Add("peaceful_ship_deck");
			musicList.Add("pleasant_fountain");
			musicList.Add("pleasant_gate");
			musicList.Add("pleasant_market");
			musicList.Add("pleasant_pirate_bar");
			musicList.Add("really_scary_boathouse");
			musicList.Add("really_scary_ghostship");
			musicList.Add("really_scary_hidden_loft");
			musicList.Add("really_scary_hidden_room");
			musicList.Add("really_scary_prison");
			
			Admin.SoundCore.PlayMusicList(musicList, false, 1.0f);
			
			// The skip button stays hidden until SkipPuzzleTimer runs out in Update.
			GoSkipButton.SetActiveRecursively(false);
			
			Globals.SetLocalizationTextMinigame();
		}
	}
	
	private void Start()
	{
		if (Admin.GameStartLoaded == true)
		{
			Globals.SetUiManagerToTouchpad();
			
			// Ends by opening the intro dialog "m07-s", so the first frames only service that
			// dialog.
			CreateLevel();
			
			Globals.SetAllButtonsClickSound();
		}
	}
	
	private void Update()
	{
		Admin.LogicDebug();
		
		// While any dialog is open, it gets the frame, and the puzzle, finish sequence and keys
		// are skipped.
		if (Admin.CurrentGameDialog != null)
		{
			Admin.CurrentGameDialog.Update();
			
			// Checked again before HasPressedOK is read. Pressing OK starts the skip countdown
			// only if none is running.
			if (Admin.CurrentGameDialog != null)
			if (Admin.CurrentGameDialog.HasPressedOK == true)
			{
				if (SkipPuzzleTimer == null)
				{
					SkipPuzzleTimer = new Timer(Globals.SKIP_PUZZLE_WAIT);
					SkipPuzzleTimer.Start();
				}
			}
			
			return;
		}
		
		if (SkipPuzzleTimer != null)
		{
			SkipPuzzleTimer.Update();
			// When the wait ends the skip button appears, and the timer is dropped so this happens
			// once per countdown.
			if (SkipPuzzleTimer.Finished == true)
			{
				SkipPuzzleTimer = null;
				
				GoSkipButton.SetActiveRecursively(true);
			}
		}
		
		// LogicMinigame runs before LogicFinished, so a glass completed this frame is detected in
		// the same frame.
		LogicMinigame();
		
		LogicFinished();
		
		UpdateKeys();
	}
	
	#region Logic
	
	public void UpdateKeys()
	{
		// Escape goes to the game menu's exit handler, but only if the PanelGameMenuUI object and
		// component exist.
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			GameObject goPanelGameMenu = GameObject.Find("PanelGameMenuUI");
			
			if (goPanelGameMenu != null)
			{
				PanelGameMenuUI panelGameMenuUI = goPanelGameMenu.GetComponent<PanelGameMenuUI>();
				
				if (panelGameMenuUI != null)
				{
					panelGameMenuUI.ButtonExit();
				}
			}
		}
		
		if (Input.GetKeyUp(KeyCode.Menu))
		{
			ButtonMenu();
		}
	}
	
	private void CompleteMinigame()
	{
		// Sets every big glass to its target and redraws it. The next LogicFinished then sees all
		// glasses correct and starts the finish sequence.
		foreach (Minigame7BigGlass theGlass in listBigGlasses)
		{
			theGlass.filledVolume = theGlass.correctVolume;
			SetBigGlassLevel(theGlass, theGlass.filledVolume);
		}
	}
	
	private void LogicMinigame()
	{
		// Play is frozen while the game menu is up or once the puzzle is solved.
		if (Admin.IsShowingMenu == true || finishedTimer != null)
			return;
		
		Vector3 worldPosition;
		
		if (draggingSmallGlass != null)
		{
			// The held glass is placed each frame at the world point that
			// Globals.GetScreenToWorldPoint gives for the mouse.
			Vector3 worldPositionOnGround = Globals.GetScreenToWorldPoint(Input.mousePosition.x,
				Input.mousePosition.y,
				3.75f,
				0,
				0,
				false,
				true);
			
			draggingSmallGlass.gameObject.transform.position = worldPositionOnGround;
		}
		
		bool hasInit = false;
		bool hasStartedBigGlassIncrease = false;
		
		if (Input.GetMouseButton(0))
		{
			foreach (Minigame7SmallGlass theSmallGlass in listSmallGlasses)
			{
				Vector3 tempPosition = theSmallGlass.gameObject.transform.position;
				
				// A glass left at depth 4.25, the depth return moves use, with no ITween component
				// on it, is pushed back to depth 5.
				if (tempPosition.z == 4.25f && theSmallGlass.gameObject.GetComponent("ITween") == null)
					theSmallGlass.gameObject.transform.position = new Vector3(theSmallGlass.gameObject.transform.position.x, theSmallGlass.gameObject.transform.position.y, 5f);
				
				// Pressing over an unused glass other than the held one picks it up. Any glass
				// already held is first sent home.
				if (theSmallGlass.IsMouseOver() == true && draggingSmallGlass != theSmallGlass && theSmallGlass.HasBeenUsed == false)
				{
					if (draggingSmallGlass != null)
					{
						worldPosition = Globals.GetWorldPos(FingerGestures.GetFinger(0).Position);
						// The previous glass is set at the finger's world position at depth 4.25,
						// then tweened to OriginalPosition in 0.75 s, calling
						// OnCompleteMovingBackSmallGlass on this object.
						draggingSmallGlass.gameObject.transform.position = new Vector3(worldPosition.x, worldPosition.y, 3f);
						
						Vector3 tempPositionDragging = new Vector3(draggingSmallGlass.gameObject.transform.position.x, draggingSmallGlass.gameObject.transform.position.y, 4.25f);
						Vector3 tempPositionMove = new Vector3(draggingSmallGlass.OriginalPosition.x, draggingSmallGlass.OriginalPosition.y, 4.25f);
						
						draggingSmallGlass.gameObject.transform.position = tempPositionDragging;
						
						iTween.MoveTo(draggingSmallGlass.gameObject, iTween.Hash("position", tempPositionMove, "time", 0.75f,
							"oncomplete", "OnCompleteMovingBackSmallGlass",
							"oncompletetarget", this.gameObject));
						
						draggingSmallGlass = null;
					}
					
					draggingSmallGlass = theSmallGlass;
					
					hasInit = true;
				}
			}
		}
		
		// On release over a big glass that is not yet correct, with no pour running, the glass is
		// poured if the total stays at or under 0.81, just above the largest target of 0.80.
		// Otherwise a full sound plays and the glass stays held, to be sent home below. Example:
		// big glass 2 holding 0.55 accepts 0.25 (0.80) but refuses 0.30 (0.85).
		if (Input.GetMouseButton(0) == false && draggingSmallGlass != null)
		{
			foreach (Minigame7BigGlass theBigGlass in listBigGlasses)
			{
				if (draggingSmallGlass != null && theBigGlass.IsMouseOver() == true && bigGlassIncreaseTimer == null)
				{
					if (theBigGlass.filledVolume != theBigGlass.correctVolume)
					{
						if (theBigGlass.filledVolume + draggingSmallGlass.Volume <= 0.81f)
						{
							// Start Volume Increase
							
							bigGlassIncreaseTimer = new Timer(0.5f);
							bigGlassIncreaseTimer.Start();
							
							bigGlassIncreaseValue = draggingSmallGlass.Volume;
							
							bigGlassIncreasingGlass = theBigGlass;
							bigGlassIncreasingGlass.SmallGlasses.Add(draggingSmallGlass);
							
							// Remove from outside
							
							draggingSmallGlass.gameObject.SetActiveRecursively(false);
							draggingSmallGlass.HasBeenUsed = true;
							
							draggingSmallGlass = null;
							
							hasStartedBigGlassIncrease = true;
							
							Admin.SoundCore.PlaySound(Admin.SoundCore.SoundJugBubble4);
						}
						else
						{
							Admin.SoundCore.PlaySound(Admin.SoundCore.SoundFilledFull);
						}
					}
				}
			}
		}
		
		// A glass released anywhere it was not poured tweens back to OriginalPosition in 0.75 s at
		// depth 4.25, with no completion callback.
		if (draggingSmallGlass != null && hasInit == false && hasStartedBigGlassIncrease == false && Input.GetMouseButton(0) == false)
		{
			// If we didn't drag the small glasses onto the big glasses
			
			worldPosition = Globals.GetWorldPos(FingerGestures.GetFinger(0).Position);
			draggingSmallGlass.gameObject.transform.position = new Vector3(worldPosition.x, worldPosition.y, 3f);
			
			Vector3 tempPositionDragging = new Vector3(draggingSmallGlass.gameObject.transform.position.x, draggingSmallGlass.gameObject.transform.position.y, 4.25f);
			Vector3 tempPositionMove = new Vector3(draggingSmallGlass.OriginalPosition.x, draggingSmallGlass.OriginalPosition.y, 4.25f);
			
			draggingSmallGlass.gameObject.transform.position = tempPositionDragging;
			
			iTween.MoveTo(draggingSmallGlass.gameObject, iTween.Hash("position", tempPositionMove, "time", 0.75f));
			draggingSmallGlass = null;
		}
		
		if (bigGlassIncreaseTimer != null)
		{
			bigGlassIncreaseTimer.Update();
			
			// During the 0.5 s pour the sprite is drawn at filledVolume plus the timer's fraction
			// of the added volume. filledVolume itself changes only when the timer ends.
			SetBigGlassLevel(bigGlassIncreasingGlass, bigGlassIncreasingGlass.filledVolume + bigGlassIncreaseValue * bigGlassIncreaseTimer.GetPercentage());
			
			if (bigGlassIncreaseTimer.Finished == true)
			{
				bigGlassIncreaseTimer = null;
				// Rounding to two places makes float sums such as 0.30 + 0.10 equal 0.40f exactly,
				// which the == and != comparisons against correctVolume depend on.
				bigGlassIncreasingGlass.filledVolume = (float)Math.Round(bigGlassIncreasingGlass.filledVolume + bigGlassIncreaseValue, 2);
				
				SetBigGlassLevel(bigGlassIncreasingGlass, bigGlassIncreasingGlass.filledVolume);
				
				bigGlassIncreasingGlass = null;
				bigGlassIncreaseValue = 0;
				
				// Check if we are finished
				
				bool allSmallGlassesUsed = true;
				bool shownFinished = true;
				
				// Check if finished
				
				if (listBigGlasses.Count == 0)
				{
					shownFinished = false;
				}
				else
				{
					foreach (Minigame7BigGlass theBigGlass in listBigGlasses)
					{
						if (theBigGlass.filledVolume != theBigGlass.correctVolume)
						{
							shownFinished = false;
						}
					}
				}
				
				// An unsolved puzzle with every small glass poured can't be finished. The ten
				// volumes sum to 1.80, exactly the 0.40 + 0.80 + 0.60 of the targets, so a
				// solution uses every glass, and the reset dialog is offered.
				if (shownFinished == false)
				{
					if (listSmallGlasses.Count == 0)
					{
						allSmallGlassesUsed = false;
					}
					else
					{
						foreach (Minigame7SmallGlass theSmallGlass in listSmallGlasses)
						{
							if (theSmallGlass.HasBeenUsed == false)
							{
								allSmallGlassesUsed = false;
							}
						}
					}
					
					if (allSmallGlassesUsed == true)
					{
						if (shownResetMessageBox == false)
						{
							shownResetMessageBox = true;
							
							Admin.ShowDialog("m07-reset", false, false, string.Empty, 0f);
						}
					}
				}
			}
		}
	}
	
	private void LogicFinished()
	{
		if (FadeToExit != null)
		{
			FadeToExit.Update();
			
			if (FadeToExit.Finished == true)
			{
				FadeToExit = null;
				
				// When the 1 s exit fade ends, dialogs and EZ animations are cleared, the story
				// advances, and ScreenGame loads unless a level load is already under way.
				Admin.CurrentGameDialog = null;
				EZAnimator.instance.EndAll();
				Admin.NextStoryScreen(false);
				
				if (Application.isLoadingLevel == false)
				{
					Admin.LoadAssets = null;
					
					Globals.LoadGotoScreen("ScreenGame");
				}
			}
		}
		
		// The same all-correct test as in LogicMinigame, run every frame so that CompleteMinigame
		// also triggers it.
		if (finishedTimer == null)
		{
			// Check if finished
			
			bool shownFinished = true;
			
			if (listBigGlasses.Count == 0)
			{
				shownFinished = false;
			}
			else
			{
				foreach (Minigame7BigGlass theBigGlass in listBigGlasses)
				{
					if (theBigGlass.filledVolume != theBigGlass.correctVolume)
					{
						shownFinished = false;
						break;
					}
				}
			}
			
			if (shownFinished == true)
			{
				// Start scene finish countdown
				
				finishedTimer = new Timer(Globals.MINIGAME_FINISHED_LENGTH);
				finishedTimer.Start();
				
				UIButton buttonMenu = (UIButton)GameObject.Find("ButtonMenu").GetComponent("UIButton");
				buttonMenu.controlIsEnabled = false;
				
				UIButton buttonReset = (UIButton)GameObject.Find("ButtonReset").GetComponent("UIButton");
				buttonReset.controlIsEnabled = false;
				
				GameObject tempButtonSkip = GameObject.Find("ButtonSkip");
				if (tempButtonSkip != null)
				{
					UIButton buttonSkip = (UIButton)tempButtonSkip.GetComponent("UIButton");
					buttonSkip.controlIsEnabled = false;
				}
				
				Admin.SoundCore.PlaySound(Admin.SoundCore.SoundPuzzleDone);
				
				// Setup victory cutscene
				
				GameObject PanelVictory = GameObject.Find("PanelVictory");
				Globals.SetGameObjectAndChildrenLayer(PanelVictory.transform, 8);
				
				UIPanelManager panelManager = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
				panelManager.BringIn("PanelVictory");
				
				Globals.StartBlackBehindFade("BlackFadeObject", true, true, 2.5f, 0, 0.6f, 0, 1, 0);
				
				victoryTimer = new Timer(3f);
				victoryTimer.Start();
			}
		}
		else
		{
			// After finished
			finishedTimer.Update();
			
			// When the countdown ends, a 1 s exit fade starts and the music, environment and
			// sweetener sounds fade over 0.75 s.
			if (finishedTimer.Finished == true && FadeToExit == null)
			{
				FadeToExit = new Timer(1f);
				FadeToExit.Start();
				
				Globals.StartBlackBehindFade("BlackFadeObjectStart", true, false, -8.5f, 0, 1, 8, 1, 0);
				
				Admin.SoundCore.StopMusic(true, 0.75f);
				Admin.SoundCore.StopEnvironment(true, 0.75f);
				Admin.SoundCore.StopSweetener(true, 0.75f);
			}
		}
		
		if (victoryTimer != null)
		{
			victoryTimer.Update();
			
			// After 3 s the victory panel is dismissed and the backdrop fade runs with its 0 and
			// 0.6 arguments swapped.
			if (victoryTimer.Finished == true)
			{
				UIPanelManager panelManager = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
				panelManager.Dismiss();
				
				Globals.StartBlackBehindFade("BlackFadeObject", true, true, 2.5f, 0.6f, 0, 0, 1, 0);
				
				victoryTimer = null;
			}
		}
	}
	
	private void CreateLevel()
	{
		// Big Glasses
		
		AddBigGlass(1, 0.40f);
		// The targets are fixed here, and the IDs must match the scene objects Big1-Big3 and
		// Small1-Small10 that AddBigGlass and AddSmallGlass find by name.
		AddBigGlass(2, 0.80f);
		AddBigGlass(3, 0.60f);
		
		// Small Glasses
		
		// Step 1
		AddSmallGlass(1, 0.30f, 0.60f);
		// Each small glass has a Volume used for pouring and a separate GlassPercentage used only
		// to draw its fill.
		AddSmallGlass(2, 0.25f, 0.50f);
		AddSmallGlass(3, 0.10f, 0.25f);
		AddSmallGlass(4, 0.05f, 0.20f);
		
		// Step 2
		AddSmallGlass(5, 0.20f, 0.40f);
		AddSmallGlass(6, 0.10f, 0.20f);
		
		// Step 3
		AddSmallGlass(7, 0.30f, 0.60f);
		AddSmallGlass(8, 0.05f, 0.20f);
		
		// Step 4
		AddSmallGlass(9, 0.20f, 0.40f);
		
		// Step 5
		AddSmallGlass(10, 0.25f, 0.50f);
		
		// Background
		
		materialMinigame7Background.mainTexture = (Texture2D)Admin.GetAssetBundle("Textures/Minigame7Background.unity3d").assetBundle.mainAsset;
		
		materialMinigame7.mainTexture = (Texture2D)Admin.GetAssetBundle("Textures/Minigame7.unity3d").assetBundle.mainAsset;
		
		// Initial Dialog
		
		Admin.ShowDialog("m07-s", false, false, string.Empty, 0f);
	}
	
	private void AddBigGlass(int theID, float theCorrectVolume)
	{
		Minigame7BigGlass theBigGlass = new Minigame7BigGlass();
		theBigGlass.ID = theID;
		
		// The glass and its NotCorrect, Correct and Empty children are found by name. X and Y
		// store the screen position times Globals.SCALE_UP for the glass's hit test.
		theBigGlass.gameObject = GameObject.Find("Big" + theID.ToString());
		theBigGlass.notCorrectGameObject = theBigGlass.gameObject.transform.FindChild("NotCorrect").gameObject;
		theBigGlass.correctGameObject = theBigGlass.gameObject.transform.FindChild("Correct").gameObject;
		theBigGlass.emptyGameObject = theBigGlass.gameObject.transform.FindChild("Empty").gameObject;
		theBigGlass.textVolume = (TextMesh)theBigGlass.emptyGameObject.transform.FindChild("Text").gameObject.GetComponent("TextMesh");
		
		theBigGlass.correctVolume = theCorrectVolume;
		
		Vector3 screenPosition = Camera.mainCamera.WorldToScreenPoint(theBigGlass.gameObject.transform.position);
		theBigGlass.X = screenPosition.x * Globals.SCALE_UP;
		theBigGlass.Y = screenPosition.y * Globals.SCALE_UP;
		
		listBigGlasses.Add(theBigGlass);
		
		// Drawn empty at the start, and since no target is 0 this shows the NotCorrect sprite.
		SetBigGlassLevel(theBigGlass, 0);
	}
	
	private void AddSmallGlass(int theID, float theVolume, float theGlassPercentage)
	{
		Minigame7SmallGlass theSmallGlass = new Minigame7SmallGlass();
		theSmallGlass.ID = theID;
		theSmallGlass.Volume = theVolume;
		theSmallGlass.GlassPercentage = theGlassPercentage;
		
		theSmallGlass.gameObject = GameObject.Find("Small" + theSmallGlass.ID.ToString());
		
		Vector3 screenPosition = Camera.mainCamera.WorldToScreenPoint(theSmallGlass.gameObject.transform.position);
		theSmallGlass.X = screenPosition.x * Globals.SCALE_UP;
		theSmallGlass.Y = screenPosition.y * Globals.SCALE_UP;
		
		// OriginalPosition is the home that every return tween and ButtonReset use.
		theSmallGlass.OriginalPosition = theSmallGlass.gameObject.transform.position;
		
		listSmallGlasses.Add(theSmallGlass);
		
		SetSmallGlassLevel(theSmallGlass, theSmallGlass.GlassPercentage);
	}
	
	private void SetSmallGlassLevel(Minigame7SmallGlass theGlass, float percentage)
	{
		PackedSprite glass = (PackedSprite)theGlass.gameObject.GetComponent("PackedSprite");
		
		// TruncateTop cuts the sprite from the top down to the given fraction, which gives the
		// visible fill.
		glass.TruncateTop(percentage);
	}
	
	private void SetBigGlassLevel(Minigame7BigGlass bigGlass, float percentage)
	{
		PackedSprite glass = null;
		
		bigGlass.textVolume.text = string.Empty;
		
		// An exact match shows the Correct sprite, spawns the glow particle once at 110 units
		// below the glass and depth 5.75, and plays the correct sound on every such call. Any
		// other level destroys the particle and shows NotCorrect.
		if (percentage == bigGlass.correctVolume)
		{
			bigGlass.correctGameObject.active = true;
			bigGlass.notCorrectGameObject.active = false;
			
			if (bigGlass.particleObject == null)
			{
				bigGlass.particleObject = (GameObject)Instantiate(PrefabAnimParticleMagicGlass);
				bigGlass.particleObject.transform.parent = bigGlass.gameObject.transform;
				bigGlass.particleObject.transform.position = new Vector3(bigGlass.gameObject.transform.position.x,
					bigGlass.gameObject.transform.position.y - 110,
					5.75f);
				
				PackedSprite particleSprite = (PackedSprite)bigGlass.particleObject.GetComponent("PackedSprite");
				
				FadeSprite.Do(particleSprite, EZAnimation.ANIM_MODE.ToThenFrom, new Color(1,1,1,0), new Color(1,1,1,1), EZAnimation.linear, 0.5f);
			}
			
			glass = (PackedSprite)bigGlass.correctGameObject.GetComponent("PackedSprite");
			
			Admin.SoundCore.PlaySound(Admin.SoundCore.SoundRiddleCorrect);
		}
		else
		{
			if (bigGlass.particleObject != null)
			{
				GameObject.Destroy(bigGlass.particleObject);
				bigGlass.particleObject = null;
			}
			
			bigGlass.correctGameObject.active = false;
			bigGlass.notCorrectGameObject.active = true;
			
			glass = (PackedSprite)bigGlass.notCorrectGameObject.GetComponent("PackedSprite");
		}
		
		glass.TruncateTop(percentage);
	}
	
	#endregion
	
	#region Buttons
	
	private void ButtonSkip()
	{
		UIPanelManager panelManager = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
		
		// Unlike the guard in ButtonMenu, this one only blocks while a panel is open before
		// solving.
		if (finishedTimer == null && panelManager.CurrentPanel != null)
			return;
		
		if (Admin.CurrentGameDialog != null)
			return;
		
		CompleteMinigame();
	}
	
	private void ButtonMenu()
	{
		UIPanelManager panelManager = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
		
		// Blocked once solved or while any panel is open.
		if (finishedTimer != null || panelManager.CurrentPanel != null)
			return;
		
		if (Admin.CurrentGameDialog != null)
			return;
		
		UIButton buttonMenu = (UIButton)GameObject.Find("ButtonMenu").GetComponent("UIButton");
		buttonMenu.controlIsEnabled = false;
		
		UIButton buttonReset = (UIButton)GameObject.Find("ButtonReset").GetComponent("UIButton");
		buttonReset.controlIsEnabled = false;
		
		panelManager.BringIn("PanelGameMenu");
		
		Globals.StartBlackBehindFade("BlackFadeObject", true, true, 2.5f, 0, 0.6f, 0, 1, 0);
		
		// IsShowingMenu freezes LogicMinigame while the menu is up.
		Admin.IsShowingMenu = true;
		
		GameObject PanelGameMenu = GameObject.Find("PanelGameMenu");
		Globals.SetGameObjectAndChildrenLayer(PanelGameMenu.transform, 8);
	}
	
	private void ButtonReset()
	{
		UIPanelManager panelManager = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
		
		if (finishedTimer == null && panelManager.CurrentPanel != null)
			return;
		
		if (Admin.CurrentGameDialog != null)
			return;
		
		// Resest big jars
		
		foreach (Minigame7BigGlass theBigGlass in listBigGlasses)
		{
			// Every big glass is emptied and every small glass returns home, visible and unused.
			// Then any held glass and any running pour are dropped.
			theBigGlass.filledVolume = 0;
			theBigGlass.SmallGlasses.Clear();
			SetBigGlassLevel(theBigGlass, 0);
		}
		
		// Reset small jars
		
		foreach (Minigame7SmallGlass theSmallGlass in listSmallGlasses)
		{
			theSmallGlass.HasBeenUsed = false;
			theSmallGlass.gameObject.transform.position = theSmallGlass.OriginalPosition;
			theSmallGlass.gameObject.SetActiveRecursively(true);
		}
		
		draggingSmallGlass = null;
		// Clearing the timer stops a pour midway. Its volume was never written to filledVolume, so
		// nothing partial is left.
		bigGlassIncreaseTimer = null;
		bigGlassIncreaseValue = 0;
		
		Admin.SoundCore.PlaySound(Admin.SoundCore.SoundReset);
	}
	
	private void ButtonInstructions()
	{
		UIPanelManager panelManager = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
		
		if (finishedTimer == null && panelManager.CurrentPanel != null)
			return;
		
		if (Admin.CurrentGameDialog != null)
			return;
		
		// The help dialog pauses the puzzle through the early return in Update.
		Admin.ShowDialog("m07-h", false, false, string.Empty, 0f);
	}
	
	#endregion
}
