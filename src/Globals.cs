using System;
using System.Xml.Serialization;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;

/// <summary>
/// Static holder of constants and helpers; GAME_BUILD, GAME_LANGUAGE and DEBUG_BUILD are mutable
/// statics read at each call.
/// </summary>
public class Globals
{
	/// <summary>
	/// General Game
	/// </summary>
	public const string GAME_NAME = "Pirate Mysteries";
	public const string COMPANY = "Norvitia Games";
	public const string PORTAL = "Norvitia";
	public const string VERSION = "1.09";
	public const string INTERNALVERSION = "a";
	public const string MAGICVALUE = "54";
	
	/// <summary>
	/// Links
	/// </summary>
	public const string WEBSITE = "http://www.norvitia.com/redirect.php?f=PL-PMM0GW&t=HP-PMM";
	public const string BUYURL = "http://www.norvitia.com/redirect.php?f=PL-PMM0GB&t=HP-PMM";
	public const string INSTALLURL = "http://www.norvitia.com/getstarted.php?id=PMM";
	
	/// <summary>
	/// General Definitions
	/// </summary>
	public const string NEWLINE = "\r\n";
	

	/// <summary>
	/// Game Names
	/// </summary>
	public const string UNITY_SCREEN_GAMESTART = "GameStart";
	public const string UNITY_SCREEN_SCREENARCADEMODE = "ScreenArcadeMode";
	public const string UNITY_SCREEN_SCREENBACKGROUND = "ScreenBackground";
	public const string UNITY_SCREEN_SCREENCHAT = "ScreenChat";
	public const string UNITY_SCREEN_SCREENLOAD = "ScreenLoad";
	public const string UNITY_SCREEN_SCREENLOGO = "ScreenLogo";
	public const string UNITY_SCREEN_SCREENGAME = "ScreenGame";
	public const string UNITY_SCREEN_SCREENGAMEARCADE = "ScreenGameArcade";
	public const string UNITY_SCREEN_SCREENMAP = "ScreenMap";
	public const string UNITY_SCREEN_SCREENMINIGAME1 = "ScreenMinigame1";
	public const string UNITY_SCREEN_SCREENMINIGAME2 = "ScreenMinigame2";
	public const string UNITY_SCREEN_SCREENMINIGAME3 = "ScreenMinigame3";
	public const string UNITY_SCREEN_SCREENMINIGAME5 = "ScreenMinigame5";
	public const string UNITY_SCREEN_SCREENMINIGAME6 = "ScreenMinigame6";
	public const string UNITY_SCREEN_SCREENMINIGAME7 = "ScreenMinigame7";
	public const string UNITY_SCREEN_SCREENMINIGAME8 = "ScreenMinigame8";
	public const string UNITY_SCREEN_SCREENMINIGAME9 = "ScreenMinigame9";
	public const string UNITY_SCREEN_SCREENMINIGAME10 = "ScreenMinigame10";
	public const string UNITY_SCREEN_SCREENNAG = "ScreenNag";
	public const string UNITY_SCREEN_SCREENTITLE = "ScreenTitle";
	public const string UNITY_SCREEN_EXIT = "Exit";
	
	/// <summary>
	/// Build Type
	/// </summary>
	public enum GAME_BUILD_TYPE
	{
		BUILD_NORVITIA = 0,
		BUILD_NORVITIA_FULLVERSION = 1,
		BUILD_PORTAL_STANDARD = 2,
		BUILD_PORTAL_PELLANO = 3,
		BUILD_PORTAL_SURVEYBUILD_LORVOZA = 4
	}
	/// <summary>
	/// OnApplicationQuitCheck reads this: only build value 0 can intercept quitting with the nag
	/// screen.
	/// </summary>
	public static GAME_BUILD_TYPE GAME_BUILD = GAME_BUILD_TYPE.BUILD_NORVITIA_FULLVERSION;
	
	/// <summary>
	/// Language Type
	/// </summary>
	public enum GAME_LANGUAGE_TYPE
	{
		LANGUAGE_ENGLISH = 0,
		LANGUAGE_GERMAN = 1,
		LANGUAGE_FRENCH = 2,
		LANGUAGE_SPANISH = 3,
		LANGUAGE_JAPANESE = 4,
		LANGUAGE_NORWEGIAN = 5
	}
	/// <summary>
	/// GetLanguageFolder maps this value to the text folder name.
	/// </summary>
	public static GAME_LANGUAGE_TYPE GAME_LANGUAGE = GAME_LANGUAGE_TYPE.LANGUAGE_ENGLISH;

	/// <summary>
	/// Fade Character
	/// </summary>
	public const float FADE_SCREEN_SLOW_LENGTH = 1.5f;
	public const float FADE_SCREEN_LENGTH = 1f;
	public const float FADE_SCREEN_QUICK_LENGTH = 0.5f;
	public const float FADE_TOPMESSAGE_LENGTH = 0.5f;
	public const float FADE_OUT_MUSIC_LENGTH = 1f;
	
	/// <summary>
	/// Game Areas
	/// </summary>
	public const float GAMESCREEN_WIDTH = 960f;
	public const float GAMESCREEN_HEIGHT = 640f;
	/// <summary>
	/// Half sizes of the 960x640 design area: 480 and 320.
	/// </summary>
	public const float GAMESCREEN_WIDTH2 = GAMESCREEN_WIDTH / 2f;
	public const float GAMESCREEN_HEIGHT2 = GAMESCREEN_HEIGHT / 2f;
	public const float VIDEOSCREEN_WIDTH = 800f;
	public const float VIDEOSCREEN_HEIGHT = 450f;
	public const float HOSCREEN_WIDTH = 660f;
	public const float HOSCREEN_HEIGHT = 600f;
	
	/// <summary>
	/// Scaling
	/// </summary>
	public static float SCALE_DOWN
	{ get { return Screen.height / GAMESCREEN_HEIGHT; } }

	/// <summary>
	/// SCALE_DOWN turns 640-high design units into screen pixels, SCALE_UP does the reverse; at a
	/// 1280-pixel-high screen they are 2 and 0.5.
	/// </summary>
	public static float SCALE_UP
	{ get { return GAMESCREEN_HEIGHT / Screen.height; } }
	
	/// <summary>
	/// Size Type
	/// </summary>
	public enum FADE_TYPE
	{
		SCENE, HOSCENE, MAP
	}

