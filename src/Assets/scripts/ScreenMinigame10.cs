/*
 * Runs a 4x4 sliding puzzle scene in which clicking an arrow cycles one row or column of pieces,
 * and the puzzle is solved when every piece's type equals its column index. Awake builds the UI
 * panels, cursor and music, and Start calls CreateLevel, which gathers the arrows, fills the
 * listPieces grid from a level text asset and places the pieces. Each frame, Update first services
 * any open dialog, then runs LogicMinigame (click to MovePieces to SetPiecePositions),
 * LogicFinished (win check and a chain of timers ending in a scene change) and UpdateKeys. The
 * grid and the timers are shared state: once finishedTimer is set, clicks and the menu are
 * ignored.
 */
using System;
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;

public class ScreenMinigame10 : MonoBehaviour 
{
    
	private const float START_X = 254.5f;
	private const float START_Y = 278f;
	private const float NEXT_COLUMN_X = 150f;
	private const float TILE_WIDTH = 100f;
	private const float TILE_HEIGHT = 80f;
	/// <summary>
	/// Random.Range with int arguments excludes its upper bound, so with this value the only level
	/// name built is "m10-01".
	/// </summary>
	private const int NUM_LEVELS = 1;
	private const int NUM_HORIZONTAL = 4;
	private const int NUM_VERTICAL = 4;
	
	public GameObject PrefabParticleMinigameFinished;
	public GameObject GoSkipButton;
	public GameObject GoColumn1;
	public GameObject GoColumn2;
	public GameObject GoColumn3;
	public GameObject GoColumn4;
	
	public Material materialMinigameBackground2;
	public Material materialMinigame10;
	
	/// <summary>
	/// Indexed [column, row]; each cell's piece keeps ArrayX/ArrayY equal to that cell, and
	/// SetPiecePositions places objects from those fields rather than from the loop indices.
	/// </summary>
	private Minigame10Piece[,] listPieces;
	private Timer finishedTimer;
	private Timer FadeToExit;
	private Timer SkipPuzzleTimer;
	private Timer victoryTimer;
	
	/// <summary>
	/// Holds sixteen arrow objects, four per index 1 to 4, filled once in CreateLevel;
	/// LogicMinigame and HideArrows walk it.
	/// </summary>
	private ArrayList listArrows = new ArrayList();

    private void OnApplicationQuit()
    {
        Globals.Save(false);
        Globals.OnApplicationQuitCheck();
    }

	private void Awake()
	{
        Admin.CheckGameStart(Application.loadedLevelName);

        // Scene setup runs only when Admin reports the game start as loaded; Start and the win
        // check rely on the same flag.
        if (Admin.GameStartLoaded == true)
        {
            // Dialog Music Bars
            Transform parent = GameObject.Find("UIPanelManager").transform;
            GameObject goPanel = null;


            // --------------- Credits ---------------
            goPanel = (GameObject)Instantiate(Admin.PrefabPanelCredits);
            goPanel.transform.parent = parent;
            // Stripping "(Clone)" keeps the prefab name so later GameObject.Find calls such as
            // "PanelVictory" and "PanelGameMenu" can locate these panels.
            goPanel.name = goPanel.name.Replace("(Clone)", string.Empty);

            // --------------- Options ---------------
            goPanel = (GameObject)Instantiate(Admin.PrefabPanelOptions);
            goPanel.transform.parent = parent;
            goPanel.name = goPanel.name.Replace("(Clone)", string.Empty);

            // --------------- Help ---------------
            goPanel = (GameObject)Instantiate(Admin.PrefabPanelHelp);
            goPanel.transform.parent = parent;
            goPanel.name = goPanel.name.Replace("(Clone)", string.Empty);

            // --------------- Game Menu ---------------
            goPanel = (GameObject)Instantiate(Admin.PrefabPanelGameMenu);
            goPanel.transform.parent = parent;
            goPanel.name = goPanel.name.Replace("(Clone)", string.Empty);

            // --------------- Victory ---------------
            goPanel = (GameObject)Instantiate(Admin.PrefabPanelVictory);
            goPanel.transform.parent = parent;
            goPanel.name = goPanel.name.Replace("(Clone)", string.Empty);
            
            // --------------- Mouse Cursor ---------------
            Globals.CreateMouseCursor(8);

            Globals.StartBlackBehindFade("BlackFadeObjectStart", false, false, -8.5f, 0f, 1f, 8, 1f, 0f);


            Admin.SoundCore.StopEverything();

            // --------------- Music ------------------
            List<string> list = new List<string>();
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
            // ------------------------------------------

            GoSkipButton.SetActiveRecursively(false);
            Globals.SetLocalizationTextMinigame();
		}
	}

