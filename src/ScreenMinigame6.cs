/*
 * Runs a 7 by 7 rotating-tile path puzzle. Start lays out random tiles, overlays fixed tiles from
 * a level text file, and rerolls until the board is not already solved, then spawns sprites for
 * each tile. Each frame, Update lets an open dialog block play. Otherwise LogicMinigame highlights
 * the hovered tile and rotates it on mouse press, CheckPathOn floods outward from the start tile
 * marking reached tiles lit, and CheckOnOff swaps sprites to match. Reaching the exit without
 * touching a soldier tile starts the victory sequence, and LogicFinished steps three timers
 * through the victory panel, a fade and the load of the next story screen.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Awake runs before Start, so the panels Awake instantiates already exist when CreateLevel and the
/// win handling look them up by name.
/// </summary>
public class ScreenMinigame6 : MonoBehaviour 
{
	/// <summary>
	/// Random.Range's integer upper bound is exclusive, so Random.Range(1, NUM_LEVELS+1) with 1
	/// here always picks 1 and loads "m6-01".
	/// </summary>
	private const int NUM_LEVELS = 1;
	/// <summary>
	/// Grid size; OpenLevel reads exactly this many cells per row and this many rows from the level
	/// file.
	/// </summary>
	private const int NUM_HORIZONTAL = 7;
	private const int NUM_VERTICAL = 7;
	/// <summary>
	/// Screen position of cell (0,0); cells are 73 apart, so cell (2,1) lands at X 261+146=407 and
	/// Y 640-(102+73)=465.
	/// </summary>
	private const float START_X = 261;
	private const float START_Y = 102;

	public GameObject PrefabParticleMinigameFinished;
	public GameObject GoSkipButton;

	/// <summary>
	/// Normal and lit ("On") sprite prefabs for tile IDs 4 to 8 in order; the exit pair serves both
	/// the tile beside the exit and the separate exit tile, and Start has no lit version.
	/// </summary>
	public GameObject PrefabM601;
	public GameObject PrefabM601On;
	public GameObject PrefabM602;
	public GameObject PrefabM602On;
	public GameObject PrefabM603;
	public GameObject PrefabM603On;
	public GameObject PrefabM604;
	public GameObject PrefabM604On;
	public GameObject PrefabM605;
	public GameObject PrefabM605On;
	public GameObject PrefabM6Exit;
	public GameObject PrefabM6ExitOn;
	public GameObject PrefabM6Soldier;
	public GameObject PrefabM6SoldierOn;
	public GameObject PrefabM6Start;

	public Material materialMinigameBackground1;
	public Material materialMinigame6;

	/// <summary>
	/// All 49 grid tiles in row-major order (row by row, left to right); OpenLevel matches file
	/// cells to tiles by that index. ExitPiece is not in this list, so GetPiece never returns it.
	/// </summary>
	private ArrayList listPieces	= new ArrayList();
	/// <summary>
	/// StartPiece and NextToExitPiece come from the S and E markers in the level file; ExitPiece is
	/// built one column to the right of NextToExitPiece.
	/// </summary>
	private Minigame6Piece StartPiece	= null;
	private Minigame6Piece NextToExitPiece = null;
	private Minigame6Piece ExitPiece = null;

	/// <summary>
	/// mouseOverObject is the rotatable tile under the cursor this frame; mouseOverObjectGlow is
	/// the tile whose highlight sprite is currently shown.
	/// </summary>
	private Minigame6Piece mouseOverObject	= null;
	private Minigame6Piece mouseOverObjectGlow	= null;
	
	/// <summary>
	/// finishedTimer stays set from the win onward and freezes tile input; the other three timers
	/// are nulled once their step is done.
	/// </summary>
	private Timer finishedTimer		= null;
	private Timer FadeToExit		= null;
	private Timer SkipPuzzleTimer	= null;
	private Timer victoryTimer		= null;
	
	public ScreenMinigame6()
	{

	}

	/// <summary>
	/// Saves progress before the application closes.
	/// </summary>
	void OnApplicationQuit()
	{
		Globals.Save(false);

		Globals.OnApplicationQuitCheck();
	}
	
	void Awake()
	{
		Admin.CheckGameStart(Application.loadedLevelName);

		// All setup below, and CreateLevel in Start, is skipped unless the game start has loaded.
		if(Admin.GameStartLoaded == true)
		{
			Transform panelManagerTransform = GameObject.Find("UIPanelManager").transform;
			GameObject thePanelObject		= null;
			
			thePanelObject	= (GameObject) Instantiate(Admin.PrefabPanelCredits);
			thePanelObject.transform.parent = panelManagerTransform;
			// Stripping "(Clone)" leaves each panel named like its prefab, for the name-based
			// GameObject.Find lookups later in this class.
			thePanelObject.name = thePanelObject.name.Replace("(Clone)","");
			
			thePanelObject	= (GameObject) Instantiate(Admin.PrefabPanelOptions);
			thePanelObject.transform.parent = panelManagerTransform;
			thePanelObject.name = thePanelObject.name.Replace("(Clone)","");

			thePanelObject	= (GameObject) Instantiate(Admin.PrefabPanelHelp);
			thePanelObject.transform.parent = panelManagerTransform;
			thePanelObject.name = thePanelObject.name.Replace("(Clone)","");
			
			thePanelObject	= (GameObject) Instantiate(Admin.PrefabPanelGameMenu);
			thePanelObject.transform.parent = panelManagerTransform;
			thePanelObject.name = thePanelObject.name.Replace("(Clone)","");
			
			thePanelObject	= (GameObject) Instantiate(Admin.PrefabPanelVictory);
			thePanelObject.transform.parent = panelManagerTransform;
			thePanelObject.name = thePanelObject.name.Replace("(Clone)","");

			Globals.CreateMouseCursor(8);

			Globals.StartBlackBehindFade("BlackFadeObjectStart", false, false, -8.5f, 0f, 1f, 8, 1f, 0f);

			// Silences leftover audio before this minigame's music list is queued.
			Admin.SoundCore.StopEverything();
			
			List<string> M6List = new List<string>();
			M6List.Clear();
			
			M6List.Add("adventure_forest");
			M6List.Add("adventure_outside_cave");
			M6List.Add("adventure_outside_tower");
			M6List.Add("adventure_secret_room");
			M6List.Add("creepy_inside_house");
			M6List.Add("creepy_inside_ship");
			M6List.Add("creepy_kitchen");
			M6List.Add("creepy_library");
			M6List.Add("creepy_witch_house");
			M6List.Add("mystery_cave");
			M6List.Add("mystery_mask");
			M6List.Add("mystery_museum");
			M6List.Add("mystery_mystical_room");
			M6List.Add("mystery_temple");
			M6List.Add("peaceful_beach");
			M6List.Add("peaceful_captains_cabin");
			M6List.Add("peaceful_docks");
			M6List.Add("peaceful_living_room");
			M6List.Add("peaceful_river");
			M6List.Add("peaceful_ship_deck");
			M6List.Add("pleasant_fountain");
			M6List.Add("pleasant_gate");
			M6List.Add("pleasant_market");
			M6List.Add("pleasant_pirate_bar");
			M6List.Add("really_scary_boathouse");
			M6List.Add("really_scary_ghostship");
			M6List.Add("really_scary_hidden_loft");
			M6List.Add("really_scary_hidden_room");
			M6List.Add("really_scary_prison");
			
			Admin.SoundCore.PlayMusicList(M6List, false, 1f);

			// The skip button stays hidden until SkipPuzzleTimer runs out after the intro dialog
			// is confirmed.
			GoSkipButton.SetActiveRecursively(false);

			Globals.SetLocalizationTextMinigame();
			Globals.SetAllButtonsClickSound();
		}
	}

	void Start()
	{
		if(Admin.GameStartLoaded == true)
		{
			Globals.SetUiManagerToTouchpad();
			
			// Built in Start rather than Awake, so the panels instantiated in Awake already exist.
			CreateLevel();
		}
	}

	void Update() 
	{
		Admin.LogicDebug();

		// While a game dialog is open it gets the frame to itself: puzzle logic, finish timers and
		// keys wait until it closes.
		if(Admin.CurrentGameDialog != null)
		{
			Admin.CurrentGameDialog.Update();

			// CurrentGameDialog is checked again because the dialog's own Update may have cleared
			// it; the SkipPuzzleTimer null check starts the countdown only once.
			if(Admin.CurrentGameDialog != null && Admin.CurrentGameDialog.HasPressedOK == true && SkipPuzzleTimer == null)
			{
				SkipPuzzleTimer = new Timer(Globals.SKIP_PUZZLE_WAIT);
				SkipPuzzleTimer.Start();
			}

			return;
		}
		else if(SkipPuzzleTimer != null)
		{
			// Counts down only after the dialog has closed, then reveals the skip button.
			SkipPuzzleTimer.Update();

			if(SkipPuzzleTimer.Finished == true)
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
		// Escape presses the exit button of the game menu panel if that panel is open; the Menu
		// key opens the menu.
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			GameObject currentPanel = GameObject.Find("PanelGameMenuUI");
			
			if(currentPanel != null)
			{
				PanelGameMenuUI currentScript = currentPanel.GetComponent<PanelGameMenuUI>();
				
				if(currentScript != null)
				{
					currentScript.ButtonExit();
				}
			}
		}
		
		if(Input.GetKeyUp(KeyCode.Menu))
		{
			ButtonMenu();
		}
	}

	/// <summary>
	/// Called by the skip button to win without solving the puzzle.
	/// </summary>
	private void CompleteMinigame()
	{
		CreateFinishedParticle();
	}
	
	private void LogicMinigame()
	{
		// Tiles ignore input while the game menu is open or after the puzzle is won.
		if(Admin.IsShowingMenu == true || finishedTimer != null)
		{
			return;
		}

		mouseOverObject = null;

		foreach(Minigame6Piece tempPiece in listPieces)
		{
			// Only IDs 4 to 8 rotate; start, exit and soldier tiles never react to the cursor.
			if(tempPiece.PieceID >= 4 && tempPiece.PieceID <= 8 && tempPiece.IsMouseOver() == true)
			{
				// The highlight is cleared on every hovered frame and rebuilt after the loop, so
				// after a rotation it switches to the lit or unlit variant matching the new
				// PieceOn.
				if(mouseOverObjectGlow != null)
				{
					if(mouseOverObjectGlow.gameObjectMO != null)
					{
						mouseOverObjectGlow.gameObjectMO.active = false;
					}

					if(mouseOverObjectGlow.gameObjectOnMO != null)
					{
						mouseOverObjectGlow.gameObjectOnMO.active = false;
					}

					mouseOverObjectGlow = null;
				}

				mouseOverObject = tempPiece;

				// GetMouseButton reports a held button, so keeping it pressed rotates the tile
				// again each time the previous rotation animation stops.
				if(Input.GetMouseButton(0) == true)
				{
					if(tempPiece.animateRotation == null || (tempPiece.animateRotation != null && tempPiece.animateRotation.running == false))
					{
						tempPiece.NextRotation();
						
						// Relights the path after every rotation; a winning rotation starts the
						// victory sequence from inside CheckPathOn.
						CheckPathOn();

						Admin.SoundCore.PlaySound(Admin.SoundCore.SoundRotatePiece);
					}
				}
			}
		}

		if(mouseOverObject != null)
		{
			if(mouseOverObjectGlow == null)
			{
				mouseOverObjectGlow = mouseOverObject;
				
				GameObject GameObjectMO = null;
				
				if(mouseOverObjectGlow.gameObjectMO != null)
				{
					mouseOverObjectGlow.gameObjectMO.active = false;
				}
				
				if(mouseOverObjectGlow.gameObjectOnMO != null)
				{
					mouseOverObjectGlow.gameObjectOnMO.active = false;
				}
				
				// Lit tiles use the highlight child of their lit sprite, unlit tiles the one of
				// their normal sprite.
				if(mouseOverObjectGlow.PieceOn == false)
				{
					GameObjectMO = mouseOverObjectGlow.gameObjectMO;
				}
				else
				{
					GameObjectMO = mouseOverObjectGlow.gameObjectOnMO;
				}

				if(GameObjectMO != null)
				{
					GameObjectMO.active = true;
					PackedSprite currentSprite = (PackedSprite) GameObjectMO.GetComponent("PackedSprite");

					// Each channel is 255/255, that is 1, so the highlight is drawn at full white
					// and full opacity.
					currentSprite.SetColor(new Color(255f / 255, 255f / 255, 255f / 255, 255f / 255));
				}
			}
		}
		else if(mouseOverObjectGlow != null)
		{
			// The cursor is over no rotatable tile, so the last highlight is hidden.
			if(mouseOverObjectGlow.gameObjectMO != null)
			{
				mouseOverObjectGlow.gameObjectMO.active = false;
			}
			
			if(mouseOverObjectGlow.gameObjectOnMO != null)
			{
				mouseOverObjectGlow.gameObjectOnMO.active = false;
			}

			mouseOverObjectGlow = null;
		}
	}

	private void LogicFinished()
	{
		// Checked before finishedTimer, so a FadeToExit created below only starts counting on the
		// next frame.
		if(FadeToExit != null)
		{
			FadeToExit.Update();
			
			if(FadeToExit.Finished == true)
			{
				FadeToExit = null;
				
				Admin.CurrentGameDialog = null;
				
				EZAnimator.instance.EndAll();

				// Advances the story before loading ScreenGame; the load is skipped if a level is
				// already loading.
				Admin.NextStoryScreen(false);

				if(Application.isLoadingLevel == false)
				{
					Admin.LoadAssets = null;
					
					Globals.LoadGotoScreen("ScreenGame");
				}
			}
		}
		
		if(finishedTimer != null)
		{
			finishedTimer.Update();
			
			// The FadeToExit null check keeps a second fade timer from being created while the
			// first runs.
			if(finishedTimer.Finished == true && FadeToExit == null)
			{
				// One-second fade to black while music, environment and sweetener audio fade out
				// over 0.75 seconds.
				FadeToExit = new Timer(1);
				FadeToExit.Start();
				
				Globals.StartBlackBehindFade("BlackFadeObjectStart", true, false, -8.5f, 0f, 1f, 8, 1f, 0f);
				
				Admin.SoundCore.StopMusic(true, 0.75f);
				Admin.SoundCore.StopEnvironment(true, 0.75f);
				Admin.SoundCore.StopSweetener(true, 0.75f);
			}
		}
		
		if(victoryTimer != null)
		{
			victoryTimer.Update();
			
			// Three seconds after the win the victory panel is dismissed and the dimming fade is
			// run with its two values swapped from the one CreateFinishedParticle starts.
			if(victoryTimer.Finished == true)
			{
				UIPanelManager currentSetScreen = (UIPanelManager) GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
				
				currentSetScreen.Dismiss(UIPanelManager.MENU_DIRECTION.Auto);
				
				Globals.StartBlackBehindFade("BlackFadeObject", true, true, 2.5f, 0.6f, 0f, 0, 1f, 0f);
				
				victoryTimer = null;
			}
		}
	}

	/// <summary>
	/// Builds the board: random tiles, level file overlay, whole-board rerolls until the path is
	/// not already complete, then sprites, the exit tile, the initial lit path and the intro
	/// dialog.
	/// </summary>
	private void CreateLevel()
	{
		bool isValidLevel				= false;

		string m6FileName = "m6-";
		string OpenFilename;

		int m6FileNumber = UnityEngine.Random.Range(1, NUM_LEVELS+1);

		// PadLeft gives two digits, so level 1 becomes "m6-01" under Resources/levels.
		OpenFilename = m6FileName + m6FileNumber.ToString().PadLeft(2, '0');

		while(isValidLevel == false)
		{
			listPieces.Clear();
			
			// Reset on each attempt; 0 never matches a rolled ID, so the first tile is kept as
			// rolled.
			int currentID				= 0;

			for(int sy = 0; sy < NUM_VERTICAL; sy++)
			{
				for(int sx = 0; sx < NUM_HORIZONTAL; sx++)
				{
					Minigame6Piece newPiece = new Minigame6Piece();
					
					newPiece.ArrayX = sx;
					newPiece.ArrayY = sy;
					
					// Rolls one of the five rotatable IDs 4 to 8, the upper bound being exclusive.
					newPiece.PieceID = UnityEngine.Random.Range(4, (8 + 1));
					
					// Rerolls until the ID differs from the tile just placed in row-major order:
					// if the previous tile is 6, a new 6 is drawn again. This also spans the end
					// of one row and the start of the next.
					while(currentID == newPiece.PieceID)
					{
						newPiece.PieceID = UnityEngine.Random.Range(4, (8 + 1));
					}

					currentID = newPiece.PieceID;
					
					newPiece.SetRandomRotation();
					
					listPieces.Add(newPiece);
				}
			}

			OpenLevel(OpenFilename);

			// Boards solved before any move are thrown away; ExitPiece is still null on this pass,
			// so a true result cannot start the victory sequence.
			if(CheckPathOn() == true)
			{
				isValidLevel = false;
			}
			else
			{
				isValidLevel = true;
			}
		}

		foreach(Minigame6Piece tempPiece in listPieces)
		{
			// Y is mirrored against 640, so row 0 gets the largest Y (538) and row 6 the smallest
			// (100).
			tempPiece.X = START_X + (tempPiece.ArrayX * 73);
			tempPiece.Y = 640 - (START_Y + (tempPiece.ArrayY * 73));
			
			Vector3 pos = Globals.GetScreenToWorldPoint(tempPiece.X, tempPiece.Y, 3.5f, 0.5f, 0.78f, true, true);

			// IDs 4 to 8 map to prefab pairs 01 to 05, 3 is a soldier, 2 the tile beside the exit
			// and 1 the start; any other ID gets no sprite.
			if(tempPiece.PieceID == 4)
			{
				CreateLevelFunction(tempPiece, "01", pos, PrefabM601, PrefabM601On);
			}
			else if(tempPiece.PieceID == 5)
			{
				CreateLevelFunction(tempPiece, "02", pos, PrefabM602, PrefabM602On);
			}
			else if(tempPiece.PieceID == 6)
			{
				CreateLevelFunction(tempPiece, "03", pos, PrefabM603, PrefabM603On);
			}
			else if(tempPiece.PieceID == 7)
			{
				CreateLevelFunction(tempPiece, "04", pos, PrefabM604, PrefabM604On);
			}
			else if(tempPiece.PieceID == 8)
			{
				CreateLevelFunction(tempPiece, "05", pos, PrefabM605, PrefabM605On);
			}
			else if(tempPiece.PieceID == 3)
			{
				CreateLevelFunction(tempPiece, "Soldier", pos, PrefabM6Soldier, PrefabM6SoldierOn);
			}
			else if(tempPiece.PieceID == 2)
			{
				CreateLevelFunction(tempPiece, "NextToExit", pos, PrefabM6Exit, PrefabM6ExitOn);
			}
			else if(tempPiece.PieceID == 1)
			{
				CreateLevelFunction(tempPiece, "Start", pos, PrefabM6Start, null);
			}

			tempPiece.SetRotationOnObjects();
		}

		// The exit sits one column right of NextToExitPiece, at ArrayX 7 if that tile is in the
		// last column, outside the grid; CheckPathOn lights it when NextToExitPiece is reached
		// with its right side open.
		if(NextToExitPiece != null)
		{
			ExitPiece = new Minigame6Piece();
			
			ExitPiece.X = START_X + ((NextToExitPiece.ArrayX + 1) * 73);
			ExitPiece.Y = 640 - (START_Y + (NextToExitPiece.ArrayY * 73));
			Vector3 pos = Globals.GetScreenToWorldPoint(ExitPiece.X, ExitPiece.Y, 3.5f, 0.5f, 0.78f, true, true);
			CreateLevelFunction(ExitPiece, "Exit", pos, PrefabM6Exit, PrefabM6ExitOn);
		}
		
		// Lights the opening path; the reroll loop already made sure this cannot report a win.
		CheckPathOn();
		
		CheckOnOff();

		// Loads the background and tile textures from asset bundles into the shared materials.
		materialMinigameBackground1.mainTexture = (Texture2D) Admin.GetAssetBundle("Textures/MinigameBackground1.unity3d").assetBundle.mainAsset;
		materialMinigame6.mainTexture = (Texture2D) Admin.GetAssetBundle("Textures/Minigame6.unity3d").assetBundle.mainAsset;
		
		// Opens the intro dialog that Update waits on; confirming it starts the skip-button
		// countdown.
		Admin.ShowDialog("m06-s", false, false, "", 0.0f);
	}

	/// <summary>
	/// Instantiates a tile's normal and lit sprites, takes each one's "TileMO" child as its hover
	/// highlight, shows only the normal sprite and names them from column, row and textName: column
	/// 3, row 5, ID 4 gives "M6-35-01", "M6-35-01MO", "M6-35-01On" and "M6-35-01OnMO". A null
	/// prefab leaves its fields unset.
	/// </summary>
	private void CreateLevelFunction(Minigame6Piece piece, string textName, Vector3 thePos, GameObject preFabMain, GameObject preFabMainOn)
	{
		if(preFabMain != null)
		{
			piece.gameObject = (GameObject) Instantiate(preFabMain, thePos, Quaternion.identity);
			Transform foundTransform = piece.gameObject.transform.FindChild("TileMO");
			
			if(foundTransform)
			{
				piece.gameObjectMO = foundTransform.gameObject;
			}
		}
		
		if(preFabMainOn != null)
		{
			piece.gameObjectOn = (GameObject) Instantiate(preFabMainOn, thePos, Quaternion.identity);
			Transform foundTransform = piece.gameObjectOn.transform.FindChild("TileMO");
			
			if(foundTransform)
			{
				piece.gameObjectOnMO = foundTransform.gameObject;
			}
		}
		
		if(piece.gameObject != null)
		{
			piece.gameObject.transform.position = thePos;
			piece.gameObject.active = true;
			piece.gameObject.name = ("M6-" + piece.ArrayX.ToString() + piece.ArrayY.ToString() + "-" + textName);
		}
		
		if(piece.gameObjectMO != null)
		{
			piece.gameObjectMO.transform.position = thePos;
			piece.gameObjectMO.active = false;
			piece.gameObjectMO.name = ("M6-" + piece.ArrayX.ToString() + piece.ArrayY.ToString() + "-" + textName + "MO");
		}
		
		if(piece.gameObjectOn != null)
		{
			piece.gameObjectOn.transform.position = thePos;
			piece.gameObjectOn.active = false;
			piece.gameObjectOn.name = ("M6-" + piece.ArrayX.ToString() + piece.ArrayY.ToString() + "-" + textName + "On");
		}
		
		if(piece.gameObjectOnMO != null)
		{
			piece.gameObjectOnMO.transform.position = thePos;
			piece.gameObjectOnMO.active = false;
			piece.gameObjectOnMO.name = ("M6-" + piece.ArrayX.ToString() + piece.ArrayY.ToString() + "-" + textName + "OnMO");
		}
	}

	/// <summary>
	/// Reads two characters per cell, row by row, into the tiles already in listPieces, so
	/// CreateLevel must fill listPieces first. The first character is the piece ID digit, the
	/// second a rotation digit or a marker.
	/// </summary>
	private void OpenLevel(string filename)
	{
		TextAsset textAsset = (TextAsset) Resources.Load("levels/" + filename);

		using (var asset = new StreamReader(new MemoryStream(textAsset.bytes)))
		{
			char[] piece = new char[2];

			int pieceID	= 0;
			int rotation = 0;
			int totalPieces = 0;

			for(int sy = 0; sy < NUM_VERTICAL; sy++)
			{
				for(int sx = 0; sx < NUM_HORIZONTAL; sx++)
				{
					Minigame6Piece tempPiece = (Minigame6Piece) listPieces[totalPieces];

					asset.Read(piece, 0, 2);
					
					pieceID = int.Parse(piece[0].ToString());
					
					// S marks the start and E the tile beside the exit; both force rotation 0. Any
					// other non-digit makes int.Parse throw FormatException.
					if(piece[1].ToString() == "S")
					{
						rotation = 0;
						
						StartPiece = tempPiece;
					}
					else if(piece[1].ToString() == "E")
					{
						rotation = 0;
						
						NextToExitPiece = tempPiece;
					}
					else
					{
						rotation = int.Parse(piece[1].ToString());
					}

					// An ID digit of 0 keeps the random tile and its random rotation, though an S
					// or E marker still registers it.
					if(pieceID != 0)
					{
						tempPiece.PieceID	= pieceID;
						tempPiece.PieceOn	= false;
						
						// Maps the rotation digit to degrees: 1 is 90, 2 is 180, 3 is 270,
						// anything else 0.
						switch (rotation)
						{
							case 0 :
							default :
								tempPiece.Rotation = 0;
								break;

							case 1 :
								tempPiece.Rotation = 90;
								break;

							case 2 :
								tempPiece.Rotation = 180;
								break;

							case 3 :
								tempPiece.Rotation = 270;
								break;
						}
					}

					totalPieces++;
				}
				
				// Skips two characters at the end of each row before the next row's cells.
				asset.Read(piece, 0, 2);
			}
		}
	}

	/// <summary>
	/// Linear search by grid position; returns null for any position off the grid, which is how
	/// CheckPathOn stops at the board edges.
	/// </summary>
	private Minigame6Piece GetPiece(int X, int Y)
	{
		foreach(Minigame6Piece tempPiece in listPieces)
		{
			if(tempPiece.ArrayX == X && tempPiece.ArrayY == Y)
			{
				return tempPiece;
			}
		}

		return null;
	}

	/// <summary>
	/// Breadth-first flood from StartPiece: pieceList is the queue and currentPieceID its read
	/// index, so each tile is expanded once in the order reached. Returns true only when the exit
	/// is reached, no soldier is touched and no win is already under way.
	/// </summary>
	private bool CheckPathOn()
	{
		ArrayList pieceList = new ArrayList();

		Minigame6Piece currentPiece;
		Minigame6Piece nextPiece;

		int currentPieceID	= 0;

		bool exitFound		= false;
		bool exit2Found		= false;
		bool isSoldierFound	= false;

		if(StartPiece == null)
		{
			return false;
		}

		// Every tile starts unlit, so tiles cut off by the last rotation go dark.
		foreach(Minigame6Piece tempPiece in listPieces)
		{
			tempPiece.PieceOn = false;
		}

		if(ExitPiece != null)
		{
			ExitPiece.PieceOn = false;
		}
		
		StartPiece.PieceOn = true;
		pieceList.Add(StartPiece);

		currentPiece = (Minigame6Piece) pieceList[currentPieceID];
		
		while(currentPiece != null)
		{
			// The tile beside the exit counts as a full connection only when its right side,
			// openPaths[1], is open, which also lights the separate exit tile.
			if(currentPiece == NextToExitPiece)
			{
				exitFound = true;
				
				bool[] openPaths = currentPiece.GetOpenPaths();
				
				if(openPaths[1] == true)
				{
					exit2Found = true;
					if(ExitPiece != null)
					{
						ExitPiece.PieceOn = true;
					}
				}
			}
			
			currentPiece.PieceOn = true;

			// UP
			nextPiece = GetPiece(currentPiece.ArrayX, currentPiece.ArrayY - 1);

			// Direction indices are 0 up, 1 right, 2 down, 3 left for both GetOpenPaths and
			// CheckCanLightUp. A soldier (ID 3) reached through an opening sets isSoldierFound,
			// which blocks the win.
			if(nextPiece != null && nextPiece.PieceID == 3)
			{
				bool[] openPaths = currentPiece.GetOpenPaths();
				
				if(openPaths[0] == true)
				{
					nextPiece.PieceOn = true;
					isSoldierFound = true;
				}
				
			}
			else if(nextPiece != null && nextPiece.PieceID == 2)
			{
				// An open side facing an ID 2 tile lights it and sets exitFound.
				bool[] openPaths = currentPiece.GetOpenPaths();
				
				if(openPaths[0] == true)
				{
					nextPiece.PieceOn = true;
					exitFound = true;
				}
				
			}
			else if(nextPiece != null && currentPiece.CheckCanLightUp(0, nextPiece) == true && pieceList.Contains(nextPiece) == false)
			{
				// Any other neighbour is queued only if CheckCanLightUp approves this direction
				// and it is not queued yet; soldier and ID 2 tiles are never queued, so the flood
				// stops at them.
				pieceList.Add(nextPiece);
			}

			// DOWN
			nextPiece = GetPiece(currentPiece.ArrayX, currentPiece.ArrayY + 1);
			
			if(nextPiece != null && nextPiece.PieceID == 3)
			{
				bool[] openPaths = currentPiece.GetOpenPaths();
				
				if(openPaths[2] == true)
				{
					nextPiece.PieceOn = true;
					isSoldierFound = true;
				}
				
			}
			else if(nextPiece != null && nextPiece.PieceID == 2)
			{
				bool[] openPaths = currentPiece.GetOpenPaths();
				
				if(openPaths[2] == true)
				{
					nextPiece.PieceOn = true;
					exitFound = true;
				}
				
			}
			else if(nextPiece != null && currentPiece.CheckCanLightUp(2, nextPiece) == true && pieceList.Contains(nextPiece) == false)
			{
				pieceList.Add(nextPiece);
			}

			// LEFT
			nextPiece = GetPiece(currentPiece.ArrayX - 1, currentPiece.ArrayY);
			
			if(nextPiece != null && nextPiece.PieceID == 3)
			{
				bool[] openPaths = currentPiece.GetOpenPaths();
				
				if(openPaths[3] == true)
				{
					nextPiece.PieceOn = true;
					isSoldierFound = true;
				}
				
			}
			else if(nextPiece != null && nextPiece.PieceID == 2)
			{
				bool[] openPaths = currentPiece.GetOpenPaths();
				
				if(openPaths[3] == true)
				{
					nextPiece.PieceOn = true;
					exitFound = true;
				}
				
			}
			else if(nextPiece != null && currentPiece.CheckCanLightUp(3, nextPiece) == true && pieceList.Contains(nextPiece) == false)
			{
				pieceList.Add(nextPiece);
			}

			// RIGHT
			nextPiece = GetPiece(currentPiece.ArrayX + 1, currentPiece.ArrayY);
			
			if(nextPiece != null && nextPiece.PieceID == 3)
			{
				bool[] openPaths = currentPiece.GetOpenPaths();
				
				if(openPaths[1] == true)
				{
					nextPiece.PieceOn = true;
					isSoldierFound = true;
				}
				
			}
			else if(nextPiece != null && nextPiece.PieceID == 2)
			{
				bool[] openPaths = currentPiece.GetOpenPaths();
				
				if(openPaths[1] == true)
				{
					nextPiece.PieceOn = true;
					exitFound = true;
				}
				
			}
			else if(nextPiece != null && currentPiece.CheckCanLightUp(1, nextPiece) == true && pieceList.Contains(nextPiece) == false)
			{
				pieceList.Add(nextPiece);
			}

			// When the read index passes the end of pieceList, every reachable tile has been
			// expanded and the loop ends.
			currentPieceID++;

			if(pieceList.Count - 1 >= currentPieceID)
			{
				currentPiece = (Minigame6Piece) pieceList[currentPieceID];
			}
			else
			{
				currentPiece = null;
			}
		}

		// Updates sprites before returning, whether or not the puzzle is won.
		CheckOnOff();
		
		// The finishedTimer check stops a second victory sequence once one is under way.
		if(exitFound == true && exit2Found == true && isSoldierFound == false && finishedTimer == null)
		{
			// ExitPiece is still null while CreateLevel tests random boards, so only real play
			// reaches the victory sequence.
			if(ExitPiece != null)
			{
				CreateFinishedParticle();
			}
			
			return true;
		}

		return false;
	}

	/// <summary>
	/// Starts the win sequence: finishedTimer, which also freezes tile input; disabled menu and
	/// skip buttons; the completion sound; the victory panel on layer 8 behind a dimming fade; and
	/// the three-second victoryTimer handled in LogicFinished.
	/// </summary>
	private void CreateFinishedParticle()
	{
		finishedTimer = new Timer(Globals.MINIGAME_FINISHED_LENGTH);
		
		finishedTimer.Start();
		
		UIButton currentButton = (UIButton) GameObject.Find("ButtonMenu").GetComponent("UIButton");
		
		currentButton.controlIsEnabled = false;
		
		GameObject skipObject = GameObject.Find("ButtonSkip");
		
		if(skipObject != null)
		{
			currentButton = (UIButton) skipObject.GetComponent("UIButton");
			
			currentButton.controlIsEnabled = false;
		}
		
		Admin.SoundCore.PlaySound(Admin.SoundCore.SoundPuzzleDone);
		
		GameObject currentPanel	= GameObject.Find("PanelVictory");
		
		Globals.SetGameObjectAndChildrenLayer(currentPanel.transform, 8);
		
		UIPanelManager currentSetScreen = (UIPanelManager) GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
		
		currentSetScreen.BringIn("PanelVictory");
		
		Globals.StartBlackBehindFade("BlackFadeObject", true, true, 2.5f, 0f, 0.6f, 0, 1f, 0f);
		
		victoryTimer = new Timer(3);
		victoryTimer.Start();
	}

	/// <summary>
	/// Shows the lit sprite for tiles with PieceOn set and the normal sprite otherwise; the exit
	/// tile is handled separately because it is not in listPieces.
	/// </summary>
	private void CheckOnOff()
	{
		foreach(Minigame6Piece tempPiece in listPieces)
		{
			// Applies each tile's rotation to its sprites before choosing which one is visible.
			tempPiece.SetRotationOnObjects();
			if(tempPiece.PieceOn == true)
			{
				if(tempPiece.gameObject != null)
				{
					tempPiece.gameObject.active = false;
				}
				
				if(tempPiece.gameObjectOn != null)
				{
					tempPiece.gameObjectOn.active = true;
				}
			}
			else
			{
				if(tempPiece.gameObject != null)
				{
					tempPiece.gameObject.active = true;
				}
				
				if(tempPiece.gameObjectOn != null)
				{
					tempPiece.gameObjectOn.active = false;
				}
			}
		}

		if(ExitPiece != null)
		{
			if(ExitPiece.PieceOn == true)
			{
				if(ExitPiece.gameObject != null)
				{
					ExitPiece.gameObject.active = false;
				}
				
				if(ExitPiece.gameObjectOn != null)
				{
					ExitPiece.gameObjectOn.active = true;
				}
			}
			else
			{
				if(ExitPiece.gameObject != null)
				{
					ExitPiece.gameObject.active = true;
				}
				
				if(ExitPiece.gameObjectOn != null)
				{
					ExitPiece.gameObjectOn.active = false;
				}
			}
		}
	}

	/// <summary>
	/// Ignored while a dialog is open, or while a panel is showing before the puzzle is won;
	/// otherwise completes the puzzle as if solved.
	/// </summary>
	private void ButtonSkip()
	{
		UIPanelManager currentSetScreen = (UIPanelManager) GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
		
		if(finishedTimer == null && currentSetScreen.CurrentPanel != null)
		{
			return;
		}
		
		if(Admin.CurrentGameDialog != null)
		{
			return;
		}

		CompleteMinigame();
	}

	/// <summary>
	/// Opens the game menu only during play: not after the win and not while another panel or
	/// dialog is showing.
	/// </summary>
	private void ButtonMenu()
	{
		UIPanelManager currentSetScreen = (UIPanelManager) GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");

		if(finishedTimer != null || currentSetScreen.CurrentPanel != null)
		{
			return;
		}

		if(Admin.CurrentGameDialog != null)
		{
			return;
		}

		UIButton currentButton = (UIButton) GameObject.Find("ButtonMenu").GetComponent("UIButton");
		
		currentButton.controlIsEnabled = false;
		
		currentSetScreen.BringIn("PanelGameMenu");
		Globals.StartBlackBehindFade("BlackFadeObject", true, true, 2.5f, 0f, 0.6f, 0, 1f, 0f);
		
		// Setting IsShowingMenu makes LogicMinigame ignore the tiles while the menu is up.
		Admin.IsShowingMenu = true;
		
		GameObject currentPanel	= GameObject.Find("PanelGameMenu");
		
		Globals.SetGameObjectAndChildrenLayer(currentPanel.transform, 8);
	}
}