	/// <summary>
	/// Game paths
	/// </summary>
	public const string PATH_DATA = "Data/";
	public const string PATH_DATA_DIALOGS = "Data/dialogs/";
	public const string PATH_DATA_TEXT = "Data/text/";
	public const string PATH_DATA_GRAPHICS = "Data/graphics/";
	public const string PATH_SCENES = "scenes/";
	public const string PATH_LEVELS = "levels/";
	public const string PATH_SOUND_LOADPLAY = "/Sound/SFX/";
	public const string PATH_STORYFILE = "scenes/story";

	/// <summary>
	/// Game Time
	/// </summary>
	public const float INVALID_CLICK_LENGTH = 2.75f;
	public const float INVALID_CLICK_DENIED_LENGTH = 3f;
	public const int INVALID_CLICK_COUNT = 5;
	public const float SKIP_PUZZLE_WAIT = 60f;
	public const float MINIGAME_FINISHED_LENGTH = 6f;
	public const float SUBTITLE_TEXT_FADEIN_LENGTH = 0.5f;
	public const float SUBTITLE_TEXT_FADEOUT_LENGTH = 0.5f;
	
	/// <summary>
	/// Hidden Object Scene Behavior
	/// </summary>
	public const int HO_CHECKSIZE = 3;
	public const int HO_PLACE_CHECKSIZE = 10;

	/// <summary>
	/// Game Layers
	/// </summary>
	public const float LAYER_SKY = 10f;
	/// <summary>
	/// Z depths run from sky (10) down to dialogs (2); new layers must keep this order to stack as
	/// intended.
	/// </summary>
	public const float LAYER_BACKGROUND = 9f;
	public const float LAYER_OBJECTS = 8f;
	public const float LAYER_TOPMESSAGE = 5f;
	public const float LAYER_SCENEPARTICLES = 4.5f;
	public const float LAYER_HUD = 4f;
	public const float LAYER_HUDMASK = 3f;
	public const float LAYER_HUDBUTTONS = 2.85f;
	public const float LAYER_HUDTEXT = 2.75f;
	public const float LAYER_PARTICLES = 2.65f;
	public const float LAYER_OBJECTOVERPARTICLE = 2.25f;
	public const float LAYER_DIALOGS = 2f;
	
	/// <summary>
	/// Unity layer indexes; 8 and above are user layers and must match the project's layer
	/// settings.
	/// </summary>
	public const int UNITY_LAYER_DEFAULT = 0;
	public const int UNITY_LAYER_PARTICLES = 8;
	public const int UNITY_LAYER_ZOOMMAIN = 9;
	public const int UNITY_LAYER_ZOOM = 10;

	/// <summary>
	/// Debug Build
	/// </summary>
	public static bool DEBUG_BUILD = false;
	public const float CHEAT_TOUCH_LENGTH = 10f;
	
	/// <summary>
	/// Saving and Loading Stuff
	/// </summary>
	public static void Save( bool isAutosave )
	{
		// Arcade progress is finished before Config is written; the profile is skipped when no
		// player is current.
		WriteLog( "Saving." );
		// perform last update if arcade mode
		if ( Admin.IsArcadeMode == true )
			Admin.FinishedArcadeScreen();
		//
		Config.Save();
		//
		if ( UserProfileManager.CurrentPlayer != null )
			UserProfileManager.CurrentPlayer.Save( isAutosave );
	}
	public static void Load()
	{
		WriteLog( "Loading." );
		// Config loads before the user profiles.
		Config.Load();
		UserProfileManager.Load();
	}

	/// <summary>
	/// Localization
	/// </summary>
	public static string GetLanguageFolder()
	{
		// Any language value not listed falls back to "english"; the result always ends with "/".
		string folder = "english";
		switch ( GAME_LANGUAGE )
		{
			case GAME_LANGUAGE_TYPE.LANGUAGE_ENGLISH: folder = "english"; break;
			case GAME_LANGUAGE_TYPE.LANGUAGE_FRENCH: folder = "french"; break;
			case GAME_LANGUAGE_TYPE.LANGUAGE_GERMAN: folder = "german"; break;
			case GAME_LANGUAGE_TYPE.LANGUAGE_JAPANESE: folder = "japanese"; break;
			case GAME_LANGUAGE_TYPE.LANGUAGE_SPANISH: folder = "spanish"; break;
			case GAME_LANGUAGE_TYPE.LANGUAGE_NORWEGIAN: folder = "norwegian"; break;
		}
		return folder + "/";
	}
	
	/// <summary>
	/// Checks the position for no alpha texture pixels.
	/// </summary>
	/// <returns>
	/// The position for texture pixel.
	/// </returns>
	/// <param name='checkPosition'>
	/// Check position.
	/// </param>
	/// <param name='sprite'>
	/// Sprite.
	/// </param>
	/// <param name='rect'>
	/// Rect.
	/// </param>
	/// <param name='texture'>
	/// Texture.
	/// </param>
	public static bool CheckPositionTexturePixel( Rect checkPosition, Sprite sprite, Rect rect, Texture2D texture )
	{
		// Maps the screen-space check point into texture pixels: offset from the rect origin,
		// scaled by SCALE_UP, added to the sprite's lower-left pixel, with y flipped. E.g.
		// SCALE_UP 0.5, checkPosition.x 101, rect.x 80, lowerLeftPixel.x 10 gives x = 10 + 20 *
		// 0.5 = 20. Width and height of checkPosition are used as pixel counts unscaled.
		Vector3 pos = new Vector3( sprite.lowerLeftPixel.x + ( checkPosition.x - 1 - rect.x ) * SCALE_UP,
			(float)texture.height - sprite.lowerLeftPixel.y - ( rect.y - checkPosition.y + 1 ) * SCALE_UP );
		Rect r = new Rect( pos.x, pos.y, checkPosition.width, checkPosition.height );
		
		// Clipped at the texture's right and top edges; a start at or past the edge leaves a size
		// of zero or less, which the next test rejects.
		if ( r.width + r.x >= texture.width ) r.width = texture.width - r.x;
		if ( r.height + r.y >= texture.height ) r.height = texture.height - r.y;
			
		// A negative origin or empty area returns false without reading pixels.
		if ( r.width > 0 && r.height > 0 && r.x >= 0 && r.y >= 0 )
		{
			// GetPixels throws, for example, on textures not marked readable; the error is logged
			// even outside debug builds and counts as no hit.
			try
			{
				// note, GetPixels is defined starting at the lower-left corner and working its way right then up
				Color[] values = texture.GetPixels( (int)r.x, (int)r.y, (int)r.width, (int)r.height );

				if ( values != null )
				{
					for ( int i = 0; i <= values.GetUpperBound( 0 ) ; ++i )
					{
						// A pixel with alpha of at least 0.1 counts as solid; the first one found
						// ends the scan.
						if ( values[ i ].a >= 0.1f )
						{
							return true;
						}
					}
				}
			}
			catch ( Exception ex )
			{
				Globals.WriteLogForce( "Globals.CheckPositionTexturePixel: " + ex.ToString() );
			}
		}
		return false;
	}
	