    void Start()
    {
		if (Admin.GameStartLoaded == true)
		{
            // Camera is not ready in Awake() so we call when the first level is being loaded
            Globals.SetUiManagerToTouchpad();            
            CreateLevel();
            Globals.SetAllButtonsClickSound();
		}
	}
	
	private void Update()
	{
		Admin.LogicDebug();
		
		if (Admin.CurrentGameDialog != null)
		{
			// While a dialog is open it gets this frame's update and the puzzle logic is skipped
			// by the return below.
			Admin.CurrentGameDialog.Update();
			
			// The null check on SkipPuzzleTimer means pressing OK starts the countdown only once,
			// even if HasPressedOK stays true on later frames.
			if (Admin.CurrentGameDialog != null && (Admin.CurrentGameDialog.HasPressedOK == true) && (SkipPuzzleTimer == null))
			{
				SkipPuzzleTimer = new Timer(Globals.SKIP_PUZZLE_WAIT);
				SkipPuzzleTimer.Start();
			}
			return;
		}
		else
		{
			// The countdown runs only once no dialog is open; when it ends, the timer is cleared
			// and the skip button is shown.
			if (SkipPuzzleTimer != null)
			{
				SkipPuzzleTimer.Update();
				
				if (SkipPuzzleTimer.Finished == true)
				{
					SkipPuzzleTimer = null;
					GoSkipButton.SetActiveRecursively(true);
				}
			}
		}
		
		LogicMinigame();
		LogicFinished();
		UpdateKeys();
	}

    public void UpdateKeys()
    {
        // ESC
        if (Input.GetKeyUp(KeyCode.Escape) == true)
        {
            GameObject goPanelGameMenuUI = GameObject.Find("PanelGameMenuUI");
            if (goPanelGameMenuUI != null)
            {
                PanelGameMenuUI panelGameMenuUI = goPanelGameMenuUI.GetComponent<PanelGameMenuUI>();
                if (panelGameMenuUI != null)
                {
                    panelGameMenuUI.ButtonExit();
                }
            }
        }
        // Menu
        if (Input.GetKeyUp(KeyCode.Menu) == true)
        {
            ButtonMenu();
        }
    }

	/// <summary>
	/// Forces the solved state: every cell gets PieceType x and PieceID y and is rebound to the
	/// object named "Box{x}{y}", so the next LogicFinished check passes. ArrayX/ArrayY are left
	/// alone, as they already match each cell.
	/// </summary>
	private void CompleteMinigame()
	{
		for (int y = 0; y < NUM_VERTICAL; y++)
		{
			for (int x = 0; x < NUM_HORIZONTAL; x++)
			{
				listPieces[x, y].PieceType = x;
				listPieces[x, y].PieceID = y;
				listPieces[x,y].gameObject = GameObject.Find("Box" + listPieces[x,y].PieceType.ToString() + listPieces[x,y].PieceID.ToString());
			}
		}
		
		SetPiecePositions();
	}

