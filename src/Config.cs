/*
 * Static store of the game's settings and trial state, kept in config.xml in a per-user folder.
 * OpenXml builds the XmlCore preset that names all eight fields, and both Load and Save start from
 * it. Load reads each field, handing its current value to GetXmlValue as the default. Save first
 * refreshes the last profile id and remaining trial time from the running game, then writes all
 * eight. ZipConfigFolder saves and then packs the whole folder into a timestamped zip on the
 * desktop.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

public class Config
{
	/// <summary>
	/// Settings
	/// </summary>
	public static bool MusicOn = true;
	public static float MusicVolume = 1f;
	public static bool SoundOn = true;
	public static float SoundVolume = 1f;
	public static string RegistrationKey = string.Empty;
	public static int LastUsedProfileID = 0;
	public static bool HasExpired = false;
	/// <summary>
	/// Trial seconds remaining: 3600 is one hour.
	/// </summary>
	public static float DemoTimeLeft = 3600f;
	
	/// <summary>
	/// The folder of the config file (env var PIRATE_CONFIG_DIR moves it)
	/// </summary>
	public static string GetConfigFolder()
	{
		string folder = Environment.GetEnvironmentVariable( "PIRATE_CONFIG_DIR" );
		// When the variable is unset or empty the folder falls back to the user's application data
		// folder plus the company and game name; CreateDirectory leaves an existing folder as it
		// is, so every caller gets a folder that exists.
		if ( string.IsNullOrEmpty( folder ) )
			folder = Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.ApplicationData ), Globals.COMPANY, Globals.GAME_NAME );
		Directory.CreateDirectory( folder );
		return folder;
	}
	
	/// <summary>
	/// Xml preset of the config file
	/// </summary>
	private static XmlCore OpenXml()
	{
		XmlCore xmlCore = new XmlCore( Path.Combine( GetConfigFolder(), "config.xml" ) );
		// The preset must open with XmlPresetStart, list each field, and close with XmlPresetEnd.
		xmlCore.XmlPresetStart( "config" );
		foreach ( string field in new string[] { "musicon", "musicvolume", "soundon", "soundvolume", "registrationkey", "lastusedprofileid", "hasexpired", "demotimeleft" } )
			xmlCore.XmlPresetInsert( field );
		xmlCore.XmlPresetEnd( "config" );
		return xmlCore;
	}
	
	public static void Load()
	{
		XmlCore xmlCore = OpenXml();
		xmlCore.Open();
		// GetXmlValue returns object, so each cast must match the type of the default passed in.
		MusicOn = ( bool ) xmlCore.GetXmlValue( "musicon", MusicOn );
		MusicVolume = ( float ) xmlCore.GetXmlValue( "musicvolume", MusicVolume );
		SoundOn = ( bool ) xmlCore.GetXmlValue( "soundon", SoundOn );
		SoundVolume = ( float ) xmlCore.GetXmlValue( "soundvolume", SoundVolume );
		RegistrationKey = ( string ) xmlCore.GetXmlValue( "registrationkey", RegistrationKey );
		LastUsedProfileID = ( int ) xmlCore.GetXmlValue( "lastusedprofileid", LastUsedProfileID );
		HasExpired = ( bool ) xmlCore.GetXmlValue( "hasexpired", HasExpired );
		DemoTimeLeft = ( float ) xmlCore.GetXmlValue( "demotimeleft", DemoTimeLeft );
	}
	
	public static void Save()
	{
		if ( UserProfileManager.CurrentPlayer != null )
			LastUsedProfileID = UserProfileManager.CurrentPlayer.PlayerID;
		// keep the trial time that is left
		if ( Admin.DemoTimer != null )
			DemoTimeLeft = Admin.DemoTimer.GetCurrentPhaseLength() - Admin.DemoTimer.ElapsedTime;
		
		XmlCore xmlCore = OpenXml();
		xmlCore.LoadXmlPreset();
		xmlCore.SetXmlValue( "musicon", MusicOn, string.Empty );
		xmlCore.SetXmlValue( "musicvolume", MusicVolume.ToString(), string.Empty );
		xmlCore.SetXmlValue( "soundon", SoundOn, string.Empty );
		xmlCore.SetXmlValue( "soundvolume", SoundVolume.ToString(), string.Empty );
		xmlCore.SetXmlValue( "registrationkey", RegistrationKey, string.Empty );
		xmlCore.SetXmlValue( "lastusedprofileid", LastUsedProfileID, string.Empty );
		xmlCore.SetXmlValue( "hasexpired", HasExpired, string.Empty );
		xmlCore.SetXmlValue( "demotimeleft", DemoTimeLeft.ToString(), string.Empty );
		xmlCore.Save();
	}
	
	/// <summary>
	/// Zips the config folder to the Desktop; returns the zip's name or string.Empty
	/// </summary>
	public static string ZipConfigFolder()
	{
		try
		{
			Save();
			// SpecialFolderOption.Create makes the desktop folder if it is missing; the stamp down
			// to the second keeps zips from separate calls apart unless two land in the same
			// second.
			string zipName = Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.DesktopDirectory, Environment.SpecialFolderOption.Create ), "PirateMysteries-config-" + DateTime.Now.ToString( "yyyyMMdd-HHmmss" ) + ".zip" );
			// Recursing with a null filter packs every file in the config folder and its
			// subfolders.
			new FastZip().CreateZip( zipName, GetConfigFolder(), true, null );
			return zipName;
		}
		catch ( Exception ex )
		{
			// Any failure, Save included, is logged and reported as an empty string, which callers
			// test for.
			Globals.WriteLogForce( "Config.ZipConfigFolder Exception: " + ex.ToString() );
			return string.Empty;
		}
	}
}