	/// <summary>
	/// Gets the sprite rect zoom camera.
	/// </summary>
	/// <returns>
	/// The sprite rect zoom camera.
	/// </returns>
	/// <param name='sprite'>
	/// Sprite.
	/// </param>
	/// <param name='currentPosition'>
	/// Current position.
	/// </param>
	/// <param name='addSize'>
	/// Add size.
	/// </param>
	public static Rect GetSpriteRectZoomCamera( Sprite sprite, Vector3 currentPosition, int addSize )
	{
		// currentPosition is taken as the sprite centre and addSize pads every side. E.g. position
		// (100, 200), sprite 40x20, addSize 5 gives (100, 180, 40, 20) and then (75, 185, 50, 30).
		Rect theRect = new Rect( currentPosition.x, currentPosition.y - sprite.height, sprite.width, sprite.height );
		theRect = new Rect( theRect.xMin - theRect.width / 2f - addSize, 
		                   theRect.yMin + theRect.height / 2f - addSize,
		                   theRect.width + ( addSize * 2 ), theRect.height + ( addSize * 2 ) );
		return theRect;
	}

	/// <summary>
	/// Gets the sprite rect.
	/// </summary>
	/// <returns>
	/// The sprite rect.
	/// </returns>
	/// <param name='sprite'>
	/// Sprite.
	/// </param>
	/// <param name='currentPosition'>
	/// Current position.
	/// </param>
	/// <param name='addSize'>
	/// Add size.
	/// </param>
	public static Rect GetSpriteRect( Sprite sprite, Vector3 currentPosition, int addSize )
	{
		Rect theRect;
		// The scene name picks the camera: the two game scenes use ZoomControl.theCamera, all
		// others Camera.main. Sprite sizes are scaled by SCALE_DOWN into screen pixels before
		// centring as in GetSpriteRectZoomCamera.
		switch ( Application.loadedLevelName )
		{
			case UNITY_SCREEN_SCREENGAME:
			case UNITY_SCREEN_SCREENGAMEARCADE:
				theRect = new Rect( ZoomControl.theCamera.WorldToScreenPoint( currentPosition ).x,
				ZoomControl.theCamera.WorldToScreenPoint( currentPosition ).y - sprite.height * SCALE_DOWN, 
				sprite.width * SCALE_DOWN, sprite.height * SCALE_DOWN );
				break;
			default:	// minigames, main screens:
				theRect = new Rect( Camera.main.WorldToScreenPoint( currentPosition ).x,
				Camera.main.WorldToScreenPoint( currentPosition ).y - sprite.height * SCALE_DOWN, 
				sprite.width * SCALE_DOWN, sprite.height * SCALE_DOWN );
				break;
		}
		theRect = new Rect( theRect.xMin - theRect.width / 2f - addSize, 
		                   theRect.yMin + theRect.height / 2f - addSize,
		                   theRect.width + ( addSize * 2 ), theRect.height + ( addSize * 2 ) );
		return theRect;
	}
	
	/// <summary>
	/// Resolution offset
	/// </summary>
	public static float GetResolutionOffset()
	{
		// How far the screen aspect exceeds 960/640 = 1.5, times 320. E.g. 1024x576: (1.7778 -
		// 1.5) * 320 = 88.9; 4:3 gives (1.3333 - 1.5) * 320 = -53.3. The sign flips when the
		// camera is rotated.
		float exc = ( float ) Screen.width / ( float ) Screen.height - GAMESCREEN_WIDTH / GAMESCREEN_HEIGHT;
		float excTo = exc * GAMESCREEN_HEIGHT2;
		bool rot = IsRotated();
		if ( rot == true )
			return -excTo;
		else
			return excTo;
	}

	/// <summary>
	/// Gets the world position of screen point position.
	/// </summary>
	/// <returns>
	/// The screen to world point.
	/// </returns>
	/// <param name='x'>
	/// x.
	/// </param>
	/// <param name='y'>
	/// y.
	/// </param>
	/// <param name='z'>
	/// The z coordinate.
	/// </param>
	/// <param name='offsetX'>
	/// Offset x.
	/// </param>
	/// <param name='offsetY'>
	/// Offset y.
	/// </param>
	/// <param name='fixScale'>
	/// Fix scale.
	/// </param>
	public static Vector3 GetScreenToWorldPoint( float x, float y, float z, float offsetX, float offsetY, bool fixScale, bool addResolutionOffset = true )
	{
		float scale = 1f;
		if ( fixScale == true )
			scale = SCALE_DOWN;
		float xExtra = 0 ;
		if ( addResolutionOffset == true )
			xExtra = ( int ) GetResolutionOffset();
		
		// The input z is 0; the result's z is replaced by the z argument.
		Vector3 pos = Camera.main.ScreenToWorldPoint( new Vector3( x * scale, y * scale ) );
		pos = new Vector3( xExtra + pos.x + offsetX, pos.y + offsetY, z );
		return pos;
	}
	
	/// <summary>
	/// Gets the screen to world point zoom camera.
	/// </summary>
	/// <returns>
	/// The screen to world point zoom camera.
	/// </returns>
	/// <param name='x'>
	/// x.
	/// </param>
	/// <param name='y'>
	/// y.
	/// </param>
	/// <param name='z'>
	/// The z coordinate.
	/// </param>
	/// <param name='offsetX'>
	/// Offset x.
	/// </param>
	/// <param name='offsetY'>
	/// Offset y.
	/// </param>
	/// <param name='fixScale'>
	/// If set to <c>true</c> fix scale.
	/// </param>
	public static Vector3 GetScreenToWorldPointZoomCamera( float x, float y, float z, float offsetX, float offsetY, bool fixScale )
	{
		float scale = 1f;
		if ( fixScale == true )
			scale = SCALE_DOWN;
		
		// Unlike GetScreenToWorldPoint, no resolution offset is added here.
		Vector3 pos = ZoomControl.theCamera.ScreenToWorldPoint( new Vector3( x * scale, y * scale ) );
		pos = new Vector3( pos.x + offsetX, pos.y + offsetY, z );
		return pos;
	}
	
