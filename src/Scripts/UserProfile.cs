/*
 * Stores up to six player profiles as strings in PlayerPrefs under keys 'player1.dat' to
 * 'player6.dat'. Each holds the name, an arcade-unlock flag and whatever Admin.Save writes.
 * UserProfileManager.Load reads every stored profile and fully loads the last-used one as the
 * current player. It falls back to numbered backups when a profile fails to parse and creates a
 * default profile if none load. Autosaves rotate the previous data through the '-2.bak' to
 * '-5.bak' keys before writing, which gives Load its backups.
 */
using System;
using System.Text;
using System.Collections;
using System.IO;

using UnityEngine;

public class UserProfileManager
{
    public static ArrayList Players = new ArrayList();
    public static UserProfile CurrentPlayer = null;

    public static void Load()
    {
        // Slots 1 to 6 are probed and missing keys skipped, so loaded IDs can have gaps.
        for (int i = 1; i <= 6; i++)
        {
            string fileName = "player" + i.ToString() + ".dat";

            int bakFileNumber = 2;

            if (PlayerPrefs.HasKey(fileName) == true)
            {
                bool donePlayer = false;
                while (donePlayer == false)
                {
                    try
                    {
                        UserProfile p = new UserProfile();

                        p.PlayerID = i;
                        p.FileName = fileName;

                        // Only the name and flag are read for every profile; the last-used one is
                        // read again with Admin data and becomes current.
                        p.Load(false, false);

                        if (Config.LastUsedProfileID == p.PlayerID)
                        {
                            p.Load(true, false);
                            SetCurrentPlayer(p);
                        }
                        Players.Add(p);

                        donePlayer = true;
                    }
                    catch (Exception exc)
                    {
                        Globals.WriteLogForce("UserProfile.Load Exception: '" + fileName + "' - " + exc.ToString());

                        // On failure the next backup, starting at '-2.bak', is copied over the
                        // main key and the loop retries. For example, if both the .dat and -2 data
                        // fail, -3 is tried next. When no further backup exists, the profile is
                        // skipped.
                        string bakFileName = "player" + i.ToString() + "-" + bakFileNumber.ToString() + ".bak";
                        bakFileNumber++;

                        if (PlayerPrefs.HasKey(bakFileName) == true)
                        {
                            try
                            {
                                PlayerPrefs.SetString(fileName, PlayerPrefs.GetString(bakFileName));
                            }
                            catch (Exception) { }
                        }
                        else
                        {
                            donePlayer = true;
                        }
                    }
                }
            }
        }

        if (Players.Count == 0)
        {
            Globals.WriteLogForce("No players found, creating default profile.");

            // With nothing loaded, player 1 is created under the localized default name and saved
            // at once without backup rotation.
            UserProfile p = AddPlayer(1, Admin.GameTextCore.GetText("Default Player Name"));

            p.Save(false);
            SetCurrentPlayer(p);
        }
        else
        {
            if (CurrentPlayer == null)
            {
                // If the last-used profile was not among those loaded, the first loaded one
                // becomes current.
                SetCurrentPlayer((UserProfile)Players[0]);
            }
        }

        Globals.WriteLog("Current player: Player " + CurrentPlayer.PlayerID.ToString() + " - '" + CurrentPlayer.PlayerName + "'.");
    }

    public static void SetCurrentPlayer(UserProfile profile)
    {
        CurrentPlayer = profile;
        Globals.WriteLog("Profile '" + profile.PlayerName + "' set as current player.");
    }

    /// <summary>
    /// Adds an unsaved profile to Players; it is written only when the caller saves it.
    /// </summary>
    public static UserProfile AddPlayer(int ID, string name)
    {
        UserProfile p = new UserProfile();
        p.PlayerID = ID;
        p.FileName = "player" + ID.ToString() + ".dat";
        p.PlayerName = name;
        Players.Add(p);

        return p;
    }
}