	private void LogicMinigame()
	{
		// Clicks are ignored while the game menu is shown or after the puzzle is solved.
		if (Admin.IsShowingMenu == true  || finishedTimer != null)
		{
			return;
		}

		foreach (GameObject go in listArrows)
		{
			// Every arrow is tested, so if hit boxes overlapped, one click could move more than
			// one line.
			if (IsMouseOver(go) == true)
			{
				if (Input.GetMouseButtonDown(0))
				{
                    String direction = String.Empty;
					int number = 0;
					// The checks run in order and do not stop early, so a name containing several
					// direction words takes the last one matched; a name with none leaves
					// direction empty, and MovePieces then moves nothing.
					if (go.name.ToLower().Contains("up") == true)
					{
						direction = "up";
					}
					if (go.name.ToLower().Contains("down") == true)
					{
						direction = "down";
					}
					if (go.name.ToLower().Contains("left") == true)
					{
						direction = "left";
					}
					if (go.name.ToLower().Contains("right") == true)
					{
						direction = "right";
					}
					
					// The last character of the name is the 1-based line index, so "ArrowLeft3"
					// gives 3 and MovePieces receives 2. A name that does not end in a digit makes
					// Int32.Parse throw.
					number = Int32.Parse(go.name.Substring(go.name.Length-1));
					
					MovePieces(direction, number - 1);
					
					SetPiecePositions();
					
					Admin.SoundCore.PlaySound(Admin.SoundCore.SoundRotatePiece);
				}
			}
		}
	}