	/// <summary>
	/// Gets the screen to world point zoom main camera.
	/// </summary>
	/// <returns>
	/// The screen to world point zoom main camera.
	/// </returns>
	/// <param name='x'>
	/// x.
	/// </param>
	/// <param name='y'>
	/// y.
	/// </param>
	/// <param name='z'>
	/// The z coordinate.
	/// </param>
	/// <param name='offsetX'>
	/// Offset x.
	/// </param>
	/// <param name='offsetY'>
	/// Offset y.
	/// </param>
	/// <param name='fixScale'>
	/// If set to <c>true</c> fix scale.
	/// </param>
	public static Vector3 GetScreenToWorldPointZoomMainCamera( float x, float y, float z, float offsetX, float offsetY, bool fixScale )
	{
		float scale = 1f;
		if ( fixScale == true )
			scale = SCALE_DOWN;
		
		Vector3 pos;
		// Without a zoom main camera the result is Vector3.zero, which callers cannot tell apart
		// from a real origin.
		if ( ZoomMainCamera.theCamera != null )
		{
			pos = ZoomMainCamera.theCamera.ScreenToWorldPoint( new Vector3( x * scale, y * scale ) );
			pos = new Vector3( ( int ) GetResolutionOffset() + pos.x + offsetX, pos.y + offsetY, z );
			return pos;
		}
		else
			return Vector3.zero;
	}

	/// <summary>
	/// Rect Operations
	/// </summary>
	public static Rect IntersectRects( Rect r1, Rect r2 )
	{
		// Rects that do not overlap give a negative width or height; callers must test for that.
		float xMin = Mathf.Max( r1.xMin, r2.xMin );
		float yMin = Mathf.Max( r1.yMin, r2.yMin );
		float xMax = Mathf.Min( r1.xMax, r2.xMax );
		float yMax = Mathf.Min( r1.yMax, r2.yMax );
		return new Rect( xMin, yMin, xMax - xMin, yMax - yMin ); 
	}
	
	/// <summary>
	/// Gameobject layer operations
	/// </summary>
	public static void SetGameObjectAndChildrenLayer( Transform rootObject, int theValue )
	{
		rootObject.gameObject.layer = theValue;		// set parent layer
		// Recurses through every descendant, so depth follows the hierarchy depth.
		if ( rootObject.childCount != 0 )
		{
			foreach ( Transform child in rootObject )
			{
				SetGameObjectAndChildrenLayer( child, theValue );
			}
		}
	}
	
	/// <summary>
	/// Load sound file
	/// </summary>
	public static AudioClip LoadSound( string theFile )
	{
		WWW soundLoader = new WWW( theFile );
		return soundLoader.audioClip;
	}
	
	/// <summary>
	/// Log writing
	/// </summary>
	public static void WriteLog( string text )
	{
		// Only in debug builds. Time shows at most two decimals, e.g. 12.3456 prints as "12.35".
		if ( Globals.DEBUG_BUILD == true )
			Debug.Log( Time.time.ToString( "0.##" ) + " - " + text );
	}
	
	/// <summary>
	/// Log writing force if debug is not true
	/// </summary>
	public static void WriteLogForce( string text )
	{
		Debug.Log( Time.time.ToString( "0.##" ) + " - " + text );
	}
	
	/// <summary>
	/// Start putting in a black fade in a current part of the scene.
	/// </summary>
	public static void StartBlackBehindFade( string fadeObjectName, bool fadeIn, bool checkAlreadyFaded, float zValue, float fromAlphaValue, float toAlphaValue, int theLayer, float theTime, float theDelay )
	{
		// An object already carrying this name is reused, so repeated calls drive one fade object
		// instead of stacking copies.
		GameObject fadeObject = null;
		fadeObject = GameObject.Find( fadeObjectName );
		
		if ( fadeObject == null )
			fadeObject = ( GameObject ) UnityEngine.Object.Instantiate( Admin.BlackFadeObject );
		
		fadeObject.transform.position = new Vector3( 0, 0, zValue );
		fadeObject.layer = theLayer;
		// The clone is renamed so the next Find by this name matches it.
		fadeObject.name = fadeObjectName;
		Sprite mySprite = ( Sprite ) fadeObject.GetComponent( "Sprite" ); 
		
		if ( fadeIn )
		{
			// Durations are divided by Time.timeScale to keep them in real seconds: timeScale 0.5
			// and theTime 1 give 2 game seconds.
			if ( checkAlreadyFaded == false )
				FadeSprite.Do( mySprite, EZAnimation.ANIM_MODE.To, 
				              new Color( 1, 1, 1, fromAlphaValue ),
				              new Color( 1, 1, 1, toAlphaValue ),
				              new EZAnimation.Interpolator( EZAnimation.linear ), 
				              theTime / Time.timeScale, theDelay / Time.timeScale );
			else
			{
				// Skipped when the sprite is already white at the target alpha.
				if ( checkAlreadyFaded == true && mySprite.color != new Color( 1, 1, 1, toAlphaValue ) )
					FadeSprite.Do( mySprite, EZAnimation.ANIM_MODE.To, 
				              new Color( 1, 1, 1, fromAlphaValue ),
				              new Color( 1, 1, 1, toAlphaValue ),
				              new EZAnimation.Interpolator( EZAnimation.linear ), 
				              theTime / Time.timeScale, theDelay / Time.timeScale );
			}
		}
		else
		{
			// Fading out runs from toAlphaValue back to fromAlphaValue.
			if ( checkAlreadyFaded == false )
				FadeSprite.Do( mySprite, EZAnimation.ANIM_MODE.To, 
				              new Color( 1, 1, 1, toAlphaValue ),
				              new Color( 1, 1, 1, fromAlphaValue ),
				              new EZAnimation.Interpolator( EZAnimation.linear ), 
				              theTime / Time.timeScale, theDelay / Time.timeScale );
			else
			{
				// Skipped only when the sprite is already white with alpha 0.
				if ( checkAlreadyFaded == true && mySprite.color != new Color( 1, 1, 1, 0 ) )
					FadeSprite.Do( mySprite, EZAnimation.ANIM_MODE.To, 
				              new Color( 1, 1, 1, toAlphaValue ),
				              new Color( 1, 1, 1, fromAlphaValue ),
				              new EZAnimation.Interpolator( EZAnimation.linear ), 
				              theTime / Time.timeScale, theDelay / Time.timeScale );
			}
		}
	}
	