public class UserProfile
{
    public int PlayerID = 0;
    public string FileName = string.Empty;
    public string PlayerName = string.Empty;
    public bool UnlockedArcadeMode = false;

    /// <summary>
    /// Writes the profile to PlayerPrefs under FileName; with isAutosave it first shifts existing
    /// data one step older through the backup keys.
    /// </summary>
    public void Save(bool isAutosave)
    {
        Globals.WriteLog("Saving profile '" + PlayerName + "'.");

        if (isAutosave == true)
        {
            string baseFileName = "player" + PlayerID.ToString();

            string originalFileName = string.Empty;
            string newFileName = string.Empty;

            try
            {
                // Rotation runs oldest first so no key is overwritten before it is copied: -5 is
                // dropped, -4 moves to -5, -3 to -4, -2 to -3, then the current .dat to -2.
                originalFileName = baseFileName + "-5.bak";
                if (PlayerPrefs.HasKey(originalFileName) == true)
                {
                    PlayerPrefs.DeleteKey(originalFileName);
                }

                originalFileName = baseFileName + "-4.bak";
                newFileName = baseFileName + "-5.bak";
                if (PlayerPrefs.HasKey(originalFileName) == true)
                {
                    PlayerPrefs.SetString(newFileName, PlayerPrefs.GetString(originalFileName));
                    PlayerPrefs.DeleteKey(originalFileName);
                }

                originalFileName = baseFileName + "-3.bak";
                newFileName = baseFileName + "-4.bak";
                if (PlayerPrefs.HasKey(originalFileName) == true)
                {
                    PlayerPrefs.SetString(newFileName, PlayerPrefs.GetString(originalFileName));
                    PlayerPrefs.DeleteKey(originalFileName);
                }

                originalFileName = baseFileName + "-2.bak";
                newFileName = baseFileName + "-3.bak";
                if (PlayerPrefs.HasKey(originalFileName) == true)
                {
                    PlayerPrefs.SetString(newFileName, PlayerPrefs.GetString(originalFileName));
                    PlayerPrefs.DeleteKey(originalFileName);
                }

                originalFileName = baseFileName + ".dat";
                newFileName = baseFileName + "-2.bak";
                if (PlayerPrefs.HasKey(originalFileName) == true)
                {
                    PlayerPrefs.SetString(newFileName, PlayerPrefs.GetString(originalFileName));
                    PlayerPrefs.DeleteKey(originalFileName);
                }
            }
            catch (Exception) { }  //sometimes low level error on ld android occurs
        }

        StringBuilder builder = new StringBuilder();

        using (StringWriter writer = new StringWriter(builder))
        {
            // Line order here must match UserProfile.Load: name, then the flag as 'True' or
            // 'False', then the Admin data.
            writer.WriteLine(PlayerName);

            writer.WriteLine(UnlockedArcadeMode.ToString());

            Admin.Save(writer);
        }

        PlayerPrefs.SetString(FileName, builder.ToString());
    }

    /// <summary>
    /// Reads the profile from PlayerPrefs. bool.Parse throws on a missing or malformed flag line,
    /// which UserProfileManager.Load treats as a corrupt profile. Admin data is read from the same
    /// reader only when loadAdmin is set.
    /// </summary>
    public void Load(bool loadAdmin, bool onlyLoadAdminScenes)
    {
        Globals.WriteLog("Attempting to load profile '" + FileName + "'.");

        string fileContents = string.Empty;

        fileContents = PlayerPrefs.GetString(FileName);

        using (StringReader reader = new StringReader(fileContents))
        {
            string line;

            line = reader.ReadLine();
            PlayerName = line;

            line = reader.ReadLine();
            UnlockedArcadeMode = bool.Parse(line);

            if (loadAdmin == true)
            {
                Admin.Load(reader, onlyLoadAdminScenes);
            }
        }

        Globals.WriteLog("Loaded profile '" + PlayerName + "'.");
    }
}
