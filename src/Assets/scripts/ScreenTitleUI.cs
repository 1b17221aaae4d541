/*
 * Runs the title screen's menus: it starts the story or arcade mode behind a one-second fade,
 * opens the options panel, and manages up to six player profiles shown as radio buttons. Button
 * handlers first check which panel UIPanelManager is showing, so a press meant for another panel
 * does nothing. Fields carry state between steps. fadeTimer and fadeToScreen link a button press
 * to the screen load that Update performs once the timer ends. chosenUserProfile and the
 * message-box action and return-panel fields link a selection in the list to a confirmation panel
 * answered later. Most player dialogs end by calling ButtonChangePlayer, which rebuilds the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScreenTitleUI : MonoBehaviour
{
	/// <summary>
	/// Says what a Yes press confirms; ButtonMessageBoxYes switches on it, and deleting a player is
	/// the only case.
	/// </summary>
	enum MESSAGE_BOX_YES_NO_ACTION
	{
		DELETE_PLAYER
	};

	/// <summary>
	/// The name panel serves both creating and renaming a player, and ButtonNameOK switches on this
	/// value to pick the path.
	/// </summary>
	enum MESSAGE_BOX_NAME_ACTION
	{
		NEW_PLAYER,
		RENAME_PLAYER
	};

	/// <summary>
	/// Radio-button objects for the player slots; slot i shows UserProfileManager.Players[i], and
	/// the loops read six entries.
	/// </summary>
	public GameObject[] Players;
	/// <summary>
	/// While this is non-null a screen transition is running, and the Play, Arcade and Options
	/// handlers refuse to act.
	/// </summary>
	private Timer fadeTimer = null;
	/// <summary>
	/// Holds "Exit", "ScreenGame", or a screen name that Update passes to Globals.LoadGotoScreen.
	/// </summary>
	private string fadeToScreen = string.Empty;
	/// <summary>
	/// Set by CheckMarkedPlayer and read by delete, rename and OK. Both message-box handlers reset
	/// it to null.
	/// </summary>
	private UserProfile chosenUserProfile = null;
	private MESSAGE_BOX_YES_NO_ACTION MessageBoxYesNoAction;
	/// <summary>
	/// The panel brought back when No is pressed on the Yes/No box.
	/// </summary>
	private string MessageBoxYesNoReturnPanel = string.Empty;
	/// <summary>
	/// The panel brought back when OK is pressed. Callers set it right after ShowMessageBox, which
	/// is fine because it is read only on that later press.
	/// </summary>
	private string MessageBoxOKReturnPanel = string.Empty;
	private MESSAGE_BOX_NAME_ACTION MessageBoxNameAction;
	public GameObject PanelMessageBoxYesNoLabel = null;
	public GameObject PanelMessageBoxOKLabel = null;
	public GameObject PanelMessageBoxNameLabel = null;

	private void Awake()
	{
	}

	private void Start()
	{

	}

	// Update is called once per frame
	private void Update()
	{
		if (fadeTimer != null)
		{
			fadeTimer.Update();

			if (fadeTimer.Finished)
			{
				// The timer is cleared before acting, so the transition below runs only once.
				fadeTimer = null;

				if (fadeToScreen == "Exit")
				{
					Globals.OnApplicationQuitCheck();
				}
				else
				{
					EZAnimator.instance.EndAll();

					Globals.StartBlackBehindFade("BlackFadeObjectBlack", true, false, -8.5f, 0.0f, 1.0f, 8, 0.0f, 0.0f);

					if (fadeToScreen == "ScreenGame")
					{
						Globals.ContinuePlay();
					}
					else
					{
						// The previous asset list is dropped. Only arcade mode gets a new list of
						// bundles to load.
						Admin.LoadAssets = null;

						if (fadeToScreen == "ScreenArcadeMode")
						{
							Admin.LoadAssets = new ArrayList();
							Admin.LoadAssets.Add("Textures/BookMaterial.unity3d");
							Admin.LoadAssets.Add("Textures/ArcadeScreens1Material.unity3d");
							Admin.LoadAssets.Add("Textures/Minigame1Background.unity3d");
						}

						Globals.LoadGotoScreen(fadeToScreen);
					}
				}
			}
		}

		// Return works like the Play button; ButtonPlay ignores it unless no panel or the main
		// panel is showing.
		if (Input.GetKeyDown(KeyCode.Return))
		{
			ButtonPlay();
		}

		// name keyboard
		UIPanelManager p = UIPanelManager.instance;

		// When the on-screen keyboard reports done while PanelName is up, the name is submitted.
		// If the keyboard closed any other way, focus is dropped so the field stops taking input.
		if (p.CurrentPanel != null && p.CurrentPanel.name == "PanelName")
		{
			if (UIManager.instance.iKeyboard != null && UIManager.instance.iKeyboard.done)
			{
				UIManager.instance.FocusObject = null;
				ButtonNameOK();
			}

			if (UIManager.instance.iKeyboard != null && !UIManager.instance.iKeyboard.active)
			{
				UIManager.instance.FocusObject = null;
			}
		}

		UpdateKeys();
	}

	/// <summary>
	/// Escape stores hint values and saves without asking before the quit check. F1 opens options
	/// through the same guards as the button.
	/// </summary>
	public void UpdateKeys()
	{
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			Admin.StoreHintValues();
			Globals.Save(false);
			Globals.OnApplicationQuitCheck();
		}

		if (Input.GetKeyUp(KeyCode.F1))
		{
			ButtonOptions();
		}
	}

	private void ButtonPlay()
	{
		// An open game dialog blocks the title buttons.
		if (Admin.CurrentGameDialog != null)
			return;

		GameObject go = GameObject.Find("UIPanelManager");
		UIPanelManager p = (UIPanelManager)go.GetComponent("UIPanelManager");

		if (fadeTimer == null)
		{
			// && binds tighter than ||, so this reads "no current panel, or the main panel".
			if (p.CurrentPanel == null || p.CurrentPanel != null && p.CurrentPanel.name == "PanelMain")
			{
				Admin.IsArcadeMode = false;
				Admin.SetAllOpenScenesAsNotCreated();

				fadeToScreen = "ScreenGame";

				// Update finishes the transition when this one-second timer ends; until then
				// fadeTimer also blocks repeat presses.
				fadeTimer = new Timer(1.0f);
				fadeTimer.Start();

				Globals.StartBlackBehindFade("BlackFadeObject", true, false, -8.5f, 0.0f, 1.0f, 8, 1.0f, 0.0f);

				// Music, environment and sweetener sounds fade out over 0.75 seconds, so they stop
				// before the timer ends.
				Admin.SoundCore.StopMusic(true, 0.75f);
				Admin.SoundCore.StopEnvironment(true, 0.75f);
				Admin.SoundCore.StopSweetener(true, 0.75f);
			}
		}
	}

	/// <summary>
	/// Same as ButtonPlay but aimed at arcade mode. It leaves Admin.IsArcadeMode and the scene
	/// flags alone, and Update queues the arcade asset bundles.
	/// </summary>
	private void ButtonArcadeMode()
	{
		if (Admin.CurrentGameDialog != null)
			return;

		GameObject go = GameObject.Find("UIPanelManager");
		UIPanelManager p = (UIPanelManager)go.GetComponent("UIPanelManager");

		if (fadeTimer == null)
		{
			if (p.CurrentPanel == null || p.CurrentPanel != null && p.CurrentPanel.name == "PanelMain")
			{
				fadeToScreen = "ScreenArcadeMode";

				fadeTimer = new Timer(1.0f);
				fadeTimer.Start();

				Globals.StartBlackBehindFade("BlackFadeObject", true, false, -8.5f, 0.0f, 1.0f, 8, 1.0f, 0.0f);

				Admin.SoundCore.StopMusic(true, 0.75f);
				Admin.SoundCore.StopEnvironment(true, 0.75f);
				Admin.SoundCore.StopSweetener(true, 0.75f);
			}
		}
	}

	private void ButtonOptions()
	{
		if (Admin.CurrentGameDialog != null)
			return;

		GameObject go = GameObject.Find("UIPanelManager");
		UIPanelManager p = (UIPanelManager)go.GetComponent("UIPanelManager");

		if (fadeTimer == null)
		{
			if (p.CurrentPanel == null || p.CurrentPanel != null && p.CurrentPanel.name == "PanelMain")
			{
				Globals.StartBlackBehindFade("BlackFadeObject", true, true, -1.0f, 0.0f, 0.6f, 8, 1.5f, 0.0f);
				Globals.SetupOptionsPanel();

				p.BringIn("PanelOptions");
			}
		}
	}

	/// <summary>
	/// Fills the six slots from the profile list and shows the players panel. Used slots show the
	/// player's name, and the rest are hidden. Keyboard autorotation is on while this panel is
	/// used, and ButtonPlayersOK turns it off again.
	/// </summary>
	private void ButtonChangePlayer()
	{
		if (Admin.CurrentGameDialog != null)
			return;

		Globals.StartBlackBehindFade("BlackFadeObject", true, true, -1.0f, 0.0f, 0.6f, 8, 1.5f, 0.0f);

		for(int i = 0; i < 6; i++)
		{
			if(UserProfileManager.Players.Count > i)
			{
				UserProfile profile = (UserProfile)UserProfileManager.Players[i];
				GameObject o = Players[i];
				o.SetActiveRecursively(true);
				UIRadioBtn radioButton = (UIRadioBtn)o.GetComponent("UIRadioBtn");
				radioButton.Text = profile.PlayerName;

				// With one profile its button is checked even if it is not CurrentPlayer, so a
				// choice is always marked.
				if(UserProfileManager.CurrentPlayer == profile || UserProfileManager.Players.Count == 1)
				{
					radioButton.Value = true;
				}
			}
			else
			{
				GameObject o = Players[i];
				o.SetActiveRecursively(false);
			}
		}

		GameObject go = GameObject.Find("UIPanelManager");
		UIPanelManager p = (UIPanelManager)go.GetComponent("UIPanelManager");

		p.BringIn("PanelPlayers");

		TouchScreenKeyboard.autorotateToPortrait = true;
		TouchScreenKeyboard.autorotateToPortraitUpsideDown = true;
		TouchScreenKeyboard.autorotateToLandscapeLeft = true;
		TouchScreenKeyboard.autorotateToLandscapeRight = true;
	}

	private void ButtonPlayersNew()
	{
		// Six is also the number of slots in Players, so a seventh profile would have no button.
		if (UserProfileManager.Players.Count >= 6)
		{
			ShowMessageBox(Admin.GameTextCore.GetText("Player Message Error Max"));

			MessageBoxOKReturnPanel = "PanelPlayers";
		}
		else
		{
			GameObject go = GameObject.Find("NameTextField");
			UITextField textField = (UITextField)go.GetComponent("UITextField");
			// Clears any earlier entry before the panel opens.
			textField.Text = string.Empty;

			MessageBoxNameAction = MESSAGE_BOX_NAME_ACTION.NEW_PLAYER;

			SpriteText s = (SpriteText)PanelMessageBoxNameLabel.GetComponent("SpriteText");
			s.Text = Admin.GameTextCore.GetText("Player New Message");

			GameObject panelManagerObject = GameObject.Find("UIPanelManager");
			UIPanelManager p = (UIPanelManager)panelManagerObject.GetComponent("UIPanelManager");
			p.BringIn("PanelName");

			GameObject g = GameObject.Find("PanelName").transform.FindChild("NameTextField").gameObject;
			UITextField t = (UITextField)g.gameObject.GetComponent("UITextField");

			UIManager.instance.FocusObject = t;
		}
	}

	/// <summary>
	/// Deleting needs at least two profiles, so one always remains. Otherwise a message box
	/// explains why.
	/// </summary>
	private void ButtonPlayersDelete()
	{
		CheckMarkedPlayer();

		if (chosenUserProfile != null)
		{
			if (UserProfileManager.Players.Count >= 2)
			{
				SpriteText s = (SpriteText)PanelMessageBoxYesNoLabel.GetComponent("SpriteText");
				// The "###" in the localized text is replaced with the chosen player's name.
				s.Text = Admin.GameTextCore.GetText("Player Delete Message").Replace("###", chosenUserProfile.PlayerName);

				GameObject go = GameObject.Find("UIPanelManager");
				UIPanelManager p = (UIPanelManager)go.GetComponent("UIPanelManager");
				p.BringIn("PanelMessageBoxYesNo");

				MessageBoxYesNoReturnPanel = "PanelPlayers";
				MessageBoxYesNoAction = MESSAGE_BOX_YES_NO_ACTION.DELETE_PLAYER;
			}
			else
			{
				ShowMessageBox(Admin.GameTextCore.GetText("Player Message Error One Left"));

				MessageBoxOKReturnPanel = "PanelPlayers";
			}
		}
		else
		{
			ShowMessageBox(Admin.GameTextCore.GetText("Player Message Error Choose"));

			MessageBoxOKReturnPanel = "PanelPlayers";
		}
	}

	/// <summary>
	/// Opens the name panel filled with the current name and puts the input cursor at its end. For
	/// a five-letter name the cursor starts at 5.
	/// </summary>
	private void ButtonPlayersRename()
	{
		CheckMarkedPlayer();

		if (chosenUserProfile != null)
		{
			MessageBoxNameAction = MESSAGE_BOX_NAME_ACTION.RENAME_PLAYER;

			SpriteText s = (SpriteText)PanelMessageBoxNameLabel.GetComponent("SpriteText");
			s.Text = Admin.GameTextCore.GetText("Player Rename Message");

			GameObject go = GameObject.Find("UIPanelManager");
			UIPanelManager p = (UIPanelManager)go.GetComponent("UIPanelManager");
			p.BringIn("PanelName");

			GameObject g = GameObject.Find("PanelName").transform.FindChild("NameTextField").gameObject;
			UITextField t = (UITextField)g.gameObject.GetComponent("UITextField");

			t.Text = chosenUserProfile.PlayerName;

			UIManager.instance.FocusObject = t;

			// SetInputText takes the position by ref, and the value it returns becomes UIManager's
			// insert point.
			int cursorPosition = chosenUserProfile.PlayerName.Length;
			t.SetInputText(chosenUserProfile.PlayerName, ref cursorPosition);

			UIManager.instance.insert = cursorPosition;
		}
		else
		{
			ShowMessageBox(Admin.GameTextCore.GetText("Player Message Error Choose"));

			MessageBoxOKReturnPanel = "PanelPlayers";
		}
	}

	/// <summary>
	/// Makes the checked profile current, refreshes the title texts, loads the profile and returns
	/// to the main panel.
	/// </summary>
	private void ButtonPlayersOK()
	{
		Globals.StartBlackBehindFade("BlackFadeObject", false, true, -1.0f, 0.0f, 0.6f, 8, 1.5f, 0.0f);

		CheckMarkedPlayer();
		UserProfileManager.SetCurrentPlayer(chosenUserProfile);

		ScreenTitle s = (ScreenTitle)GameObject.Find("ScreenTitle").GetComponent("ScreenTitle");
		s.SetWelcomeText();

		// make sure player is loaded
		if (chosenUserProfile != null)
		{
			chosenUserProfile.Load(true, false);
		}

		s.UpdateArcadeMode();

		GameObject go = GameObject.Find("UIPanelManager");
		UIPanelManager p = (UIPanelManager)go.GetComponent("UIPanelManager");
		p.BringIn("PanelMain");

		s.WaitTooltips();

		TouchScreenKeyboard.autorotateToPortrait = false;
		TouchScreenKeyboard.autorotateToPortraitUpsideDown = false;
		TouchScreenKeyboard.autorotateToLandscapeLeft = false;
		TouchScreenKeyboard.autorotateToLandscapeRight = false;
	}

	/// <summary>
	/// Reached from the OK button, from the on-screen keyboard's done state in Update, and from
	/// NameTextClick. The panel check keeps a stray call from acting.
	/// </summary>
	private void ButtonNameOK()
	{
		GameObject go = GameObject.Find("UIPanelManager");
		UIPanelManager p = (UIPanelManager)go.GetComponent("UIPanelManager");

		if (p.CurrentPanel == null || p.CurrentPanel != null && p.CurrentPanel.name == "PanelName")
		{
			switch (MessageBoxNameAction)
			{
				// new player
				case MESSAGE_BOX_NAME_ACTION.NEW_PLAYER:
					GameObject o = GameObject.Find("NameTextField");
					UITextField textField = (UITextField)o.GetComponent("UITextField");

					// Names that are only whitespace are rejected, but an accepted name is stored
					// untrimmed.
					if (textField.Text.Trim() == string.Empty)
					{
						ShowMessageBox(Admin.GameTextCore.GetText("PLAYER MESSAGE ERROR EMPTY NAME"));

						MessageBoxOKReturnPanel = "PanelPlayers";
					}
					else
					{
						// The new ID is the last profile's ID plus one. Deletion renumbers IDs to
						// 1..n, so with three players the new ID is 4 and its slot is Players[3].
						int newPlayerID = ((UserProfile)UserProfileManager.Players[UserProfileManager.Players.Count - 1]).PlayerID + 1;
						UserProfile newProfile = UserProfileManager.AddPlayer(newPlayerID, textField.Text);

						// Admin.Clear runs before the new profile is saved.
						Admin.Clear();

						newProfile.Save(false);

						GameObject playerObject = Players[newPlayerID - 1];
						UIRadioBtn radioButton = (UIRadioBtn)playerObject.GetComponent("UIRadioBtn");
						radioButton.Value = true;

						// Rebuilding the list shows the new slot and returns to the players panel.
						ButtonChangePlayer();
					}
					break;

				// rename player
				case MESSAGE_BOX_NAME_ACTION.RENAME_PLAYER:
					if (chosenUserProfile != null)
					{
						GameObject renameObject = GameObject.Find("NameTextField");
						UITextField renameTextField = (UITextField)renameObject.GetComponent("UITextField");

						if (renameTextField.Text.Trim() == string.Empty)
						{
							ShowMessageBox(Admin.GameTextCore.GetText("PLAYER MESSAGE ERROR EMPTY NAME"));

							MessageBoxOKReturnPanel = "PanelPlayers";
						}
						else
						{
							chosenUserProfile.PlayerName = renameTextField.Text;
							chosenUserProfile.Save(false);

							ButtonChangePlayer();
						}
					}
					break;
			}
		}
	}

	private void ButtonNameCancel()
	{
		GameObject go = GameObject.Find("UIPanelManager");
		UIPanelManager p = (UIPanelManager)go.GetComponent("UIPanelManager");

		if (p.CurrentPanel == null || p.CurrentPanel != null && p.CurrentPanel.name == "PanelName")
		{
			ButtonChangePlayer();
		}
	}

	private void CheckMarkedPlayer()
	{
		for (int i = 0; i < 6; i++)
		{
			if (UserProfileManager.Players.Count > i)
			{
				GameObject o = Players[i];
				UIRadioBtn radioButton = (UIRadioBtn)o.GetComponent("UIRadioBtn");
				if (radioButton.Value)
				{
					chosenUserProfile = (UserProfile)UserProfileManager.Players[i];
				}
			}
		}
	}

	private void ShowMessageBox(string message)
	{
		SpriteText s = (SpriteText)PanelMessageBoxOKLabel.GetComponent("SpriteText");
		s.Text = message;

		GameObject go = GameObject.Find("UIPanelManager");
		UIPanelManager p = (UIPanelManager)go.GetComponent("UIPanelManager");
		p.BringIn("PanelMessageBoxOK");
	}

	/// <summary>
	/// On a confirmed delete, the profile's stored data is removed and it is taken out of the list.
	/// The others are then renumbered so IDs run 1..n and each key is "player{ID}.dat". For
	/// example, deleting ID 2 from 1, 2, 3 moves profile 3's data to player2.dat and gives it ID 2.
	/// </summary>
	private void ButtonMessageBoxYes()
	{
		GameObject go = GameObject.Find("UIPanelManager");
		UIPanelManager p = (UIPanelManager)go.GetComponent("UIPanelManager");

		if (p.CurrentPanel == null || p.CurrentPanel != null && p.CurrentPanel.name == "PanelMessageBoxYesNo")
		{
			switch (MessageBoxYesNoAction)
			{
				case MESSAGE_BOX_YES_NO_ACTION.DELETE_PLAYER:
					if (chosenUserProfile != null)
					{
						PlayerPrefs.DeleteKey(chosenUserProfile.FileName);
						UserProfileManager.Players.Remove(chosenUserProfile);
						int i = 1;

						foreach (UserProfile userProfile in UserProfileManager.Players)
						{
							if (userProfile.PlayerID != i)
							{
								string fileName = "player" + i.ToString() + ".dat";

								// The data is copied to the new key before the old key is deleted,
								// so nothing is lost in the move.
								PlayerPrefs.SetString(fileName, PlayerPrefs.GetString(userProfile.FileName));
								PlayerPrefs.DeleteKey(userProfile.FileName);
								
								userProfile.FileName = fileName;
								userProfile.PlayerID = i;
							}

							i++;
						}
					}
					break;
			}

			// The choice is cleared and the list rebuilt from the renumbered profiles.
			chosenUserProfile = null;
			ButtonChangePlayer();
		}
	}

	/// <summary>
	/// Discards the choice and returns to the panel stored when the Yes/No box opened.
	/// </summary>
	private void ButtonMessageBoxNo()
	{
		GameObject go = GameObject.Find("UIPanelManager");
		UIPanelManager p = (UIPanelManager)go.GetComponent("UIPanelManager");

		if (p.CurrentPanel == null || p.CurrentPanel != null && p.CurrentPanel.name == "PanelMessageBoxYesNo")
		{
			chosenUserProfile = null;

			GameObject panelManagerObject = GameObject.Find("UIPanelManager");
			UIPanelManager panelManager = (UIPanelManager)panelManagerObject.GetComponent("UIPanelManager");
			panelManager.BringIn(MessageBoxYesNoReturnPanel);
		}
	}

	/// <summary>
	/// Discards the choice and returns to the panel stored when the OK box opened.
	/// </summary>
	private void ButtonMessageBoxOK()
	{
		GameObject go = GameObject.Find("UIPanelManager");
		UIPanelManager p = (UIPanelManager)go.GetComponent("UIPanelManager");

		if (p.CurrentPanel == null || p.CurrentPanel != null && p.CurrentPanel.name == "PanelMessageBoxOK")
		{
			chosenUserProfile = null;

			GameObject panelManagerObject = GameObject.Find("UIPanelManager");
			UIPanelManager panelManager = (UIPanelManager)panelManagerObject.GetComponent("UIPanelManager");
			panelManager.BringIn(MessageBoxOKReturnPanel);
		}
	}

	/// <summary>
	/// Clicking the name field submits the name just as the OK button does.
	/// </summary>
	private void NameTextClick()
	{
		ButtonNameOK();
	}
}
