/*
 * Runs a 6 by 6 tile-grouping puzzle. A level text file fills the grid, locking some pieces into
 * their cells and placing the rest in a tray at the left, and the player drags tray pieces onto
 * empty cells. ScreenMinigame2 owns the lists of MiniGame2Cell and MiniGame2Piece objects; a cell
 * points at the piece it holds and records that piece's ID, with 0 meaning empty. Each frame,
 * Update either feeds an open dialog or runs LogicMinigame, which picks up, drops and flies pieces
 * back, and then LogicFinished, which tests for a win and drives the timers that show the victory
 * panel and leave for the next screen. SetGlowing reruns after every move and animates the pieces
 * of each image type whose pieces all form one connected group.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


using System.IO;
using UnityEngine;

	
	/// <summary>
	/// One grid slot. X and Y are its centre in layout units and ArrayX and ArrayY are its column
	/// and row. Piece and PieceID name the piece it holds; Piece is null and PieceID is 0 when the
	/// cell is empty.
	/// </summary>
	public class MiniGame2Cell
	{
		private const float WIDTH = 64.0f;
		private const float HEIGHT = 64.0f;
		
		/// <summary>
		/// Kept in step with Piece. GetCellWithPiece searches by this value, and since piece IDs
		/// start at 1, the value 0 never matches a real piece.
		/// </summary>
		public int PieceID = 0;
		public MiniGame2Piece Piece;
				
		public float X;
		public float Y;
		
		public int ArrayX;
		public int ArrayY;

		public MiniGame2Cell()
		{	
		}

	
		/// <summary>
		/// Builds a 64 by 64 box centred on X, Y, shifts it by the resolution offset, scales it by
		/// SCALE_DOWN and maps it through the orientation. It then tests that box against the first
		/// finger's position, not the mouse. Example: X 604, Y 357 gives a box spanning 572 to 636
		/// and 325 to 389 before scaling.
		/// </summary>
		public bool IsMouseOver()
		{
			Rect orgRect = new Rect( ( X - (WIDTH/2.0f) + Globals.GetResolutionOffset() )*Globals.SCALE_DOWN, ( Y - (HEIGHT/2.0f) )*Globals.SCALE_DOWN, WIDTH*Globals.SCALE_DOWN, HEIGHT*Globals.SCALE_DOWN );
			Rect screeRect = Globals.GetOrientationRect( orgRect );
			
			Vector3 pos = new Vector3( FingerGestures.GetFinger(0).Position.x, FingerGestures.GetFinger(0).Position.y );
			if( screeRect.Contains( pos ) ) return true;
			return false;
		}
	}


	/// <summary>
	/// One tile. ImageID picks its prefab and its group, X and Y are its current layout position,
	/// StartX and StartY are where it flies back to, and SolutionArrayX and SolutionArrayY name the
	/// cell CompleteMinigame puts it in.
	/// </summary>
	public class MiniGame2Piece
	{
		private const float WIDTH = 64.0f;
		private const float HEIGHT = 64.0f;
		
		public int ID;
		public GameObject gameObject;
		public GameObject moGameObject;
		public int ImageID;
		public float X;
		public float Y;
		public float StartX;
		public float StartY;
		
		/// <summary>
		/// Set only for pieces the level file places in a cell; LogicMinigame never picks these up.
		/// </summary>
		public bool IsLocked;
		public int SolutionArrayX;
		public int SolutionArrayY;
	
		public MiniGame2Piece()
		{	
		}
	
		/// <summary>
		/// Same box test as MiniGame2Cell.IsMouseOver but against Input.mousePosition. Pickup uses
		/// this test, while dropping uses the cell's finger test.
		/// </summary>
		public bool IsMouseOver()
		{
			Rect orgRect = new Rect( ( X - (WIDTH/2.0f) + Globals.GetResolutionOffset() )*Globals.SCALE_DOWN, ( Y - (HEIGHT/2.0f) )*Globals.SCALE_DOWN, WIDTH*Globals.SCALE_DOWN, HEIGHT*Globals.SCALE_DOWN );
			Rect screeRect = Globals.GetOrientationRect( orgRect );
			
			Vector3 pos = new Vector3( Input.mousePosition.x, Input.mousePosition.y );
			if( screeRect.Contains( pos ) ) return true;
			return false;
		}
	}


	public class ScreenMinigame2 : MonoBehaviour
	{		
			
		/// <summary>
		/// Spacing between cell centres. With START_X and START_Y, cell (i, j) sits at 426 + 89i,
		/// 90 + 89j, so cell (2, 3) is at 604, 357.
		/// </summary>
		private const int PIECE_WIDTH = 89;
		private const int PIECE_HEIGHT = 89;
		
		private const int START_X = 426;
		private const int START_Y = 90;
		
		/// <summary>
		/// Also the number of tokens per row and the number of rows that OpenLevel reads.
		/// </summary>
		private const int NUM_HORIZONTAL = 6;
		private const int NUM_VERTICAL = 6;
		
		/// <summary>
		/// ImageID values run from 1 to this. SetGlowing sizes its arrays one larger so an ID can
		/// index them directly, which leaves slot 0 unused.
		/// </summary>
		private const int NUM_PIECE_TYPES = 6;
		/// <summary>
		/// Levels are named m2-01 up to this count; with a count of 1, Random.Range(1, 2) always
		/// yields 1.
		/// </summary>
		private const int NUM_LEVELS = 1;
		
		/// <summary>
		/// Duration handed to AnimatePosition when a dropped piece returns to its start.
		/// </summary>
		private const float FLY_LENGTH = 0.5f;
				
		public GameObject PrefabPiece1;
		public GameObject PrefabPiece2;
		public GameObject PrefabPiece3;
		public GameObject PrefabPiece4;
		public GameObject PrefabPiece5;
		public GameObject PrefabPiece6;
		public GameObject PrefabLockedCell;
		public GameObject GoSkipButton;
		public GameObject PrefabParticleMinigameFinished;
		
		public Material materialMinigame2Background;
		
		public Material materialAnimationDiamondBlue;
		public Material materialAnimationDiamondGreen;
		public Material materialAnimationDiamondLightBlue;
		public Material materialAnimationDiamondOrange;
		public Material materialAnimationDiamondPurple;
		public Material materialAnimationDiamondRed;
		public Material materialAnimationDiamondWhite;
		public Material materialAnimationDiamondYellow;
		
		
		/// <summary>
		/// flyAnimation and flyingPiece are set together when a piece is sent back and cleared
		/// together when the animation stops. draggingPiece is the piece currently following the
		/// pointer.
		/// </summary>
		private AnimatePosition flyAnimation;
		private MiniGame2Piece flyingPiece = null;
		private MiniGame2Piece draggingPiece = null;
	
		/// <summary>
		/// Non-generic lists: piecesList holds only MiniGame2Piece and cellsList only
		/// MiniGame2Cell, cast by each foreach.
		/// </summary>
		private ArrayList piecesList = new ArrayList();
		private ArrayList cellsList = new ArrayList();
	
		/// <summary>
		/// A non-null finishedTimer means the puzzle is won and freezes LogicMinigame. FadeToExit
		/// runs after it to load the next screen, victoryTimer dismisses the victory panel, and
		/// SkipPuzzleTimer delays the skip button after a dialog is confirmed.
		/// </summary>
		private Timer finishedTimer = null;	
		private Timer FadeToExit = null;
		private Timer SkipPuzzleTimer;
		private Timer victoryTimer;
					
		string levelName = string.Empty;
		
		private void OnApplicationQuit(){ 
			Globals.Save( false );
			Globals.OnApplicationQuitCheck();
		}
		
		private void Awake()
		{
			// Everything in Awake and Start runs only when Admin reports the game start as loaded.
			Admin.CheckGameStart( Application.loadedLevelName );

			if( Admin.GameStartLoaded == true )
			{
				Transform parent = GameObject.Find( "UIPanelManager" ).transform;
				GameObject newGameObject = null;
				
				//create the credits gameobject
				newGameObject = (GameObject)GameObject.Instantiate( Admin.PrefabPanelCredits );	
				// Each panel is parented under UIPanelManager and has Unity's "(Clone)" suffix
				// stripped, so the instance carries the prefab's plain name.
				newGameObject.transform.parent = parent;
				newGameObject.name = newGameObject.name.Replace( "(Clone)", string.Empty );
								
				//create the options gameobject
				newGameObject = (GameObject)GameObject.Instantiate( Admin.PrefabPanelOptions );	
				newGameObject.transform.parent = parent;
				newGameObject.name = newGameObject.name.Replace( "(Clone)", string.Empty );
				
				//create the help gameobject
				newGameObject = (GameObject)GameObject.Instantiate( Admin.PrefabPanelHelp );	
				newGameObject.transform.parent = parent;
				newGameObject.name = newGameObject.name.Replace( "(Clone)", string.Empty );
				
				//create the menu gameobject
				newGameObject = (GameObject)GameObject.Instantiate( Admin.PrefabPanelGameMenu );	
				newGameObject.transform.parent = parent;
				newGameObject.name = newGameObject.name.Replace( "(Clone)", string.Empty );
				
				//create the victory gameobject
				newGameObject = (GameObject)GameObject.Instantiate( Admin.PrefabPanelVictory );	
				newGameObject.transform.parent = parent;
				newGameObject.name = newGameObject.name.Replace( "(Clone)", string.Empty );
						
				Globals.CreateMouseCursor( 8 );
				Globals.StartBlackBehindFade( "BlackFadeObjectStart", false, false, -8.5f, 0.0f, 1.0f, 8, 1f, 0f );
				
				Admin.SoundCore.StopEverything();
				
				List<string> musicList = new List<string>();
				musicList.Clear();
				musicList.Add( "adventure_forest" );
				musicList.Add( "adventure_outside_cave" );
				musicList.Add( "adventure_outside_tower" );
				musicList.Add( "adventure_secret_room" );
				musicList.Add( "creepy_inside_house" );
				musicList.Add( "creepy_inside_ship" );
				musicList.Add( "creepy_kitchen" );
				musicList.Add( "creepy_library" );
				musicList.Add( "creepy_witch_house" );
				musicList.Add( "mystery_cave" );
				musicList.Add( "mystery_mask" );
				musicList.Add( "mystery_museum" );
				musicList.Add( "mystery_mystical_room" );
				musicList.Add( "mystery_temple" );
				musicList.Add( "peaceful_beach" );
				musicList.Add( "peaceful_captains_cabin" );
				musicList.Add( "peaceful_docks" );
				musicList.Add( "peaceful_living_room" );
				musicList.Add( "peaceful_river" );
				musicList.Add( "peaceful_ship_deck" );
				musicList.Add( "pleasant_fountain" );
				musicList.Add( "pleasant_gate" );
				musicList.Add( "pleasant_market" );
				musicList.Add( "pleasant_pirate_bar" );
				musicList.Add( "really_scary_boathouse" );
				musicList.Add( "really_scary_ghostship" );
				musicList.Add( "really_scary_hidden_loft" );
				musicList.Add( "really_scary_hidden_room" );
				musicList.Add( "really_scary_prison" );
			
				// Replaces whatever was playing, since StopEverything ran just above, with this
				// list of tracks.
				Admin.SoundCore.PlayMusicList( musicList, false, 1.0f );
		
				
				// Hidden until SkipPuzzleTimer expires after the player confirms a dialog.
				GoSkipButton.SetActiveRecursively( false );		
				
				Globals.SetLocalizationTextMinigame();
				
			}
				
		}
		
		private void Start()
		{	
			if( Admin.GameStartLoaded == true )
			{
				Globals.SetUiManagerToTouchpad();
				
				// Runs after Awake has created the panels, so the scene can open its intro dialog.
				CreateScene();
				
				Globals.SetAllButtonsClickSound();
			}
			
		}
		
		private void Update()
		{
			Admin.LogicDebug();
			
			// While a dialog is open, only the dialog is updated; the puzzle, the finish logic and
			// the keys all pause.
			if( Admin.CurrentGameDialog != null )
			{	
				Admin.CurrentGameDialog.Update();
				
				// Checks for null again because the dialog's own Update may have closed it. The
				// timer is created only when none is running, so the skip button appears only
				// after the full wait.
				if( Admin.CurrentGameDialog != null && Admin.CurrentGameDialog.HasPressedOK == true && SkipPuzzleTimer == null ) 
				{
					SkipPuzzleTimer = new Timer( Globals.SKIP_PUZZLE_WAIT );
					SkipPuzzleTimer.Start();
				}	
			}
			else
			{
				if( SkipPuzzleTimer != null )
				{
					SkipPuzzleTimer.Update();

					if( SkipPuzzleTimer.Finished == true )
					{
						SkipPuzzleTimer = null;
						GoSkipButton.SetActiveRecursively( true );
					}
				}
				

				// LogicMinigame runs before LogicFinished, so a piece dropped this frame already
				// counts in this frame's win test.
				LogicMinigame();
				LogicFinished();


				UpdateKeys();
			}
		}
	
		
		public void UpdateKeys()
		{
			// Escape goes through the game menu panel's exit button when that panel object exists;
			// otherwise nothing happens.
			if( Input.GetKeyUp( KeyCode.Escape ) == true )
			{
				GameObject menuPanel = GameObject.Find( "PanelGameMenuUI" );	
				if( menuPanel != null ) 
				{ 
					PanelGameMenuUI panel = menuPanel.GetComponent<PanelGameMenuUI>(); 

					if( panel != null )
					{						
						panel.ButtonExit();
					}				
				}				
			}
				
			// The hardware Menu key behaves like the on-screen menu button, with the same guards.
			if( Input.GetKeyUp( KeyCode.Menu ) == true )
			{
				ButtonMenu();			
			}					
		}
	

	 	/// <summary>
	 	/// Puts every piece on its solution cell; ButtonSkip calls this. Any drag is dropped, and
	 	/// any return flight is ended and cleared first, so LogicMinigame does not later reset that
	 	/// piece to its start. The level file gave each grid position exactly one piece, so every
	 	/// cell is overwritten, and LogicFinished then sees the finished board in its next win
	 	/// test.
	 	/// </summary>
	 	private void CompleteMinigame()
	 	{
			draggingPiece = null;
			if( flyAnimation != null )
			{
				flyAnimation.End();
				flyAnimation = null;
				flyingPiece = null;
			}
			
			//fix the places
			foreach( MiniGame2Piece piece in piecesList )
			{
				MiniGame2Cell cell = GetCell( piece.SolutionArrayX, piece.SolutionArrayY );
				if( cell != null ) 
				{
					cell.Piece = piece;
					cell.PieceID = piece.ID;
					
					piece.X = cell.X;
					piece.Y = cell.Y;
					// Snaps the visual to the cell at resting depth 4, the same way a normal drop
					// does.
					piece.gameObject.transform.position = Globals.GetScreenToWorldPoint( Globals.GetOrientationX( piece.X ), Globals.GetOrientationY( piece.Y ), 4, 0, 0.78f, true, true );
				}
			}
			
			SetGlowing();
	 	}
	
		
		private void LogicMinigame()
		{
     		// Input is ignored while the game menu is open and after the win.
     		if( Admin.IsShowingMenu == true ) return;
			if( finishedTimer != null ) return;
			
			//test for fly
			if( flyAnimation != null && flyAnimation.running == false )
			{
				flyingPiece.X = flyingPiece.StartX;
				flyingPiece.Y = flyingPiece.StartY;
			
				flyingPiece.gameObject.transform.position = new Vector3( flyingPiece.gameObject.transform.position.x, flyingPiece.gameObject.transform.position.y, 4 );
		
				flyingPiece = null;
		
				flyAnimation = null;
			}
			
			
			//logic for dragged piece
			if( draggingPiece != null )
			{
				// The dragged piece tracks the mouse at depth 3 every frame.
				draggingPiece.gameObject.transform.position = Globals.GetScreenToWorldPoint( Input.mousePosition.x, Input.mousePosition.y, 3, 0, 0.0f, false, false );
			}
		
			if( finishedTimer == null )
			{
				if( draggingPiece == null ) //try to get dragging piece
				{					
					foreach( MiniGame2Piece piece in piecesList )
					{
						// Only an unlocked piece under the mouse while the left button is held can
						// be taken. Its cell is emptied at once, so the piece can be dropped back
						// into that same cell.
						if( piece.IsMouseOver() == true && 
						    Input.GetMouseButton( 0 ) == true &&
						    piece.IsLocked == false )
						{
							draggingPiece = piece;
							MiniGame2Cell cell = GetCellWithPiece( draggingPiece.ID );
						
							if( cell != null ) 
							{
								cell.Piece = null;
								cell.PieceID = 0;
							}
												
							SetGlowing();

							Admin.SoundCore.PlaySound( Admin.SoundCore.SoundPiecePickUp );
						}
					}
				
				}
				else //try to loose the piece 
				{
					//can it be moved ?
					if( Input.GetMouseButton( 0 ) == false ) 
					{
						// On release, the piece lands on the first empty cell in cellsList whose
						// box contains the finger. Occupied cells are skipped, so a drop onto a
						// filled cell falls through to the return flight below.
						foreach( MiniGame2Cell cell in cellsList )
						{
							if( cell.Piece == null && cell.IsMouseOver() == true )
							{
								cell.Piece = draggingPiece;
								cell.PieceID = draggingPiece.ID;
							
								draggingPiece.X = cell.X;
								draggingPiece.Y = cell.Y;
							
								draggingPiece.gameObject.transform.position = Globals.GetScreenToWorldPoint( Globals.GetOrientationX( draggingPiece.X ), Globals.GetOrientationY( draggingPiece.Y ), 4, 0, 0.78f, true, true );
							
								Admin.SoundCore.PlaySound( Admin.SoundCore.SoundPieceLand );
		
								draggingPiece = null;
								SetGlowing();
								break;
							}
						}
						
					}
						
				 	// Still dragging after the cell search means no empty cell was hit. The piece
				 	// is snapped to the finger's world position and animated back to StartX,
				 	// StartY over FLY_LENGTH; the arrival is handled at the top of this method.
				 	// While another flight runs, the piece stays dragged and the release is
				 	// retried on later frames.
				 	if( flyingPiece == null &&
				 	    draggingPiece != null &&
				 		Input.GetMouseButton( 0 ) == false &&
				 		Input.GetMouseButton( 1 ) == false ) 
				    {								
						Vector3 pos = Globals.GetWorldPos( FingerGestures.GetFinger( 0 ).Position );
						draggingPiece.gameObject.transform.position = new Vector3( pos.x, pos.y, 3 );						
				 	
						Vector3 startPos = Globals.GetScreenToWorldPoint( Globals.GetOrientationX( draggingPiece.StartX ), Globals.GetOrientationY( draggingPiece.StartY ), 3, 0, 0.78f, true, true );						

						flyAnimation = AnimatePosition.Do( draggingPiece.gameObject, EZAnimation.ANIM_MODE.To, draggingPiece.gameObject.transform.position, startPos, EZAnimation.sinusInOut, FLY_LENGTH );					

						flyingPiece = draggingPiece;
			
						draggingPiece = null;
			
						SetGlowing(); 
					}
				}
				
			}
			
		}
		
		private void LogicFinished()
		{
			if( FadeToExit != null ) 
			{
				FadeToExit.Update();	
				
				if( FadeToExit.Finished == true ) 
				{
					FadeToExit = null;

					Admin.CurrentGameDialog = null;
			
					EZAnimator.instance.EndAll();	
					
					// NextStoryScreen runs first, and the scene change is requested only if no
					// level load is already in progress.
					Admin.NextStoryScreen( false );
				
					if( Application.isLoadingLevel == false ) 
					{ 					
						Admin.LoadAssets = null;
						Globals.LoadGotoScreen( "ScreenGame" );
					}
				}
			}
			
		
			// The board is solved when every cell holds a piece with at least one orthogonal
			// neighbour of the same ImageID and nothing is being dragged. An empty cell fails
			// CanPlacePieceInCell, so all 36 cells must be filled. An empty cellsList counts as
			// unsolved.
			if( finishedTimer == null )
			{
     			bool isCorrect = true;
     
				if( cellsList.Count == 0 )
					isCorrect = false;
				else
				{
		     		foreach( MiniGame2Cell cell in cellsList )
		     		{
		     			if( CanPlacePieceInCell( cell.Piece, cell ) == false )
		     			{
		     				isCorrect = false;
		     				break;
		     			}
		     		}
				}
				
     			if( draggingPiece != null ) isCorrect = false;
     
				if( isCorrect == true )
				{
					// Win sequence, counted from this frame: victoryTimer (3) dismisses the panel,
					// finishedTimer (2 + 4 = 6) starts FadeToExit, and FadeToExit's further 1 ends
					// in the scene load.
					finishedTimer = new Timer( 2 + 4 );
					finishedTimer.Start();
					
					// Both buttons are disabled so the menu or skip cannot interrupt the win
					// sequence; the skip button may not exist, hence its null check.
					UIButton button = (UIButton)GameObject.Find( "ButtonMenu" ).GetComponent( "UIButton" );
					button.controlIsEnabled = false;

					GameObject ButtonSkip = GameObject.Find( "ButtonSkip" );
					if( ButtonSkip != null )
					{
						button = (UIButton)ButtonSkip.GetComponent( "UIButton" );
						button.controlIsEnabled = false;	
					}
					
					
					//puzzle
					Admin.SoundCore.PlaySound( Admin.SoundCore.SoundPuzzleDone );
							
					GameObject PanelVictory = GameObject.Find( "PanelVictory" );
					Globals.SetGameObjectAndChildrenLayer( PanelVictory.transform, 8 );
					UIPanelManager parentScript = (UIPanelManager)GameObject.Find( "UIPanelManager" ).GetComponent( "UIPanelManager" );		
					parentScript.BringIn( "PanelVictory" );
							
					Globals.StartBlackBehindFade( "BlackFadeObject", true, true, 2.5f, 0, 0.6f, 0, 1f, 0f );
					
					
					victoryTimer = new Timer( 3.0f );
					victoryTimer.Start();
				}
			}
			else
			{
				finishedTimer.Update();
				
				//win finished
				if( finishedTimer.Finished == true && FadeToExit == null ) 
				{
					FadeToExit = new Timer( 1.0f );
					FadeToExit.Start();
					
					Globals.StartBlackBehindFade( "BlackFadeObjectStart", true, false, -8.5f, 0.0f, 1.0f, 8, 1f, 0f );
					Admin.SoundCore.StopMusic( true, 0.75f );
					Admin.SoundCore.StopEnvironment( true, 0.75f );
					Admin.SoundCore.StopSweetener( true, 0.75f );
				}
			}
			
			
			if( victoryTimer != null )
			{
				victoryTimer.Update();
				
				// Dismisses the victory panel and reverses the darkening fade started at the win.
				if( victoryTimer.Finished == true )
				{
					UIPanelManager parentScript = (UIPanelManager)GameObject.Find( "UIPanelManager" ).GetComponent( "UIPanelManager" );
					parentScript.Dismiss( UIPanelManager.MENU_DIRECTION.Forwards );
					Globals.StartBlackBehindFade( "BlackFadeObject", true, true, 2.5f, 0.6f, 0, 0, 1f, 0f );
					victoryTimer = null;
				}
			
			}
			
			
		}

		
		/// <summary>
		/// Decides, for each image type, whether all its pieces sit on the grid as one orthogonally
		/// connected group. Matching types play their sprite animation; the others stop. It is
		/// called after every pickup, drop, return and completion.
		/// </summary>
		private void SetGlowing()
		{
			//order pieces
			ArrayList[] allPieces = new ArrayList[NUM_PIECE_TYPES + 1];
			ArrayList[] right = new ArrayList[NUM_PIECE_TYPES + 1];

			bool[] isCorrect = new bool[NUM_PIECE_TYPES + 1];
			
			for( int p = 1; p < NUM_PIECE_TYPES + 1; p++ )
			{
				isCorrect[p] = true;
				allPieces[p] = new ArrayList();
				right[p] = new ArrayList();
			}
			
			foreach( MiniGame2Piece piece in piecesList )
			{
				// ImageID must be between 1 and 6 here, because it indexes the arrays directly.
				allPieces[piece.ImageID].Add( piece );
			}
			
			//collect connected cells
			for( int i = 1; i < NUM_PIECE_TYPES + 1; i++ )
			{
				ArrayList connectedCells = new ArrayList();
				MiniGame2Cell cell = null;
				MiniGame2Cell othercell = null;
				int curIndex = 0;
				
				// Breadth-first flood fill from the first cell, in cellsList order, that holds
				// image i. connectedCells serves as both queue and visited set, and curIndex is
				// its read position. If no cell holds the image, the list holds a single null, the
				// loop is skipped and right[i] stays empty.
				connectedCells.Add( GetFirstCellWithImageID( i ) );
				cell = (MiniGame2Cell)connectedCells[curIndex];
				
				while( cell != null )
				{
					right[i].Add( cell );
					//is up
					othercell = GetCell( cell.ArrayX, cell.ArrayY - 1 );
					if( othercell != null && othercell.Piece != null && othercell.Piece.ImageID == i && connectedCells.Contains( othercell ) == false ) 
					{
						connectedCells.Add( othercell );
					}
		
					//is down
					othercell = GetCell( cell.ArrayX, cell.ArrayY + 1 );
					if( othercell != null && othercell.Piece != null && othercell.Piece.ImageID == i && connectedCells.Contains( othercell ) == false ) 
					{
						connectedCells.Add( othercell );
					}
		
					//is left
					othercell = GetCell( cell.ArrayX - 1, cell.ArrayY );
					if( othercell != null && othercell.Piece != null && othercell.Piece.ImageID == i && connectedCells.Contains( othercell ) == false ) 
					{
						connectedCells.Add( othercell );
					}
			
					//is right
					othercell = GetCell( cell.ArrayX + 1, cell.ArrayY );
					if( othercell != null && othercell.Piece != null && othercell.Piece.ImageID == i && connectedCells.Contains( othercell ) == false ) 
					{
						connectedCells.Add( othercell );
					}
		
					//get next cell
					curIndex++;
					
					if( connectedCells.Count-1 >= curIndex )
					{
						cell = (MiniGame2Cell)connectedCells[curIndex];
					}
					else
					{
						cell = null;
					}		
				}
		
		
			}
			
			//check difference
			for( int id = 1; id < NUM_PIECE_TYPES + 1; id++ )
			{
				// A type is correct when the fill reached every piece of that type. Example: four
				// pieces of type 2, three joined and one in the tray, compare 3 against 4 and stop
				// the animation. A type with no pieces compares 0 with 0 and counts as correct.
				if( allPieces[id].Count == right[id].Count )
				{
					isCorrect[id] = true;
				}
				else
				{
					isCorrect[id] = false;
				}
			}

			foreach( MiniGame2Piece piece in piecesList )
			{
				// Every piece's MO child is hidden on each call, whatever its group state.
				piece.moGameObject.active = false;
				
				if( isCorrect[piece.ImageID] == true )
				{
					PackedSprite sprite = (PackedSprite)piece.gameObject.GetComponent( "PackedSprite" );
					sprite.PlayAnim( 0 );
				}
				else
				{
					PackedSprite sprite = (PackedSprite)piece.gameObject.GetComponent( "PackedSprite" );
					sprite.StopAnim();
				}
			}
		}
	
		
		private void CreateScene()
		{   
			// i is the column and j the row. Cells are added column by column, which sets the scan
			// order for GetCell and GetFirstCellWithImageID.
			for( int i=0; i < NUM_HORIZONTAL; i++ )
			{
				for( int j=0; j < NUM_VERTICAL; j++ )
				{
					MiniGame2Cell cell = new MiniGame2Cell();
					cell.X = START_X + i*PIECE_WIDTH;
					cell.Y = START_Y + j*PIECE_HEIGHT;
					
					cell.ArrayX = i;
					cell.ArrayY = j;
					
					cellsList.Add( cell );
				}
			}
			
			//starting level
			levelName = "m2-" + UnityEngine.Random.Range( 1, NUM_LEVELS+1 ).ToString().PadLeft( 2, '0' );
		
			OpenLevel( levelName );
			// Runs right after loading, so groups already joined at the start animate at once.
			SetGlowing();
		
		
			//set materials
			materialMinigame2Background.mainTexture = (Texture2D)Admin.GetAssetBundle( "Textures/Minigame2Background.unity3d" ).assetBundle.mainAsset;
			
			materialAnimationDiamondBlue.mainTexture = (Texture2D)Admin.GetAssetBundle( "Textures/AnimationDiamondBlue.unity3d" ).assetBundle.mainAsset;
			materialAnimationDiamondGreen.mainTexture = (Texture2D)Admin.GetAssetBundle( "Textures/AnimationDiamondGreen.unity3d" ).assetBundle.mainAsset;
			materialAnimationDiamondLightBlue.mainTexture = (Texture2D)Admin.GetAssetBundle( "Textures/AnimationDiamondLightBlue.unity3d" ).assetBundle.mainAsset;
			materialAnimationDiamondOrange.mainTexture = (Texture2D)Admin.GetAssetBundle( "Textures/AnimationDiamondOrange.unity3d" ).assetBundle.mainAsset;
			materialAnimationDiamondPurple.mainTexture = (Texture2D)Admin.GetAssetBundle( "Textures/AnimationDiamondPurple.unity3d" ).assetBundle.mainAsset;
			materialAnimationDiamondRed.mainTexture = (Texture2D)Admin.GetAssetBundle( "Textures/AnimationDiamondRed.unity3d" ).assetBundle.mainAsset;
			materialAnimationDiamondWhite.mainTexture = (Texture2D)Admin.GetAssetBundle( "Textures/AnimationDiamondWhite.unity3d" ).assetBundle.mainAsset;
			materialAnimationDiamondYellow.mainTexture = (Texture2D)Admin.GetAssetBundle( "Textures/AnimationDiamondYellow.unity3d" ).assetBundle.mainAsset;
			
			
			// The intro dialog pauses the puzzle in Update until closed, and confirming it starts
			// the skip-button wait.
			Admin.ShowDialog( "m02-s", false, false, string.Empty, 0.0f );

			
			
		}
		
		
		/// <summary>
		/// Reads the level from Resources/levels as six rows of six two-character tokens. The first
		/// character is the ImageID digit; a second character of 'X' places the piece, locked, in
		/// its own grid cell, while any other piece starts in the tray. Each token's grid position
		/// is also its solution cell, and IDs run from 1 to 36 in reading order.
		/// </summary>
		private void OpenLevel( string filename )
		{ 
			//open it
			TextAsset textAsset = (TextAsset)Resources.Load( "levels/" + filename );
			Stream stream = new MemoryStream( textAsset.bytes );	

			
			using( StreamReader streamReader = new StreamReader( stream ) )
			{
				char[] buf = new char[2];
				
				float locX = 60;
				float locY = 50;
				int nextID = 1;
		
				// Here i is the row and j the column, the reverse of CreateScene, hence GetCell(j,
				// i).
				for( int i = 0; i < NUM_HORIZONTAL; i++ )
				{
					for( int j = 0; j < NUM_VERTICAL; j++ )
					{
						MiniGame2Piece piece = new MiniGame2Piece();
						piece.SolutionArrayX = j;
						piece.SolutionArrayY = i;
					
						streamReader.Read( buf, 0, 2 );
				
						if( buf[1] == 'X' ) //start in a cell
						{
							MiniGame2Cell cell = GetCell( j, i );
							
							if( cell != null ) //id
							{
								piece.ID = nextID;
								piece.StartX = cell.X;
								piece.StartY = cell.Y;
								
								piece.X = cell.X;
								piece.Y = cell.Y;
								
								piece.ImageID = int.Parse( buf[0].ToString() );
								piece.IsLocked = true;	
				
								cell.Piece = piece;
								cell.PieceID = piece.ID;
						
								piecesList.Add( piece );
							}
				
						}
						else //start NOT in a cell
						{
							piece.ID = nextID;
							piece.ImageID = int.Parse( buf[0].ToString() );
					
							piece.StartX = locX;
							piece.StartY = locY;
							piece.X = piece.StartX;
							piece.Y = piece.StartY;		
					         
							piecesList.Add( piece ); 
							
				  			
							// Tray pieces stack downward from 60, 50 in steps of 80. When Y
							// reaches 600, a new column starts 80 to the right, so after 50, 130,
							// ..., 530 the eighth tray piece goes to 140, 50.
							locY += 80;
							if( locY >= 600 )
							{
								locX += 80;
								locY = 50;
							}
						}
	
						//create prefab
						switch( piece.ImageID )
						{
							case 1:
								piece.gameObject = (GameObject)GameObject.Instantiate( PrefabPiece1 );
								break;
							case 2:
								piece.gameObject = (GameObject)GameObject.Instantiate( PrefabPiece2 );
								break;
							case 3:
								piece.gameObject = (GameObject)GameObject.Instantiate( PrefabPiece3 );
								break;
							case 4:
								piece.gameObject = (GameObject)GameObject.Instantiate( PrefabPiece4 );
								break;
							case 5:
								piece.gameObject = (GameObject)GameObject.Instantiate( PrefabPiece5 );
								break;
							case 6:
								piece.gameObject = (GameObject)GameObject.Instantiate( PrefabPiece6 );
								break;
						}
			
						piece.gameObject.transform.position = Globals.GetScreenToWorldPoint( piece.X, piece.Y, 4, 0, 0.78f, true, true );
				
						//create image if locked
						if( piece.IsLocked == true )
						{
							//create prefab
							GameObject gameObject = (GameObject)GameObject.Instantiate( PrefabLockedCell );
							// The lock overlay sits at depth 4.5 and is parented to the piece so
							// it moves with it.
							gameObject.transform.position = Globals.GetScreenToWorldPoint( piece.X, piece.Y, 4.5f, 0, 0.78f, true, true );
							gameObject.transform.parent = piece.gameObject.transform;
						}
						
						
						// Every piece prefab needs a child named MO, which SetGlowing hides.
						piece.moGameObject = piece.gameObject.transform.FindChild( "MO" ).gameObject;
			
			
						// Increments for every token, locked or not, so IDs stay unique and never
						// 0.
						nextID += 1;
					}
		
					// Discards the two characters that follow each row of six tokens.
					streamReader.Read( buf, 0, 2 );
				}
		
			}
			
		}
		
		
		/// <summary>
		/// The win test calls this with the piece a cell already holds. It returns true as soon as
		/// one of the cell's four orthogonal neighbours holds a piece of the same ImageID. GetCell
		/// gives null off the grid, so edge and corner cells simply have fewer neighbours to check.
		/// A null piece, meaning an empty cell, or a null cell gives false.
		/// </summary>
		private bool CanPlacePieceInCell( MiniGame2Piece piece, MiniGame2Cell cell )
		{
			//loop through grid and find current position
			MiniGame2Cell theCell = null;

			//not a real cell to test
			if( piece == null ) return false;
			if( cell == null ) return false;
			
			//is up
			theCell = GetCell( cell.ArrayX, cell.ArrayY - 1 );
			if( theCell != null && theCell.Piece != null && theCell.Piece.ImageID == piece.ImageID ) return true;

			//is down
			theCell = GetCell( cell.ArrayX, cell.ArrayY + 1 );
			if( theCell != null && theCell.Piece != null && theCell.Piece.ImageID == piece.ImageID ) return true;

			//is left
			theCell = GetCell( cell.ArrayX - 1, cell.ArrayY );
			if( theCell != null && theCell.Piece != null && theCell.Piece.ImageID == piece.ImageID ) return true;

			//is right
			theCell = GetCell( cell.ArrayX + 1, cell.ArrayY );
			if( theCell != null && theCell.Piece != null && theCell.Piece.ImageID == piece.ImageID ) return true;
						
			return false;
		}
			
		/// <summary>
		/// Linear search of piecesList by ID; the first match wins.
		/// </summary>
		private MiniGame2Piece GetPiece( int thePieceID ) //returns null if no piece has this id
		{
			foreach( MiniGame2Piece piece in piecesList )
			{
				if( piece.ID == thePieceID )
				{
					return piece;
				}
			}
			
			return null;
		}
		
		
		/// <summary>
		/// Linear scan of all 36 cells. Coordinates outside 0 to 5 give null, which the neighbour
		/// checks rely on at the edges.
		/// </summary>
		private MiniGame2Cell GetCell( int X, int Y ) //returns null if not at array position
		{
			foreach( MiniGame2Cell element in cellsList )
			{
				if( element.ArrayX == X && element.ArrayY == Y )
				{
					return element;
				}
			}
			
			return null;
		}
		
		/// <summary>
		/// Returns the first cell whose PieceID matches; pickup uses it to empty the cell a piece
		/// leaves.
		/// </summary>
		private MiniGame2Cell GetCellWithPiece( int thePieceID ) //returns null if no cell holds the piece
		{
			foreach( MiniGame2Cell element in cellsList )
			{
				if( element.PieceID == thePieceID )
				{
					return element;
				}
			}
			
			return null;
		}
		
		/// <summary>
		/// The first match in cellsList order seeds the flood fill in SetGlowing.
		/// </summary>
		private MiniGame2Cell GetFirstCellWithImageID( int theImageID ) //returns null if no cell holds the image
		{
			foreach( MiniGame2Cell element in cellsList )
			{
				if( element.Piece != null && element.Piece.ImageID == theImageID )
				{
					return element;
				}
			}
			
			return null;
		}
		
	  
		/// <summary>
		/// Before the win, skipping is refused while any UI panel is shown; an open dialog always
		/// blocks it.
		/// </summary>
		private void ButtonSkip()
		{	
			UIPanelManager parentScript = (UIPanelManager)GameObject.Find( "UIPanelManager" ).GetComponent( "UIPanelManager" );		

			if( finishedTimer == null )
			{
				//fade not done
				if( parentScript.CurrentPanel != null ) return;
			}
			
			if( Admin.CurrentGameDialog != null ) return;
			
			CompleteMinigame();
		}
		
		/// <summary>
		/// Refused after the win, while a panel is shown, or while a dialog is open. Setting
		/// IsShowingMenu stops LogicMinigame until something else clears it, and the menu panel is
		/// moved to layer 8.
		/// </summary>
		private void ButtonMenu()
		{
			UIPanelManager parentScript = (UIPanelManager)GameObject.Find( "UIPanelManager" ).GetComponent( "UIPanelManager" );		
		
			if( finishedTimer == null )
			{
				//fade not done
				if( parentScript.CurrentPanel != null ) return;
			}
			else return;
			
			if( Admin.CurrentGameDialog != null ) return;
			
			UIButton button = (UIButton)GameObject.Find( "ButtonMenu" ).GetComponent("UIButton");
			button.controlIsEnabled = false;
			   		    
			parentScript.BringIn( "PanelGameMenu" );
			
			Globals.StartBlackBehindFade( "BlackFadeObject", true, true, 2.5f, 0, 0.6f, 0, 1f, 0f );
			
			Admin.IsShowingMenu = true;
			
			GameObject PanelGameMenu = GameObject.Find( "PanelGameMenu" );
			Globals.SetGameObjectAndChildrenLayer( PanelGameMenu.transform, 8 );
		}
		
		/// <summary>
		/// Shows the help dialog. While it is open, Update pauses the puzzle, and confirming it
		/// starts the skip-button wait again.
		/// </summary>
		private void ButtonInstructions()
		{	
			UIPanelManager parentScript = (UIPanelManager)GameObject.Find( "UIPanelManager" ).GetComponent( "UIPanelManager" );		
			if( finishedTimer == null )
			{
				//fade not done
				if( parentScript.CurrentPanel != null ) return;
			}
	    	
			if( Admin.CurrentGameDialog != null ) return;
	    	
	    	Admin.ShowDialog( "m02-h", false, false, string.Empty, 0.0f );
		}

	}