	/// <summary>
	/// Initialize option panel settings to pre loaded settings
	/// </summary>
	public static void SetupOptionsPanel()
	{
		UIStateToggleBtn checkBox;
		UISlider sliderBar;

		// GameObject.Find does not return inactive objects, so these four option controls must
		// exist and be active.
		sliderBar = ( UISlider ) GameObject.Find( "SliderMusic" ).GetComponent( "UISlider" );
		checkBox = ( UIStateToggleBtn ) GameObject.Find( "CheckBoxMusic" ).GetComponent( "UIStateToggleBtn" );
		if ( Config.MusicOn == true )
			checkBox.SetToggleState( "Checked" );
		else
			checkBox.SetToggleState( "Unchecked" );
		sliderBar.Value = Config.MusicVolume;

		sliderBar = ( UISlider ) GameObject.Find( "SliderSound" ).GetComponent( "UISlider" );
		checkBox = ( UIStateToggleBtn ) GameObject.Find( "CheckBoxSound" ).GetComponent( "UIStateToggleBtn" );
		if ( Config.SoundOn == true )
			checkBox.SetToggleState( "Checked" );
		else
			checkBox.SetToggleState( "Unchecked" );
		sliderBar.Value = Config.SoundVolume;
	}
	
	/// <summary>
	/// Assigns the text value of a component.
	/// </summary>
	/// <returns>
	/// The game object text.
	/// </returns>
	/// <param name='text'>
	/// The game text.
	/// </param>
	/// <param name='goParent'>
	/// Go parent.
	/// </param>
	/// <param name='goChild'>
	/// Go child.
	/// </param>
	/// <param name='theType'>
	/// Sprite, UIButton types (don't do for any other types).
	/// </param>
	public static void SetGameObjectText( string text, string goParent, string goChild, string theType )
	{
		GameObject theObject = null;
		
		// An empty goParent searches goChild by name scene-wide; otherwise goParent must be found
		// and goChild looked up beneath it.
		if ( goParent != string.Empty )
			theObject = GameObject.Find( goParent ).transform.FindChild( goChild ).gameObject;
		else
			theObject = GameObject.Find( goChild );

		if ( theObject != null )
		{
			// Type matching ignores case; the handled values are "spritetext" and "uibutton",
			// others are silently ignored.
			switch ( theType.ToLower() )
			{
				case "spritetext":
					SpriteText textObject = ( SpriteText ) theObject.GetComponent( "SpriteText" );
					textObject.Text = text;
					break;
				case "uibutton":
					UIButton buttonObject = ( UIButton ) theObject.GetComponent( "UIButton" );
					buttonObject.Text = text;
					break;
			}
		}
	}
	
	/// <summary>
	/// Setups the custom cursor.
	/// </summary>
	public static void SetupCustomCursor()
	{
		// Shows the system cursor and deactivates the custom cursor object.
		Screen.showCursor = true;
		if ( Admin.TheMouseCursor != null )
			Admin.TheMouseCursor.active = false;
	}
	
	/// <summary>
	/// Setups the fullscreen with black bars
	/// </summary>
	public static void SetupFullscreen()
	{
		Screen.fullScreen = true;
	}
	
	/// <summary>
	/// Cut down on the position decimal precision
	/// </summary>
	/// <param name='theObject'>
	/// The object.
	/// </param>
	/// <param name='addExtra'>
	/// Add extra.
	/// </param>
	public static void CutFloatDecimals( GameObject theObject, float addExtra )
	{
		// Truncates x and y toward zero, then adds addExtra to both; (12.7, -3.4) with 0.5 becomes
		// (12.5, -2.5). z is untouched.
		theObject.transform.position = new Vector3( ( int ) theObject.transform.position.x, 
		                                           ( int ) theObject.transform.position.y, 
		                                           theObject.transform.position.z );
		theObject.transform.position = new Vector3( theObject.transform.position.x + addExtra, 
		                                           theObject.transform.position.y + addExtra, 
		                                           theObject.transform.position.z );
	}
	
	/// <summary>
	/// Create the mouse cursor object.
	/// </summary>
	/// <param name='theLayer'>
	/// Gui type from Globals.FADE_TYPE in the case of screen needing different gui layer
	/// </param>
	public static void CreateMouseCursor( int theLayer )
	{
		// "(Clone)" is stripped so lookups by the prefab name find the instance. theLayer is
		// assigned directly as a Unity layer index. SetupCustomCursor at the end deactivates this
		// new object and shows the system cursor.
		Admin.TheMouseCursor = ( GameObject ) UnityEngine.Object.Instantiate( Admin.PrefabMouseCursor );
		Admin.TheMouseCursor.name = Admin.TheMouseCursor.name.Replace( "(Clone)", string.Empty );
		Admin.TheMouseCursor.layer = theLayer;
		SetupCustomCursor();
	}
	
	/// <summary>
	/// Fading other stuff
	/// </summary>
	public static void FadeTextAlphaOnAll( GameObject ParentObject, float fromValue, float toValue, float duration, float delay, EZAnimation.Interpolator interp )
	{
		// GetComponentsInChildren includes the parent itself and skips inactive children. Only
		// alpha changes; each text keeps its RGB.
		Component[] texts = ParentObject.transform.GetComponentsInChildren( typeof( SpriteText ) );
		foreach ( SpriteText text in texts )
		{
			Color fromTextColor = new Color( text.color.r, text.color.g, text.color.b, fromValue );
			Color toTextColor = new Color( text.color.r, text.color.g, text.color.b, toValue );
			FadeText.Do( text, EZAnimation.ANIM_MODE.To, fromTextColor, toTextColor, interp, duration, delay );
		}
	}

	/// <summary>
	/// Fades the sprite alpha on all.
	/// </summary>
	/// <param name='ParentObject'>
	/// Parent object.
	/// </param>
	/// <param name='fromValue'>
	/// From value.
	/// </param>
	/// <param name='toValue'>
	/// To value.
	/// </param>
	/// <param name='duration'>
	/// Duration.
	/// </param>
	/// <param name='delay'>
	/// Delay.
	/// </param>
	/// <param name='interp'>
	/// Interp.
	/// </param>
	public static void FadeSpriteAlphaOnAll( GameObject ParentObject, float fromValue, float toValue, float duration, float delay, EZAnimation.Interpolator interp )
	{
		// Same rule as FadeTextAlphaOnAll, for PackedSprite components.
		Component[] sprites = ParentObject.transform.GetComponentsInChildren( typeof( PackedSprite ) );
		foreach ( PackedSprite sprite in sprites )
		{
			Color fromSpriteColor = new Color( sprite.color.r, sprite.color.g, sprite.color.b, fromValue );
			Color toSpriteColor = new Color( sprite.color.r, sprite.color.g, sprite.color.b, toValue );
			FadeSprite.Do( sprite, EZAnimation.ANIM_MODE.To, fromSpriteColor, toSpriteColor, interp, duration, delay );
		}
	}

