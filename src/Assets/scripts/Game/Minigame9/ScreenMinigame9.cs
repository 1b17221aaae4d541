/*
 * A sliding-piece puzzle: eight pieces sit on nine linked points, and one point is always empty.
 * Clicking a piece whose point links to the empty point tweens it through a waypoint into the gap.
 * The move is committed to the points' piece IDs only after the tween ends, so movingObject,
 * moveStartPoint and moveEndPoint carry it across frames. When every occupied point holds its
 * correct piece, finishedTimer starts the victory panel, the fade-out and the jump to the next
 * story screen. Awake builds panels and music, Start calls CreateLevel, and each Update runs the
 * dialog, then LogicMinigame, LogicFinished and UpdateKeys.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ScreenMinigame9 : MonoBehaviour
{
	// Global
	public GameObject TempPosition;
	public GameObject PrefabParticleMinigameFinished;
	/// <summary>
	/// Waypoints the moving piece passes through, one per linked pair of points; the two digits are
	/// the point IDs, and MoveAnimation matches them in either direction.
	/// </summary>
	public GameObject pointBetween12;
	public GameObject pointBetween13;
	public GameObject pointBetween14;
	public GameObject pointBetween23;
	public GameObject pointBetween25;
	public GameObject pointBetween34;
	public GameObject pointBetween35;
	public GameObject pointBetween36;
	public GameObject pointBetween47;
	public GameObject pointBetween58;
	public GameObject pointBetween67;
	public GameObject pointBetween68;
	public GameObject pointBetween69;
	public GameObject pointBetween79;
	public GameObject pointBetween89;
	/// <summary>
	/// Hidden in Awake and shown only after SkipPuzzleTimer runs out, which it starts to do once
	/// the opening dialog is confirmed.
	/// </summary>
	public GameObject GoSkipButton;
	/// <summary>
	/// These materials get their textures from asset bundles in CreateLevel.
	/// </summary>
	public Material materialMinigame9Background;
	public Material materialAnimationDiamondBlue;
	public Material materialAnimationDiamondGreen;
	public Material materialAnimationDiamondLightBlue;
	public Material materialAnimationDiamondOrange;
	public Material materialAnimationDiamondPurple;
	public Material materialAnimationDiamondRed;
	public Material materialAnimationDiamondWhite;
	public Material materialAnimationDiamondYellow;


	// Local
	Minigame9Point moveEndPoint = null;
	/// <summary>
	/// Set together when a click starts a move; moveEndPoint is cleared when the move is committed,
	/// while moveStartPoint keeps pointing at the now-empty point.
	/// </summary>
	Minigame9Point moveStartPoint = null;
	/// <summary>
	/// Point under the cursor this frame; LogicMinigame resets it to null and rescans every frame.
	/// </summary>
	Minigame9Point mouseOverObject = null;
	/// <summary>
	/// Point whose piece currently shows its highlight object.
	/// </summary>
	Minigame9Point mouseOverObjectGlow = null;
	/// <summary>
	/// Non-null while a piece is tweening; it blocks new clicks and hover highlights until
	/// LogicMinigame commits the move.
	/// </summary>
	GameObject movingObject = null;
	/// <summary>
	/// Non-null once the puzzle is solved; it pauses LogicMinigame and ButtonMenu.
	/// </summary>
	Timer finishedTimer = null;
	Timer FadeToExit = null;
	Timer SkipPuzzleTimer = null;
	Timer victoryTimer = null;
	/// <summary>
	/// Filled by CreateLevel with nine points whose IDs run from 1 to 9.
	/// </summary>
	ArrayList listPoints = new ArrayList();
	ArrayList listPieces = new ArrayList();	


	void OnApplicationQuit()
	{
		// Saves before the quit check runs.
		Globals.Save(false);
		Globals.OnApplicationQuitCheck();
	}


	void Awake()
	{
		// Everything in Awake and Start is skipped unless the game start has loaded.
		Admin.CheckGameStart( Application.loadedLevelName );
		if( Admin.GameStartLoaded ) {

			// Build Panels
			Transform parentMenus = GameObject.Find( "UIPanelManager" ).transform;
			GameObject newPanel   = null;
			// Each instance has the "(Clone)" suffix removed, so it keeps its prefab name for
			// later lookups by name.
			newPanel = (GameObject)Instantiate( Admin.PrefabPanelCredits );       newPanel.transform.parent = parentMenus; newPanel.name = newPanel.name.Replace( "(Clone)", "" );
			newPanel = (GameObject)Instantiate( Admin.PrefabPanelOptions );       newPanel.transform.parent = parentMenus; newPanel.name = newPanel.name.Replace( "(Clone)", "" );
			newPanel = (GameObject)Instantiate( Admin.PrefabPanelHelp );          newPanel.transform.parent = parentMenus; newPanel.name = newPanel.name.Replace( "(Clone)", "" );
			newPanel = (GameObject)Instantiate( Admin.PrefabPanelGameMenu );      newPanel.transform.parent = parentMenus; newPanel.name = newPanel.name.Replace( "(Clone)", "" );
			newPanel = (GameObject)Instantiate( Admin.PrefabPanelVictory );       newPanel.transform.parent = parentMenus; newPanel.name = newPanel.name.Replace( "(Clone)", "" );
			
			// mouse
			Globals.CreateMouseCursor( 8 );
			
			// black fade
			Globals.StartBlackBehindFade( "BlackFadeObjectStart", false, false, -8.5f, 0.0f, 1.0f, 8, 1.0f, 0.0f );
			
			// Music
			Admin.SoundCore.StopEverything();
			// The whole list is passed to PlayMusicList.
			List<string> SoundList = new List<string>();
			SoundList.Clear();
			SoundList.Add( "adventure_forest" );
			SoundList.Add( "adventure_outside_cave" );
			SoundList.Add( "adventure_outside_tower" );
			SoundList.Add( "adventure_secret_room" );
			SoundList.Add( "creepy_inside_house" );
			SoundList.Add( "creepy_inside_ship" );
			SoundList.Add( "creepy_kitchen" );
			SoundList.Add( "creepy_library" );
			SoundList.Add( "creepy_witch_house" );
			SoundList.Add( "mystery_cave" );
			SoundList.Add( "mystery_mask" );
			SoundList.Add( "mystery_museum" );
			SoundList.Add( "mystery_mystical_room" );
			SoundList.Add( "mystery_temple" );
			SoundList.Add( "peaceful_beach" );
			SoundList.Add( "peaceful_captains_cabin" );
			SoundList.Add( "peaceful_docks" );
			SoundList.Add( "peaceful_living_room" );
			SoundList.Add( "peaceful_river" );
			SoundList.Add( "peaceful_ship_deck" );
			SoundList.Add( "pleasant_fountain" );
			SoundList.Add( "pleasant_gate" );
			SoundList.Add( "pleasant_market" );
			SoundList.Add( "pleasant_pirate_bar" );
			SoundList.Add( "really_scary_boathouse" );
			SoundList.Add( "really_scary_ghostship" );
			SoundList.Add( "really_scary_hidden_loft" );
			SoundList.Add( "really_scary_hidden_room" );
			SoundList.Add( "really_scary_prison" );
			Admin.SoundCore.PlayMusicList( SoundList, false, 1.0f );

			// Hidden until SkipPuzzleTimer finishes in Update.
			GoSkipButton.SetActiveRecursively( false );
			
			// set localization text
			Globals.SetLocalizationTextMinigame();
		}
	}


	// Use this for initialization
	void Start()
	{
		if( Admin.GameStartLoaded ) {
			Globals.SetUiManagerToTouchpad();
			// CreateLevel needs the panels and cursor from Awake.
			CreateLevel();
			Globals.SetAllButtonsClickSound(); // dont remove
		}
	}
	

	// Update is called once per frame
	void Update()
	{
		Admin.LogicDebug(); // dont remove
		
		if( Admin.CurrentGameDialog != null ) {
			Admin.CurrentGameDialog.Update();
			// The null check is repeated after the dialog's Update before HasPressedOK is read,
			// and the skip timer starts only once because SkipPuzzleTimer must still be null.
			if( Admin.CurrentGameDialog != null && Admin.CurrentGameDialog.HasPressedOK && SkipPuzzleTimer == null ) {
				SkipPuzzleTimer = new Timer( Globals.SKIP_PUZZLE_WAIT );
				SkipPuzzleTimer.Start();
			}
			// While any dialog is present, the puzzle, victory and key logic are all skipped for
			// the frame.
			return;
		}
		
		if( SkipPuzzleTimer != null ) {
			SkipPuzzleTimer.Update();
			if( SkipPuzzleTimer.Finished ) {
				SkipPuzzleTimer = null;
				GoSkipButton.SetActiveRecursively( true );
			}
		}

		// LogicMinigame runs first so a move committed this frame is already in the piece IDs when
		// LogicFinished checks for victory.
		LogicMinigame();
		LogicFinished();
		UpdateKeys();
	}
	
	
	// Update Keys
	public void UpdateKeys()
	{
		// ESC pressed
		if( Input.GetKeyUp( KeyCode.Escape ) ) {
			// Escape is forwarded to the game menu's exit button only if that panel and script
			// exist.
			GameObject go = GameObject.Find( "PanelGameMenuUI" );
			if( go != null ) {
				PanelGameMenuUI script = go.GetComponent<PanelGameMenuUI>();
				if( script != null ) {
					script.ButtonExit();
				}
			}
		}
		
		// Menu key opens the game menu
		if( Input.GetKeyUp( KeyCode.Menu ) ) {
			ButtonMenu();
		}
	}
	


	// Used to debug
	void OnDrawGizmos()
	{
		
	}
	
	
	/// <summary>
	/// Solves the puzzle at once by placing every piece on its correct point; the next
	/// LogicFinished then sees a solved board and starts the victory sequence.
	/// </summary>
	void CompleteMinigame()
	{		
		// Stopping the tween and clearing movingObject and moveEndPoint keeps LogicMinigame from
		// later committing the interrupted move over the solved layout.
		if( movingObject != null ) {
			iTween.Stop( movingObject );
			((PackedSprite)movingObject.GetComponent( "PackedSprite" )).StopAnim();
			movingObject = null;
			moveEndPoint = null;
		}
		foreach( Minigame9Point p in listPoints ) {
			p.CurrentPieceID = p.CorrectID;
			
			if( p.CorrectID != 0 ) {
				Minigame9Piece piece = GetPiece( p.CorrectID );
				// Uses the same offset and depth as CreateLevel, so pieces land where they were
				// first placed.
				Vector3 newMove = new Vector3( p.X, p.Y + 0.78f, 3 );
				piece.gameObject.transform.position = newMove;
			} else {
				// Only the point whose CorrectID is 0 ends up empty.
				p.CurrentPieceID = 0;
			}
		}
	}
	
	
	/// <summary>
	/// Commits finished moves, tracks the hovered point and its highlight, and starts a move on
	/// click.
	/// </summary>
	void LogicMinigame()
	{
		// pause?
		if( Admin.IsShowingMenu || finishedTimer != null ) {
			return;
		}
		
		// something is moving right now?
		if( movingObject != null ) {
			// iTween removes its component when the tween completes, so its absence marks the move
			// as done. Only then are the IDs moved from start to end point, so during the
			// animation the piece still counts as being at its start point.
			iTween script = (iTween)movingObject.GetComponent( "iTween" );
			if( script == null ) {
				PackedSprite newPacked = (PackedSprite)movingObject.GetComponent( "PackedSprite" );
				newPacked.StopAnim();
					
				movingObject                 = null;
				moveEndPoint.CurrentPieceID  = moveStartPoint.CurrentPieceID;
				moveStartPoint.CurrentPieceID = 0;
				moveEndPoint                  = null;
			}
		}
		
		
		// Recomputed every frame; it stays null while a piece is moving, because hovering is
		// ignored then.
		mouseOverObject = null;
		foreach( Minigame9Point p in listPoints ) {
			// mouse over?
			if( p.IsMouseOver() && movingObject == null ) {
				// The previous highlight is switched off on every frame the cursor is over a
				// point, and the block after the loop switches it back on for the hovered point.
				if( mouseOverObjectGlow != null ) {
					Minigame9Piece pi = GetPiece( mouseOverObjectGlow.CurrentPieceID );
					if( pi != null && pi.gameObjectMO != null ) {
						pi.gameObjectMO.active = false;
					}
					mouseOverObjectGlow = null;
				}
				
				mouseOverObject = p;
				// A click needs the left button, no move in progress, and a piece on the hovered
				// point.
				if( Input.GetMouseButtonDown( 0 ) && movingObject == null && mouseOverObject.CurrentPieceID != 0 ) {
					
					Minigame9Point nPoint = null;
					// Null when the empty point is not linked to this one; the click is then
					// ignored.
					nPoint = GetFreeNeighborPoint( mouseOverObject );
					
					if( nPoint != null ) {
						moveEndPoint   = nPoint;
						moveStartPoint = mouseOverObject;
						
						Minigame9Piece sp = GetPiece( moveStartPoint.CurrentPieceID );
						
						Vector3 startPos = new Vector3( sp.gameObject.transform.position.x, sp.gameObject.transform.position.y, 0 );
						// Same offset and depth used to place pieces, so the tween ends exactly on
						// the point.
						Vector3 endPos   = new Vector3( moveEndPoint.X, moveEndPoint.Y + 0.78f, 3 );

						// The moving piece loses its highlight so it does not glow during the
						// tween.
						sp.gameObjectMO.active = false;
						
						mouseOverObject = null;
						// Every linked pair of points has a waypoint in MoveAnimation, so this
						// always sets movingObject.
						MoveAnimation( moveStartPoint.ID, moveEndPoint.ID, sp.gameObject, startPos, endPos );
						
						PackedSprite packedSprite = (PackedSprite)sp.gameObject.GetComponent( "PackedSprite" );
						packedSprite.PlayAnim( 0 ); 
						
						Admin.SoundCore.PlaySound( Admin.SoundCore.SoundRotateWheel );
					}					
				}				
			}
		}		
		
		
		// The highlight turns on only when none is active, so it is set up once per hovered point.
		if( mouseOverObject != null ) {
			if( mouseOverObjectGlow == null ) {
				mouseOverObjectGlow = mouseOverObject;
				Minigame9Piece pi = GetPiece( mouseOverObjectGlow.CurrentPieceID );
				if( pi != null ) {
					if( pi.gameObjectMO != null ) {
						pi.gameObjectMO.active = true;
					}
					PackedSprite packedSprite = (PackedSprite)pi.gameObjectMO.GetComponent( "PackedSprite" );
					packedSprite.SetColor( new Color( 1,1,1,1 ) );
				}
			}
		} else {
			// Nothing is hovered, so any active highlight is switched off and forgotten.
			if( mouseOverObjectGlow != null ) {
				Minigame9Piece pi = GetPiece( mouseOverObjectGlow.CurrentPieceID );
				if( pi != null && pi.gameObjectMO != null ) {
					pi.gameObjectMO.active = false;
				}
				mouseOverObjectGlow = null;
			}
		}
	}
	
	
	void LogicFinished()
	{
		// fade to next minigame screen
		if( FadeToExit != null ) {
			FadeToExit.Update();
			if( FadeToExit.Finished ) {
				FadeToExit = null;
				Admin.CurrentGameDialog = null;
				EZAnimator.instance.EndAll();
				Admin.NextStoryScreen( false );
				
				// to not break the old code
				if( ! Application.isLoadingLevel ) {
					Admin.LoadAssets = null; // need this for now!
					Globals.LoadGotoScreen( "ScreenGame" );
				}
			}
		}
		
		// checking for victory
		if( finishedTimer == null ) {
			bool isCheckOk = true;
			
			// An empty list never counts as solved, which stops a win before CreateLevel has run.
			if( listPoints.Count == 0 ) {
				isCheckOk = false;
			} else {
				foreach( Minigame9Point p in listPoints ) {
					// Empty points are skipped. CorrectIDs across the nine points are 0 to 8, each
					// used once, so this passes only when the point with CorrectID 0 is the empty
					// one and all eight pieces are home.
					if( p.CurrentPieceID != 0 && p.CurrentPieceID != p.CorrectID) {
						isCheckOk = false;
						break;
					}
				}
			}
			
			if( isCheckOk ) {
				finishedTimer = new Timer( Globals.MINIGAME_FINISHED_LENGTH );
				finishedTimer.Start();
				
				// The menu and skip buttons are disabled so neither can act during the victory
				// sequence.
				UIButton button = (UIButton)GameObject.Find( "ButtonMenu" ).GetComponent( "UIButton" );
				button.controlIsEnabled = false;
				GameObject gButtonSkip = GameObject.Find( "ButtonSkip" );
				if( gButtonSkip != null ) {
					button = (UIButton)gButtonSkip.GetComponent( "UIButton" );
					button.controlIsEnabled = false;
				}
				
				Admin.SoundCore.PlaySound( Admin.SoundCore.SoundPuzzleDone );
				
				
				GameObject goP = GameObject.Find( "PanelVictory" );
				// The victory panel and its children are moved to layer 8 before it is shown.
				Globals.SetGameObjectAndChildrenLayer( goP.transform, 8 );
				
				UIPanelManager pMgr = (UIPanelManager)GameObject.Find( "UIPanelManager" ).GetComponent( "UIPanelManager" );
				pMgr.BringIn( "PanelVictory" );
				
				Globals.StartBlackBehindFade( "BlackFadeObject", true, true, 2.5f, 0.0f, 0.6f, 0, 1.0f, 0.0f );
				
				// After three seconds the victory panel is dismissed and the dark overlay fades
				// back out.
				victoryTimer = new Timer( 3.0f );
				victoryTimer.Start();
			}
		} else {
			// Once solved, finishedTimer runs for MINIGAME_FINISHED_LENGTH, then starts the exit
			// fade and fades out music, environment and sweetener sounds together.
			finishedTimer.Update();
			if( finishedTimer.Finished && FadeToExit == null ) {
				FadeToExit = new Timer( 1.0f );
				FadeToExit.Start();
				
				Globals.StartBlackBehindFade( "BlackFadeObjectStart", true, false, -8.5f, 0.0f, 1.0f, 8, 1.0f, 0.0f );
				
				Admin.SoundCore.StopMusic( true, .75f );
				Admin.SoundCore.StopEnvironment( true, .75f );
				Admin.SoundCore.StopSweetener( true, .75f );
			}
		}
		
		// Runs independently of the exit timers, so the panel dismissal can overlap the exit fade.
		if( victoryTimer != null ) {
			victoryTimer.Update();
			if( victoryTimer.Finished ) {
				UIPanelManager pMgr = (UIPanelManager)GameObject.Find( "UIPanelManager" ).GetComponent( "UIPanelManager" );
				pMgr.Dismiss( UIPanelManager.MENU_DIRECTION.Auto );
				
				Globals.StartBlackBehindFade( "BlackFadeObject", true, true, 2.5f, 0.6f, 0.0f, 0, 1.0f, 0.0f );
				
				victoryTimer = null;
			}
		}
	}
	
	
	/// <summary>
	/// Builds the pieces and the nine-point board, places each piece, loads the textures and opens
	/// the starting dialog.
	/// </summary>
	void CreateLevel()
	{
		// grab pieces
		listPieces.Clear();
		// Piece IDs 1 to 8 match the CorrectID and CurrentPieceID values used by the points.
		for( int i = 1; i <= 8; i++ ) {
			Minigame9Piece piece = new Minigame9Piece();
			piece.ID             = i;
			// For example, i = 3 finds the scene object "M9-03"; each piece also needs a "TileMO"
			// child as its highlight.
			piece.gameObject     = GameObject.Find( "M9-" + i.ToString().PadLeft( 2, '0' ) );
			piece.gameObjectMO   = piece.gameObject.transform.FindChild( "TileMO" ).gameObject;
			piece.gameObjectMO.active = false;
			listPieces.Add( piece );
		}
		
		
		Minigame9Point point   = null;
		// Point IDs are given in order from 1 to 9. They match the numbers in the NeighborPoints
		// strings and the pairs in MoveAnimation, so the points must be created in this order.
		int iPointUniqueNumber = 1;	
		
		// Point 1 starts with piece 5 but is solved only when it holds piece 3; its links are
		// points 2, 3 and 4.
		point            = new Minigame9Point();
		point.ID         = iPointUniqueNumber;
		point.CorrectID  = 3;
		point.X          = -138;
		point.Y          = 215;
		point.CurrentPieceID = 5;
		
		point.NeighborPoints.Clear();
		point.NeighborPoints.Add("2");
		point.NeighborPoints.Add("3");
		point.NeighborPoints.Add("4");
		listPoints.Add( point );
		iPointUniqueNumber++;
		
		point            = new Minigame9Point();
		point.ID         = iPointUniqueNumber;
		point.CorrectID  = 4;
		point.X          = 146;
		point.Y          = 215;
		point.CurrentPieceID = 1;
		
		point.NeighborPoints.Clear();
		point.NeighborPoints.Add("1");
		point.NeighborPoints.Add("3");
		point.NeighborPoints.Add("5");
		listPoints.Add( point );
		iPointUniqueNumber++;
		
		point            = new Minigame9Point();
		point.ID         = iPointUniqueNumber;
		point.CorrectID  = 7;
		point.X          = 4;
		point.Y          = 102;
		point.CurrentPieceID = 8;
		
		point.NeighborPoints.Clear();
		point.NeighborPoints.Add("1");
		point.NeighborPoints.Add("2");
		point.NeighborPoints.Add("4");
		point.NeighborPoints.Add("5");
		point.NeighborPoints.Add("6");
		listPoints.Add( point );
		iPointUniqueNumber++;
		
		point            = new Minigame9Point();
		point.ID         = iPointUniqueNumber;
		point.CorrectID  = 6;
		point.X          = -249;
		point.Y          = 37;
		point.CurrentPieceID = 4;
		
		point.NeighborPoints.Clear();
		point.NeighborPoints.Add("1");
		point.NeighborPoints.Add("3");
		point.NeighborPoints.Add("7");
		listPoints.Add( point );
		iPointUniqueNumber++;
		
		point            = new Minigame9Point();
		point.ID         = iPointUniqueNumber;
		point.CorrectID  = 8;
		point.X          = 259;
		point.Y          = 37;
		point.CurrentPieceID = 6;
		
		point.NeighborPoints.Clear();
		point.NeighborPoints.Add("2");
		point.NeighborPoints.Add("3");
		point.NeighborPoints.Add("8");
		listPoints.Add( point );
		iPointUniqueNumber++;
		
		// Point 6 starts empty and must end empty; it is the only point with CorrectID 0.
		point            = new Minigame9Point();
		point.ID         = iPointUniqueNumber;
		point.CorrectID  = 0;
		point.X          = 4;
		point.Y          = -73;
		point.CurrentPieceID = 0;
		
		point.NeighborPoints.Clear();
		point.NeighborPoints.Add("3");
		point.NeighborPoints.Add("7");
		point.NeighborPoints.Add("8");
		point.NeighborPoints.Add("9");
		listPoints.Add( point );
		iPointUniqueNumber++;
		
		point            = new Minigame9Point();
		point.ID         = iPointUniqueNumber;
		point.CorrectID  = 1;
		point.X          = -190;
		point.Y          = -166;
		point.CurrentPieceID = 2;
		
		point.NeighborPoints.Clear();
		point.NeighborPoints.Add("4");
		point.NeighborPoints.Add("6");
		point.NeighborPoints.Add("9");
		listPoints.Add( point );
		iPointUniqueNumber++;
				
		point            = new Minigame9Point();
		point.ID         = iPointUniqueNumber;
		point.CorrectID  = 5;
		point.X          = 200;
		point.Y          = -166;
		point.CurrentPieceID = 7;
		
		point.NeighborPoints.Clear();
		point.NeighborPoints.Add("5");
		point.NeighborPoints.Add("6");
		point.NeighborPoints.Add("9");
		listPoints.Add( point );
		iPointUniqueNumber++;
		
		point            = new Minigame9Point();
		point.ID         = iPointUniqueNumber;
		point.CorrectID  = 2;
		point.X          = 4;
		point.Y          = -258;
		point.CurrentPieceID = 3;
		
		point.NeighborPoints.Clear();
		point.NeighborPoints.Add("6");
		point.NeighborPoints.Add("7");
		point.NeighborPoints.Add("8");
		listPoints.Add( point );
		iPointUniqueNumber++;
		

		// move random pieces to points
		foreach( Minigame9Point p in listPoints ) {
			if( p.CurrentPieceID != 0 ) {
				Minigame9Piece piece = GetPiece( p.CurrentPieceID );
				Vector3 newMove = new Vector3( p.X, p.Y + 0.78f, 3 );
				piece.gameObject.transform.position = newMove;
			}
		}
		
		
		// set proper materials
		materialMinigame9Background.mainTexture = (Texture2D)Admin.GetAssetBundle( "Textures/Minigame9Background.unity3d" ).assetBundle.mainAsset;
		// Each cast assumes the bundle's main asset is a Texture2D.
		materialAnimationDiamondBlue.mainTexture = (Texture2D)Admin.GetAssetBundle( "Textures/AnimationDiamondBlue.unity3d" ).assetBundle.mainAsset;
		materialAnimationDiamondGreen.mainTexture = (Texture2D)Admin.GetAssetBundle( "Textures/AnimationDiamondGreen.unity3d" ).assetBundle.mainAsset;
		materialAnimationDiamondLightBlue.mainTexture = (Texture2D)Admin.GetAssetBundle( "Textures/AnimationDiamondLightBlue.unity3d" ).assetBundle.mainAsset;
		materialAnimationDiamondOrange.mainTexture = (Texture2D)Admin.GetAssetBundle( "Textures/AnimationDiamondOrange.unity3d" ).assetBundle.mainAsset;
		materialAnimationDiamondPurple.mainTexture = (Texture2D)Admin.GetAssetBundle( "Textures/AnimationDiamondPurple.unity3d" ).assetBundle.mainAsset;
		materialAnimationDiamondRed.mainTexture = (Texture2D)Admin.GetAssetBundle( "Textures/AnimationDiamondRed.unity3d" ).assetBundle.mainAsset;
		materialAnimationDiamondWhite.mainTexture = (Texture2D)Admin.GetAssetBundle( "Textures/AnimationDiamondWhite.unity3d" ).assetBundle.mainAsset;
		materialAnimationDiamondYellow.mainTexture = (Texture2D)Admin.GetAssetBundle( "Textures/AnimationDiamondYellow.unity3d" ).assetBundle.mainAsset;
		
	   
	   
		// start dialog
		Admin.ShowDialog( "m09-s", false, false, "", 0 );
	}
	
	
	/// <summary>
	/// Tries all fifteen linked pairs; a move matches only one of them.
	/// </summary>
	void MoveAnimation( int fromID, int toID, GameObject go, Vector3 fromPos, Vector3 toPos )
	{
		MoveAnimationFunction( 1, 2, pointBetween12, fromID, toID, go, fromPos, toPos );
		MoveAnimationFunction( 1, 3, pointBetween13, fromID, toID, go, fromPos, toPos );
		MoveAnimationFunction( 1, 4, pointBetween14, fromID, toID, go, fromPos, toPos );
		MoveAnimationFunction( 2, 3, pointBetween23, fromID, toID, go, fromPos, toPos );
		MoveAnimationFunction( 2, 5, pointBetween25, fromID, toID, go, fromPos, toPos );
		MoveAnimationFunction( 3, 4, pointBetween34, fromID, toID, go, fromPos, toPos );
		MoveAnimationFunction( 3, 5, pointBetween35, fromID, toID, go, fromPos, toPos );
		MoveAnimationFunction( 3, 6, pointBetween36, fromID, toID, go, fromPos, toPos );
		MoveAnimationFunction( 4, 7, pointBetween47, fromID, toID, go, fromPos, toPos );
		MoveAnimationFunction( 5, 8, pointBetween58, fromID, toID, go, fromPos, toPos );
		MoveAnimationFunction( 6, 7, pointBetween67, fromID, toID, go, fromPos, toPos );
		MoveAnimationFunction( 6, 8, pointBetween68, fromID, toID, go, fromPos, toPos );
		MoveAnimationFunction( 6, 9, pointBetween69, fromID, toID, go, fromPos, toPos );
		MoveAnimationFunction( 7, 9, pointBetween79, fromID, toID, go, fromPos, toPos );
		MoveAnimationFunction( 8, 9, pointBetween89, fromID, toID, go, fromPos, toPos );
	}
	
	
	/// <summary>
	/// If fromID and toID match this pair in either order, the object is tweened through the pair's
	/// waypoint to toPos and marked as moving.
	/// </summary>
	void MoveAnimationFunction(int checkFromID, int checkToID, GameObject pointBetween, int fromID, int toID, GameObject go, Vector3 fromPos, Vector3 toPos)
	{
		if( ( fromID == checkFromID && toID == checkToID ) || ( fromID == checkToID && toID == checkFromID ) ) {
			// Dividing by timeScale keeps the real duration near 0.75 seconds when the game's time
			// is scaled, since iTween advances by scaled time.
			iTween.MoveTo(go, iTween.Hash( "easetype", iTween.EaseType.easeInOutSine, "path", new Vector3[]{pointBetween.transform.position,toPos}, "time",.75f / Time.timeScale ));
			movingObject = go;
		}
	}
	
	
	/// <summary>
	/// Returns the first linked point holding no piece. Only one point is ever empty, so there is
	/// at most one match.
	/// </summary>
	Minigame9Point GetFreeNeighborPoint( Minigame9Point CheckPoint )
	{
		if( CheckPoint == null ) {
			return null;
		}
		
		Minigame9Point nPoint = null;
		foreach( string s in CheckPoint.NeighborPoints ) {
			// Neighbours are stored as strings and parsed back to point IDs.
			nPoint = GetPoint( int.Parse( s ) );
			if( nPoint != null && nPoint.CurrentPieceID == 0 ) {
				return nPoint;
			}
		}
		
		return null;
	}
	
	
	/// <summary>
	/// Returns null for ID 0, which callers use to mean an empty point.
	/// </summary>
	Minigame9Piece GetPiece( int theID )
	{
		foreach( Minigame9Piece p in listPieces ) {
			if( p.ID == theID ) {
				return p;
			}
		}
		return null;
	}
	
	
	Minigame9Point GetPoint( int theID )
	{
		foreach( Minigame9Point p in listPoints ) {
			if( p.ID == theID ) {
				return p;
			}
		}
		return null;
	}
	
	
	void ButtonSkip()
	{
		UIPanelManager pMgr = (UIPanelManager)GameObject.Find( "UIPanelManager" ).GetComponent( "UIPanelManager" );
		// Ignored while a panel is open before the puzzle is solved, and ignored while a dialog is
		// showing.
		if( finishedTimer == null && pMgr.CurrentPanel != null ) {
			return;
		}		
		if( Admin.CurrentGameDialog != null ) {
			return;
		}
				
		CompleteMinigame();
	}
	
	
	/// <summary>
	/// Opens the in-game menu unless the puzzle is solved, another panel is up or a dialog is
	/// showing.
	/// </summary>
	void ButtonMenu()
	{
		// if game is finished or panel is up
		UIPanelManager pMgr = (UIPanelManager)GameObject.Find( "UIPanelManager" ).GetComponent( "UIPanelManager" );
		if( finishedTimer != null || pMgr.CurrentPanel != null ) {
			return;
		}
		if( Admin.CurrentGameDialog != null ) {
			return;
		}
		
		UIButton button = (UIButton)GameObject.Find( "ButtonMenu" ).GetComponent( "UIButton" );
		// The menu button is disabled while the menu is open so it cannot be pressed twice.
		button.controlIsEnabled = false;

		pMgr.BringIn( "PanelGameMenu" );
		Globals.StartBlackBehindFade( "BlackFadeObject", true, true, 2.5f, 0.0f, 0.6f, 0, 1.0f, 0.0f );
		// This flag makes LogicMinigame return early, which pauses the puzzle while the menu is
		// open.
		Admin.IsShowingMenu = true;
		
		GameObject go = GameObject.Find( "PanelGameMenu" );
		// The menu panel is moved to layer 8 along with its children.
		Globals.SetGameObjectAndChildrenLayer( go.transform, 8 );
	}
}