	private void LogicFinished()
	{
		// Final stage: once the one-second exit fade ends, the dialog is cleared, animations are
		// stopped and the story advances. ScreenGame is loaded only if no level load is already in
		// progress.
		if (FadeToExit != null)
		{
			FadeToExit.Update();
			if (FadeToExit.Finished == true)
			{
				FadeToExit = null;
				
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

		// The win check runs every frame until it succeeds; a null grid, before CreateLevel has
		// run, counts as unsolved.
		if (finishedTimer == null)
		{
			bool minigameFinished = true;
            if (listPieces == null)
            {
                minigameFinished = false;
            }
            else
            {
			    for (int y = 0; y < NUM_VERTICAL; y++)
			    {
				    for (int x = 0; x < NUM_HORIZONTAL; x++)
				    {
					    if (listPieces[x, y].PieceType != x)
					    {
						    minigameFinished = false;
						    // Setting y to NUM_VERTICAL before break also ends the outer loop, so
						    // the scan stops at the first piece out of place.
						    y = NUM_VERTICAL;
						    break;
					    }
				    }
			    }
            }

                
			if (minigameFinished == true)
			{
				// Both timers start together: at 3 s victoryTimer removes the victory panel and
				// brings in the columns, and at 13 s finishedTimer starts the one-second
				// FadeToExit, so the scene changes at about 14 s.
				finishedTimer = new Timer(13f);
				finishedTimer.Start();
				
                // The menu and skip buttons are disabled so neither can act during the victory
                // sequence; the skip button may be absent, hence the null check.
                UIButton button = (UIButton)GameObject.Find("ButtonMenu").GetComponent("UIButton");
                button.controlIsEnabled = false;

                GameObject goButtonSkip = GameObject.Find("ButtonSkip");
                if (goButtonSkip != null)
                {
                    button = (UIButton)goButtonSkip.GetComponent("UIButton");
                    button.controlIsEnabled = false;
                }

				HideArrows();

				Admin.SoundCore.PlaySound(Admin.SoundCore.SoundPuzzleDone);
				
				GameObject goVictoryPanel = GameObject.Find("PanelVictory");
                // The panel is moved to layer 8 and its background and text are pulled to z -4 and
                // -5 so they draw in front of the fade started below.
                Globals.SetGameObjectAndChildrenLayer(goVictoryPanel.transform, 8);
                GameObject goBackground = goVictoryPanel.transform.FindChild("Background").gameObject;
                GameObject goText = goVictoryPanel.transform.FindChild("Text").gameObject;
                goBackground.transform.position = new Vector3(goBackground.transform.position.x, goBackground.transform.position.y, -4f);
                goText.transform.position = new Vector3(goText.transform.position.x, goText.transform.position.y, -5f);
                UIPanelManager pm = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent(typeof(UIPanelManager));
                pm.BringIn("PanelVictory");

                Globals.StartBlackBehindFade("BlackFadeObject", true, true, 2.5f, 0f, 0.6f, 0, 1f, 0f);

				victoryTimer = new Timer(3f);
				victoryTimer.Start();
			}
		}
		else
		{
			finishedTimer.Update();
			
			// The FadeToExit null check keeps the exit fade and the audio fade-outs from
			// restarting on frames after the 13 seconds have passed.
			if ((finishedTimer.Finished == true) && (FadeToExit == null))
			{
				FadeToExit = new Timer(1f);
				FadeToExit.Start();

				Globals.StartBlackBehindFade("BlackFadeObjectStart", true, false, -8.5f, 0f, 1f, 8, 1f, 0f);
					
				Admin.SoundCore.StopMusic(true, 0.75f);
				Admin.SoundCore.StopEnvironment(true, 0.75f);
				Admin.SoundCore.StopSweetener(true, 0.75f);
			}
		}
		
		if (victoryTimer != null)
		{
			victoryTimer.Update();
			if (victoryTimer.Finished == true)
			{
                UIPanelManager pm = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent(typeof(UIPanelManager));
                pm.Dismiss(UIPanelManager.MENU_DIRECTION.Forwards);

                // Same fade call as on win but with the two alpha values swapped, reversing the
                // darkening behind the victory panel.
                Globals.StartBlackBehindFade("BlackFadeObject", true, true, 2.5f, 0.6f, 0f, 0, 1f, 0f);

				victoryTimer = null;
				// The earthquake sound is set to loop before it plays; nothing in this scene stops
				// it, so it continues until the scene change.
				Admin.SoundCore.SoundEarthquakeDeep.loop = true;
				Admin.SoundCore.PlaySound(Admin.SoundCore.SoundEarthquakeDeep);
				
				UIPanel panel = null;
                panel = (UIPanel)GoColumn1.GetComponent("UIPanel");
                panel.StartTransition(UIPanelManager.SHOW_MODE.BringInForward);
                panel = (UIPanel)GoColumn2.GetComponent("UIPanel");
                panel.StartTransition(UIPanelManager.SHOW_MODE.BringInForward);
                panel = (UIPanel)GoColumn3.GetComponent("UIPanel");
                panel.StartTransition(UIPanelManager.SHOW_MODE.BringInForward);
                panel = (UIPanel)GoColumn4.GetComponent("UIPanel");
                panel.StartTransition(UIPanelManager.SHOW_MODE.BringInForward);
                panel = (UIPanel)GameObject.Find("PanelBackground").GetComponent("UIPanel");
                panel.StartTransition(UIPanelManager.SHOW_MODE.BringInForward);
			}
		}
	}
	
	/// <summary>
	/// Projects the object's world position to the screen and tests the mouse against a square
	/// centred there. The ±28 offset and 56 size apply in scaled-up space, and SCALE_DOWN then maps
	/// the box back to mouse coordinates.
	/// </summary>
	private bool IsMouseOver(GameObject gameObject)
	{
		Vector3 pos = Camera.mainCamera.WorldToScreenPoint(gameObject.transform.position);
		
		float scaleUpX = pos.x * Globals.SCALE_UP;
		float scaleUpY = pos.y * Globals.SCALE_UP;
		
		Rect boundingBox = new Rect((scaleUpX - 28f) * Globals.SCALE_DOWN, (scaleUpY - 28f) * Globals.SCALE_DOWN, 56f * Globals.SCALE_DOWN, 56f * Globals.SCALE_DOWN);
		Vector3 mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y);
		
		if (boundingBox.Contains(mousePos) == true)
		{
			return true;	
		}
		
		return false;
	}
	
	private void HideArrows()
	{
		foreach (GameObject go in listArrows)
		{
			// Only the arrows in listArrows are deactivated; the pieces stay visible for the
			// victory sequence.
			go.active = false;
		}
	}
	
	private void CreateLevel()
	{
		GameObject go = null;
		
		// The arrows must be gathered before any click is handled, because LogicMinigame reads
		// their names to decide which line moves.
		for (int i = 1; i <= 4; i++)
		{
			go = GameObject.Find("ArrowUp" + i);
			this.listArrows.Add(go);

            go = GameObject.Find("ArrowDown" + i);
            this.listArrows.Add(go);

            go = GameObject.Find("ArrowLeft" + i);
            this.listArrows.Add(go);

            go = GameObject.Find("ArrowRight" + i);
            this.listArrows.Add(go);
		}
		
		// Range(1, 2) yields 1, padded to "01", so OpenLevel reads "levels/m10-01".
		String level = "m10-" + (UnityEngine.Random.Range(1, NUM_LEVELS + 1)).ToString().PadLeft(2, '0');
		
		OpenLevel(level);
		
		// Places all sixteen objects at once from the freshly loaded ArrayX/ArrayY.
		SetPiecePositions();

		materialMinigameBackground2.mainTexture = (Texture2D)Admin.GetAssetBundle("Textures/MinigameBackground2.unity3d").assetBundle.mainAsset;
		materialMinigame10.mainTexture = (Texture2D)Admin.GetAssetBundle("Textures/Minigame10.unity3d").assetBundle.mainAsset;

		// Opening this dialog makes Update skip puzzle logic until it is dismissed, and its OK
		// starts the skip countdown.
		Admin.ShowDialog("m10-s", false, false, string.Empty, 0f);
	}
	
	/// <summary>
	/// Cycles one column (up/down) or one row (left/right) by a single cell with wrap-around,
	/// updating ArrayY or ArrayX so each moved piece again matches its new cell. Only references
	/// move; the caller repositions the objects afterward.
	/// </summary>
	private void MovePieces(String direction, int number)
	{
		int type = 0;
		int arrow = 0;
		
		switch (direction)
		{
		case "up":
			type = 0;
			arrow = -1;
			break;
		case "down":
			type = 0;
			arrow = 1;
			break;
		case "left":
			type = 1;
			arrow = -1;
			break;
		case "right":
			type = 1;
			arrow = 1;
			break;
		}
		
		Minigame10Piece temp = null;
		
		switch (type)
		{
		case 0:
			
			switch (arrow)
			{
			// Up: with column pieces A,B,C,D in rows 0 to 3, the result is B,C,D,A, so the top
			// piece wraps to the bottom.
			case -1:
				temp = listPieces[number, 0];
				listPieces[number, 0] = listPieces[number, 1];
				listPieces[number, 0].ArrayY = 0;
				listPieces[number, 1] = listPieces[number, 2];
				listPieces[number, 1].ArrayY = 1;
				listPieces[number, 2] = listPieces[number, 3];
				listPieces[number, 2].ArrayY = 2;
				listPieces[number, 3] = temp;
				listPieces[number, 3].ArrayY = 3;
				break;
			case 1:
				// Down is the reverse: A,B,C,D becomes D,A,B,C, so the bottom piece wraps to the
				// top.
				temp = listPieces[number, 3];
				listPieces[number, 3] = listPieces[number, 2];
				listPieces[number, 3].ArrayY = 3;
				listPieces[number, 2] = listPieces[number, 1];
				listPieces[number, 2].ArrayY = 2;
				listPieces[number, 1] = listPieces[number, 0];
				listPieces[number, 1].ArrayY = 1;
				listPieces[number, 0] = temp;
				listPieces[number, 0].ArrayY = 0;
				break;
			}
			break;
		case 1:
			switch (arrow)
			{
			case -1:
				// Left shifts row number toward column 0 and wraps the first piece to column 3;
				// the right case below does the opposite.
				temp = listPieces[0, number];
				listPieces[0, number] = listPieces[1, number];
				listPieces[0, number].ArrayX = 0;
				listPieces[1, number] = listPieces[2, number];
				listPieces[1, number].ArrayX = 1;
				listPieces[2, number] = listPieces[3, number];
				listPieces[2, number].ArrayX = 2;
				listPieces[3, number] = temp;
				listPieces[3, number].ArrayX = 3;
				break;
			case 1:
				temp = listPieces[3, number];
				listPieces[3, number] = listPieces[2, number];
				listPieces[3, number].ArrayX = 3;
				listPieces[2, number] = listPieces[1, number];
				listPieces[2, number].ArrayX = 2;
				listPieces[1, number] = listPieces[0, number];
				listPieces[1, number].ArrayX = 1;
				listPieces[0, number] = temp;
				listPieces[0, number].ArrayX = 0;
				break;
			}
			break;
		}
	}
	
	private void SetPiecePositions()
	{
		for (int y = 0; y < NUM_VERTICAL; y++)
		{
			for (int x = 0; x < NUM_HORIZONTAL; x++)
			{
				// Screen x is 254.5 + ArrayX × 150 − 1, and y is 640 − (278 + ArrayY × 80), so row
				// 0 gets the largest y. For example, ArrayX 2 and ArrayY 1 give x 553.5 and y 282
				// before the orientation and world conversion.
				Vector3 setTo = Globals.GetScreenToWorldPoint(Globals.GetOrientationX(START_X + (listPieces[x, y].ArrayX  * NEXT_COLUMN_X) - 1f), Globals.GetOrientationY(640f - (START_Y + (listPieces[x,y].ArrayY * TILE_HEIGHT))), 3.5f, 0.1f, 0.5f, true, true);
				listPieces[x, y].gameObject.transform.position = setTo;
			}
		}
	}

	void OpenLevel(String filename)
	{
		// Replaces any previous grid, and the loops visit cells row by row, matching the order of
		// the text.
		listPieces = new Minigame10Piece[NUM_HORIZONTAL, NUM_VERTICAL];
		TextAsset textAsset = (TextAsset)Resources.Load("levels/" + filename, typeof(TextAsset));
		
		using (var streamReader = new StreamReader(new MemoryStream(textAsset.bytes)))
		{
			char[] data = new char[2]{' ', ' '};
			int type = 0;
			int id = 0;
			int count = 0;
			
			for (int y = 0; y < NUM_VERTICAL; y++)
			{
				for (int x = 0; x < NUM_HORIZONTAL; x++)
				{
					listPieces[x, y] = new Minigame10Piece();
					// Each cell is two digit characters, the 1-based type then the 1-based id. For
					// example, "23" gives PieceType 1 and PieceID 2 and binds the object "Box12".
					// A non-digit character makes Int32.Parse throw.
					streamReader.Read(data, 0, 2);           // Read 2 characters
					type = Int32.Parse(data[0].ToString());
					id = Int32.Parse(data[1].ToString());
					// If either digit is 0, the new piece keeps default fields: zeros and no game
					// object.
					if (type != 0 && id != 0)
					{
						listPieces[x, y].PieceType = type - 1;
						listPieces[x, y].PieceID = id - 1;
						listPieces[x, y].ArrayX = x;
						listPieces[x, y].ArrayY = y;
						listPieces[x,y].gameObject = GameObject.Find("Box" + listPieces[x,y].PieceType.ToString() + listPieces[x,y].PieceID.ToString());
					}
					count++;
				}
				// Consumes two characters after each row of four cells, so each line is expected
				// to end in exactly two characters.
				streamReader.Read(data, 0, 2);  // Line end
			}
		}
	}
	
	
	private void ButtonSkip()
	{
        UIPanelManager pm = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent(typeof(UIPanelManager));
        // Skipping is refused while a panel is open and the puzzle is still unsolved, and also
        // whenever a dialog is showing.
        if (finishedTimer == null && pm.CurrentPanel != null)
		{
			return;
		}
		
		if (Admin.CurrentGameDialog != null)
		{
			return;
		}

        CompleteMinigame();
	}
	
	private void ButtonMenu()
	{
        UIPanelManager pm = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent(typeof(UIPanelManager));
        // The menu cannot open after the win, while another panel is current, or during a dialog.
        if (finishedTimer != null || pm.CurrentPanel != null)
		{
			return;
		}
		
		if (Admin.CurrentGameDialog != null)
		{
			return;
		}

        UIButton button = (UIButton)GameObject.Find("ButtonMenu").GetComponent("UIButton");
        button.controlIsEnabled = false;

        pm.BringIn("PanelGameMenu");

        Globals.StartBlackBehindFade("BlackFadeObject", true, true, 2.5f, 0f, 0.6f, 0, 1f, 0f);

        // Setting this flag makes LogicMinigame ignore arrow clicks while the menu is open.
        Admin.IsShowingMenu = true;

        GameObject goPanelMenu = GameObject.Find("PanelGameMenu");
        Globals.SetGameObjectAndChildrenLayer(goPanelMenu.transform, 8);
	}
}

/// <summary>
/// PieceType is the column the piece must reach to count as solved; PieceID selects which "Box"
/// object represents it; ArrayX/ArrayY are its current cell in listPieces.
/// </summary>
public class Minigame10Piece
{
	public GameObject gameObject;
	public int PieceType;
	public int PieceID;
	public int ArrayX;
	public int ArrayY;
}