	/// <summary>
	/// Fades the button alpha on all.
	/// </summary>
	/// <param name='ParentObject'>
	/// Parent object.
	/// </param>
	/// <param name='fromValue'>
	/// From value.
	/// </param>
	/// <param name='toValue'>
	/// To value.
	/// </param>
	/// <param name='duration'>
	/// Duration.
	/// </param>
	/// <param name='delay'>
	/// Delay.
	/// </param>
	/// <param name='interp'>
	/// Interp.
	/// </param>
	public static void FadeButtonAlphaOnAll( GameObject ParentObject, float fromValue, float toValue, float duration, float delay, EZAnimation.Interpolator interp )
	{
		// Buttons keep their RGB and are faded through FadeSprite.
		Component[] buttons = ParentObject.transform.GetComponentsInChildren( typeof( UIButton ) );
		foreach ( UIButton button in buttons )
		{
			Color fromButtonColor = new Color( button.color.r, button.color.g, button.color.b, fromValue );
			Color toButtonColor = new Color( button.color.r, button.color.g, button.color.b, toValue );
			FadeSprite.Do( button, EZAnimation.ANIM_MODE.To, fromButtonColor, toButtonColor, interp, duration, delay );
		}
	}
	
	/// <summary>
	/// Start the cursor locking animation for entering a screen
	/// </summary>
	public static void MouseCursorLockAnimation()
	{
		// 1440 degrees is four full turns, eased over 3 seconds.
		iTween.RotateTo( Admin.TheMouseCursor, iTween.Hash( 	"rotation", new Vector3( 0, 0, 1440 ),
		        																					"time", 3.0f,
																	    "easetype", "easeOutCirc" ) );
	}
	
	/// <summary>
	/// Localization text setting for general screens
	/// </summary>
	public static void SetLocalizationTextHelpPanel()
	{ 
		// Text keys go to GameTextCore; the named panel objects must be present in the scene.
		Globals.SetGameObjectText( Admin.GameTextCore.GetText( "HELP" ), "PanelHelp", "Caption", "spritetext" );
		Globals.SetGameObjectText( Admin.GameTextCore.GetText( "HELP TEXT" ), "PanelHelp", "HelpText", "spritetext" );
		Globals.SetGameObjectText( Admin.GameTextCore.GetText( "OK" ), "PanelHelp", "ButtonOK", "uibutton" );
	}
	public static void SetLocalizationTextGameMenuPanel()
	{
		Globals.SetGameObjectText( Admin.GameTextCore.GetText( "RESUME" ), "PanelGameMenu", "ButtonResume", "uibutton" );
		Globals.SetGameObjectText( Admin.GameTextCore.GetText( "OPTIONS" ), "PanelGameMenu", "ButtonOptions", "uibutton" );
		Globals.SetGameObjectText( Admin.GameTextCore.GetText( "HELP" ), "PanelGameMenu", "ButtonHelp", "uibutton" );
		Globals.SetGameObjectText( Admin.GameTextCore.GetText( "EXIT" ), "PanelGameMenu", "ButtonExit", "uibutton" );
	}
	public static void SetLocalizationTextOptionsPanel()
	{
		Globals.SetGameObjectText( Admin.GameTextCore.GetText( "OK" ), "PanelOptions", "ButtonOK", "uibutton" );
		Globals.SetGameObjectText( Admin.GameTextCore.GetText( "OPTIONS CREDITS" ), "PanelOptions", "ButtonCredits", "uibutton" );
		Globals.SetGameObjectText( Admin.GameTextCore.GetText( "OPTIONS HEADER" ), "PanelOptions", "Caption", "spritetext" );
		Globals.SetGameObjectText( Admin.GameTextCore.GetText( "OPTIONS MUSIC FIELD" ), string.Empty, "CaptionMusic", "spritetext" );
		Globals.SetGameObjectText( Admin.GameTextCore.GetText( "OPTIONS SOUND FIELD" ), string.Empty, "CaptionSound", "spritetext" );
		//
		Globals.SetGameObjectText( Admin.GameTextCore.GetText( "OK" ), "PanelCredits", "ButtonOK", "uibutton" );
		Globals.SetGameObjectText( Admin.GameTextCore.GetText( "CREDITS HEADER" ), "PanelCredits", "Caption", "spritetext" );
		Globals.SetGameObjectText( "Pirate Mysteries v" + Globals.VERSION, "Titles", "TextTitle", "spritetext" );
		Globals.SetGameObjectText( Admin.GameTextCore.GetText( "CREDITS SUBTITLE" ), "Titles", "TextSubtitle", "spritetext" );
		Globals.SetGameObjectText( Admin.GameTextCore.GetText( "CREDITS CREATED BY" ), "CreatedBy", "TextCreatedBy", "spritetext" );
		Globals.SetGameObjectText( Admin.GameTextCore.GetText( "CREDITS ART BY" ), "Others", "TextArtBy", "spritetext" );
		Globals.SetGameObjectText( Admin.GameTextCore.GetText( "CREDITS SOUND BY" ), "Others", "TextSoundBy", "spritetext" );
		Globals.SetGameObjectText( Admin.GameTextCore.GetText( "CREDITS SPECIAL THANKS" ), "Others", "TextSpecialBy", "spritetext" );
	}
	public static void SetLocalizationTextGame()
	{
		Globals.SetGameObjectText( Admin.GameTextCore.GetText( "HINT" ), "ButtonHint", "Text", "spritetext" );
		Globals.SetGameObjectText( Admin.GameTextCore.GetText( "MENU" ), "ButtonMenu", "Text", "spritetext" );
		// Options, help and game-menu panels share the same text setup as minigames, only in a
		// different order.
		SetLocalizationTextOptionsPanel();
		SetLocalizationTextHelpPanel();
		SetLocalizationTextGameMenuPanel();
		Globals.SetGameObjectText( Admin.GameTextCore.GetText( "FINISHED SCENE" ), "PanelVictory", "Text", "spritetext" );
	}
	public static void SetLocalizationTextMinigame()
	{
		SetLocalizationTextGameMenuPanel();
		SetLocalizationTextOptionsPanel();
		SetLocalizationTextHelpPanel();
		Globals.SetGameObjectText( Admin.GameTextCore.GetText( "MENU" ), "PanelMain", "ButtonMenu", "uibutton" );
		Globals.SetGameObjectText( Admin.GameTextCore.GetText( "SKIP" ), "PanelMain", "ButtonSkip", "uibutton" );
		// Optional buttons are looked up first because a missing child under a found parent would
		// fail inside SetGameObjectText.
		if ( GameObject.Find( "ButtonReset" ) != null )
			Globals.SetGameObjectText( Admin.GameTextCore.GetText( "RESET" ), "PanelMain", "ButtonReset", "uibutton" );
		if ( GameObject.Find( "ButtonInstructions" ) != null )
			Globals.SetGameObjectText( Admin.GameTextCore.GetText( "HINT" ), "PanelMain", "ButtonInstructions", "uibutton" );
		Globals.SetGameObjectText( Admin.GameTextCore.GetText( "FINISHED MINIGAME" ), "PanelVictory", "Text", "spritetext" );
	}
	
	/// <summary>
	/// Loads the goto screen.
	/// </summary>
	/// <returns>
	/// The goto screen.
	/// </returns>
	/// <param name='theScreen'>
	/// The screen to goto to, i.e. ScreenTitle, etc.
	/// </param>
	public static void LoadGotoScreen( string theScreen )
	{
		// All EZ animations are ended before leaving. The target is stored in Admin.LoadGotoScreen
		// and only the load screen is loaded here.
		EZAnimator.instance.EndAll();
		Globals.WriteLog( "Loading Screen: " + theScreen );
		Admin.LoadGotoScreen = theScreen;
		Application.LoadLevelAsync( UNITY_SCREEN_SCREENLOAD );
	}

	/// <summary>
	/// Determines whether this instance is registered.
	/// </summary>
	/// <returns>
	/// <c>true</c> if this instance is registered; otherwise, <c>false</c>.
	/// </returns>
	public static bool IsRegistered()
	{
		// Re-checks Config.RegistrationKey on every call.
		return Globals.CheckRegistrationKey( Config.RegistrationKey );
	}
	
	/// <summary>
	/// Checks the registration key.
	/// </summary>
	/// <returns>
	/// <c>true</c>, if registration key was checked, <c>false</c> otherwise.
	/// </returns>
	/// <param name='regkey'>
	/// Regkey.
	/// </param>
	public static bool CheckRegistrationKey( string regkey )
	{
		// Listed keys are rejected after normalization, before any format check.
		string[] invalidKeys = new string[] 
		{ 
			"REVOKED_KEY_PLACEHOLDER"
		};
		
		string baseid = string.Empty;
		string tmpstr = string.Empty;
		// Uppercased, dashes removed and trimmed, so case and dashes in user input do not matter.
		string theKey = regkey.ToUpper().Replace( "-", string.Empty ).Trim();
		string plcode = string.Empty;
		int tmpint = 1;
		int randa = 0;
		int randb = 0;
		int randc = 0;
		int randd = 0;
		CRC32 crc32Class = new CRC32();
		
		// Check invalid keys!
		foreach ( string inv in invalidKeys )
		{
			if ( theKey == inv )
			{
				return false;
			}
		}
		
		// start checking the keys
		baseid += "K";
		baseid += "X";
		//
		if ( theKey.Length != 16 )
		{
			return false;
		}
		//
		theKey = theKey.Insert( 12, "-" );
		theKey = theKey.Insert( 8, "-" );
		theKey = theKey.Insert( 4, "-" );
		baseid += "54-";
		//
		if ( !theKey.StartsWith( baseid ) )
		{
			return false;
		}
		//
		randa = int.Parse( theKey[ 2 ].ToString() );
		randb = int.Parse( theKey[ 3 ].ToString() );
		//
		tmpstr = string.Empty;
		tmpstr += theKey[ 12 ];
		tmpstr += theKey[ 13 ];
		// Indexes 12 and 13 are the last two characters of the third group; non-digits throw
		// FormatException, which is not caught here.
		randc = int.Parse( tmpstr );
		// Integer division, e.g. 27 / 9 = 3.
		randc /= ( randa + randb );
		
		//
		tmpstr = string.Empty;
		tmpstr += theKey[ 17 ];
		tmpstr += theKey[ 18 ];
		// The check pair is compared with the first two decimal digits of the CRC-32 of the first
		// 17 characters, dashes included.
		plcode = theKey.Substring( 0, 17 );
		plcode = crc32Class.GetCrc32( plcode ).ToString();
		plcode = plcode.Substring( 0, 2 );
		if ( tmpstr == plcode )
		{
			if ( randc >= tmpint )
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		return false;
	}	
	
	/// <summary>
	/// Called when the application quits
	/// </summary>
	public static void OnApplicationQuitCheck()
	{
		// Only build value 0 without registration cancels the quit, stops music and shows the nag
		// screen with Exit as the return screen; every other case exits at once.
		switch ( GAME_BUILD )
		{
			case GAME_BUILD_TYPE.BUILD_NORVITIA:
				if ( IsRegistered() == false )
				{
					Application.CancelQuit();
					Admin.SoundCore.StopMusic( false, 0 );
					Admin.DemoReturnScreen = UNITY_SCREEN_EXIT;
					Admin.LoadAssets = null;
					LoadGotoScreen( UNITY_SCREEN_SCREENNAG );
				}
				else
					ExitGame();
				break;
			default:
				ExitGame();
				break;
		}
	}
	
	/// <summary>
	/// Exits the game.
	/// </summary>
	public static void ExitGame()
	{
		// Sound stops and the "OCOrient" preference is removed before the quit request.
		Admin.SoundCore.StopEverything();
		PlayerPrefs.DeleteKey( "OCOrient" );
		Application.Quit();
	}
	
	/// <summary>
	/// Continues the play.
	/// </summary>
	public static void ContinuePlay()
	{
		// really old remnant for hoscene minigame
		if ( Admin.CurrentHosceneMinigame != string.Empty )
		{
			// A pending HO scene minigame takes priority over the story flow.
			Globals.WriteLog( "Loading HO scene minigame." );
			Admin.LoadAssets = null;
			Globals.LoadGotoScreen( Admin.CurrentHosceneMinigame );
		}
		else
		{
			// jump to first screen if we are done with the scenes
			if ( Admin.CurrentStoryIndex >= Admin.StoryList.Count )
			{
				// Past the last story entry, -1 makes the next lookup restart the story from the
				// start.
				Admin.CurrentStoryIndex = -1;
			}
			
			// check story screen, if no story screen, load it
			if ( Admin.CurrentStoryIndex == -1 )
				Admin.NextStoryScreen( true );
			
			//
			if ( Admin.CurrentStoryScreen.ScreenType == "hiddenobjectscene" )
			{
				// Hidden object scenes go through the load screen; other screen types are set up
				// in place by SetStoryScreen(false).
				Admin.LoadAssets = null;
				Globals.LoadGotoScreen( Globals.UNITY_SCREEN_SCREENGAME );
			}
			else
				Admin.SetStoryScreen( false );
		}
	}
	
	/// <summary>
	/// Buies the now.
	/// </summary>
	public static void BuyNow()
	{
		if ( Screen.fullScreen == true )
			Screen.fullScreen = false;
		Globals.OpenURL( Globals.WEBSITE );
		Globals.ExitGame();
	}
	
	/// <summary>
	/// Opens the install URL.
	/// </summary>
	public static void OpenInstallURL()
	{
		Globals.OpenURL( Globals.INSTALLURL );
	}
	
	/// <summary>
	/// Opening URLs is disabled in this build.
	/// </summary>
	public static void OpenURL( string url )
	{
	}
	
	/// <summary>
	/// Setups a buttons on click sound
	/// </summary>
	public static void SetAllButtonsClickSound()
	{
		// Every button receives the same clip source, so its volume and loop flag are set once for
		// all. FindObjectsOfType returns only active buttons; buttons created later are not
		// covered.
		Admin.SoundCore.SoundButtonClick.volume = Config.SoundVolume;
		UnityEngine.Object[] theButtons = UnityEngine.Object.FindObjectsOfType( typeof( UIButton ) );
		foreach ( UIButton button in theButtons )
		{
			if ( Config.SoundOn == true )
			{
				button.soundOnClick = Admin.SoundCore.SoundButtonClick;
				button.soundOnClick.loop = false;
			}
			else
				button.soundOnClick = null;
		}
	}
	
	/// <summary>
	/// Unloads any assets that are not being used in the scenes.
	/// </summary>
	public static void UnloadUnusedAssets()
	{
		WriteLog( "Unloading Unused Assets." );
		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// Turns off touch keyboard autorotation
	/// </summary>
	public static void SetUiManagerToTouchpad()
	{
		TouchScreenKeyboard.autorotateToPortrait = false;
		TouchScreenKeyboard.autorotateToPortraitUpsideDown = false;				
		TouchScreenKeyboard.autorotateToLandscapeLeft = false;
		TouchScreenKeyboard.autorotateToLandscapeRight = false;
	}

	/// <summary>
	/// Orientation Fixer for XYZs
	/// </summary>
	/// <returns>
	/// The orientation x.
	/// </returns>
	/// <param name='old'>
	/// Old.
	/// </param>
	public static float GetOrientationX( float old )
	{
		bool isRot = Globals.IsRotated();		
		float newPos = old;		
		if ( isRot == true )
		{
			// Mirrors across the 960-wide design area: 100 becomes 860.
			newPos = GAMESCREEN_WIDTH - old;
		}
		return newPos;
	}
 
	/// <summary>
	/// Gets the orientation y.
	/// </summary>
	/// <returns>
	/// The orientation y.
	/// </returns>
	/// <param name='old'>
	/// Old.
	/// </param>
	public static float GetOrientationY( float old )
	{
		bool isRot = Globals.IsRotated();		
		float newPos = old;		
		if ( isRot == true )
		{
			// Mirrors across the 640-high design area: 100 becomes 540.
			newPos = GAMESCREEN_HEIGHT - old;
		}
		return newPos;
	}
	
	/// <summary>
	/// Gets the orientation of Vector3.
	/// </summary>
	/// <returns>
	/// The orientation vector3.
	/// </returns>
	/// <param name='old'>
	/// Old.
	/// </param>
	public static Vector3 GetOrientationVector3( Vector3 old )
	{
		Globals.IsRotated();		
		Vector3 newPos = new Vector3( old.x, old.y, old.z );		
		return newPos;
	}
	
	/// <summary>
	/// Gets the orientation rect.
	/// </summary>
	/// <returns>
	/// The orientation rect.
	/// </returns>
	/// <param name='old'>
	/// Old.
	/// </param>
	public static Rect GetOrientationRect( Rect old )
	{
		bool isRot = Globals.IsRotated();		
		Rect newRect = new Rect( old.xMin, old.yMin, old.width, old.height );		
		if ( isRot == true )
		{
			// Mirrors in screen pixels rather than design units: on 1280x720, (100, 50, 200, 100)
			// becomes (980, 570, 200, 100).
			newRect = new Rect( Screen.width - old.xMin - old.width, Screen.height - old.yMin - old.height, old.width, old.height );
		}
		return newRect;
	}
	
	/// <summary>
	/// Determines whether the game is rotated.
	/// </summary>
	/// <returns>
	/// <c>true</c> if this instance is rotated; otherwise, <c>false</c>.
	/// </returns>
	public static bool IsRotated()
	{
		// Exact test of the quaternion's z; it is 1 only for a 180-degree turn about z.
		return Camera.main.transform.rotation.z == 1f;
	}
	
	/// <summary>
	/// Wraps the value around to stay within min and max.
	/// </summary>
	public static int KeepWithin( int value, int min, int max )
	{
		// Wraps inclusively into [min, max]; the second modulo handles negatives because C# %
		// keeps the dividend's sign. KeepWithin(12, 0, 9) = 2 and KeepWithin(-1, 0, 9) = 9.
		int range = max - min + 1;
		return ( ( value - min ) % range + range ) % range + min;
	}
	
	/// <summary>
	/// Puzzle parsing code
	/// </summary>
	/// <returns>
	/// The string near that contains.
	/// </returns>
	/// <param name='lines'>
	/// Lines.
	/// </param>
	/// <param name='checkString'>
	/// Check string.
	/// </param>
	/// <param name='nearId'>
	/// Near identifier.
	/// </param>
	public static string GetStringNearThatContains( string[] lines, string checkString, int nearId )
	{
		// Returns the trimmed line nearId entries after the first line containing checkString;
		// null lines or no match give an empty string. A negative nearId looks backward, and the
		// resulting index must lie inside lines.
		int j = 0;
		if ( lines == null )
		{
			return string.Empty;
		}
		foreach ( string line in lines )
		{
			if ( line.Contains( checkString ) )
				return lines[ j + nearId ].Trim();
			j++;
		}
		return string.Empty;
	}
	
	/// <summary>
	/// All quckly to get a World space position to a 3D object in that world space.
	/// </summary>
	/// <returns>
	/// The world position.
	/// </returns>
	/// <param name='screenPos'>
	/// Screen position.
	/// </param>
	public static Vector3 GetWorldPos( Vector2 screenPos )
	{
		Ray ray = Camera.main.ScreenPointToRay( screenPos );
		// Intersects the ray with the z = 0 plane: origin z -10 and direction z 1 give t = 10. A
		// direction z of 0 divides by zero.
		float hitT = -ray.origin.z / ray.direction.z;
		return ray.GetPoint( hitT );
	}
}
