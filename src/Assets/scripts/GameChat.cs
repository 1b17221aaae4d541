/*
 * Runs a scripted dialogue overlay. SetupChat reads a per-language dialog text resource into a
 * list of speaker entries. Show instantiates the chat panel, builds a hidden portrait for each
 * entry, fades the panel and a black backdrop in, and displays the first entry. ButtonNext and
 * ButtonPrevious move ChatIndex through the list, cross-fading portraits when the speaker file
 * changes. Closing starts a timed fade-out; Update has to be polled so that, once the timer
 * finishes, Hide destroys the panel and hands control back to the game or chat screen.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;


public class GameChat
{
	private int ChatType = 0;
	/// <summary>
	/// Entry now on screen; the step methods compare it with the incoming entry to decide whether
	/// portraits cross-fade.
	/// </summary>
	private GameChatText ChatText;			//Currently used
	public GameObject PanelChat;

	private UIButton nextButton;
	private UIButton previousButton;
	private UIButton skipButton;

	public string ChatName = string.Empty;
	public string ChatBackground = string.Empty;
	/// <summary>
	/// -1 means nothing shown yet; the first NextChatText call moves it to 0.
	/// </summary>
	private int ChatIndex = -1;
	public string SaveChatName = string.Empty;
	/// <summary>
	/// GameChatText entries in file order, rebuilt by SetupChat and indexed by ChatIndex.
	/// </summary>
	private ArrayList TextList = new ArrayList();

	private const float IMAGE_FADE_LENGTH = 0.25f;


	/// <summary>
	/// Both vectors are equal, so "left" and "right" entries put their portrait on the same point.
	/// </summary>
	private Vector3 CHARACTER1_POSITION = new Vector3(-195.9f, 37.1f, 0);
	private Vector3 CHARACTER2_POSITION = new Vector3(-195.9f, 37.1f, 0);
	/// <summary>
	/// Opacity target for the black backdrop in Show; starts at 0.7 and is overwritten by the first
	/// key after [DIALOG].
	/// </summary>
	private float FadeToBlack = 0.7f;
	/// <summary>
	/// Non-null only while the exit fade runs; CloseButton checks it so repeated close presses
	/// cannot restart the fade.
	/// </summary>
	private Timer FadingToExit = null;

	SpriteText nameText;
	SpriteText messageText;

	public GameChat()
	{
	}

	public void Update()
	{
		//Check if any animations had been completed
		if (FadingToExit != null)
		{
			FadingToExit.Update();
			if (FadingToExit.Finished == true)
			{
				Globals.WriteLog("Finished");
				// Cleared before Hide so later Update calls do not run Hide a second time.
				FadingToExit = null;
				Hide();
			}
		}
	}

	public void ButtonPrevious()
	{
		// Entry 0 has nothing before it, so stepping back from it is ignored.
		if (ChatIndex == 0)
		{
			return;
		}

		PreviousChatText();
	}

	public void ButtonNext()
	{
		// With 3 entries, index 2 is the last, so Next closes the chat instead of advancing.
		bool CloseFlag = (ChatIndex == TextList.Count - 1) ? true : false;

		if (CloseFlag == true)
		{
			CloseButton();
		}
		else
		{
			NextChatText();
		}
	}

	public void CloseButton()
	{	//Do not do anything until we are finished with this
		if (FadingToExit == null)
		{
			//Clean up PackedSprites
			foreach (GameChatText CT in TextList)
			{
				// Every portrait except the current one is switched off at once; the current one
				// is left to fade with the rest of the panel.
				if (CT != ChatText && CT.ImageGameObject != null)
				{
					CT.ImageGameObject.active = false;
				}
			}

			//Fade out text and button
			FadingToExit = new Timer(1.25f);
			FadingToExit.Start();

			Globals.FadeTextAlphaOnAll(PanelChat, 1.0f, 0, 0.5f, 0, new EZAnimation.Interpolator(EZAnimation.linear));
			Globals.FadeSpriteAlphaOnAll(PanelChat, 1.0f, 0, 0.5f, 0, new EZAnimation.Interpolator(EZAnimation.linear));
			Globals.FadeButtonAlphaOnAll(PanelChat, 1.0f, 0, 0.5f, 0, new EZAnimation.Interpolator(EZAnimation.linear));

			// Same helper Show uses with true, here with false to take the black backdrop away.
			Globals.StartBlackBehindFade("BlackFadeObject", false, true, 1.0f, 0, 0.70f, 0, 1.0f, 0);

		}
	}

	/// <summary>
	/// Order matters: entries must be loaded before CreateChatObjects walks them, and the buttons
	/// and labels must be found before NextChatText touches them.
	/// </summary>
	public void Show(string chat)
	{
		ChatName = chat;
		// SetupChat calls Clear, which destroys any existing PanelChat, so it has to run before
		// the new panel is instantiated or it would destroy that one.
		SetupChat();

		//Get the prefab
		UIPanelManager panelManager = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");

		PanelChat = (GameObject)UnityEngine.Object.Instantiate(Admin.PanelChat);
		PanelChat.name = "PanelChat";

		PanelChat.transform.parent = panelManager.transform;

		ChatUI ui = (ChatUI)PanelChat.transform.FindChild("ChatUI").gameObject.GetComponent("ChatUI");
		// Gives the panel's ChatUI component a reference back to this chat.
		ui.gameChat = this;

		nameText = (SpriteText)PanelChat.transform.FindChild("NameLabel").gameObject.GetComponent("SpriteText");
		messageText = (SpriteText)PanelChat.transform.FindChild("TextMessage").gameObject.GetComponent("SpriteText");



		previousButton = (UIButton)PanelChat.transform.FindChild("ButtonPrevious").gameObject.GetComponent("UIButton");
		nextButton = (UIButton)PanelChat.transform.FindChild("ButtonNext").gameObject.GetComponent("UIButton");
		skipButton = (UIButton)PanelChat.transform.FindChild("ButtonSkip").gameObject.GetComponent("UIButton");



		Globals.SetGameObjectText(Admin.GameTextCore.GetText("CHAT PREVIOUS"), "PanelChat", "ButtonPrevious", "uibutton");
		Globals.SetGameObjectText(Admin.GameTextCore.GetText("CHAT NEXT"), "PanelChat", "ButtonNext", "uibutton");
		Globals.SetGameObjectText(Admin.GameTextCore.GetText("SKIP"), "PanelChat", "ButtonSkip", "uibutton");

		CreateChatObjects(PanelChat);
		Globals.FadeTextAlphaOnAll(PanelChat, 0f, 1.0f, 1.0f, 0, new EZAnimation.Interpolator(EZAnimation.linear));

		Globals.FadeButtonAlphaOnAll(PanelChat, 0f, 1.0f, 1.0f, 0, new EZAnimation.Interpolator(EZAnimation.linear));
		// The backdrop uses layer 9 only in the ScreenGame level; every other level uses 0.
		int BlackFadeLayer = 0;

		if (Application.loadedLevelName == "ScreenGame")
		{
			BlackFadeLayer = 9;	//Game
		}

		Globals.StartBlackBehindFade("BlackFadeObject", true, true, 1.0f, 0, FadeToBlack, BlackFadeLayer, 1.0f, 0);

		// ChatIndex goes from -1 to 0, which shows the first entry and disables the Previous
		// button.
		NextChatText();
	}

	/// <summary>
	/// Does nothing when no panel exists. Buttons are disabled and deleted before the panel is
	/// destroyed, then the panel manager rescans its children.
	/// </summary>
	public void Clear()
	{
		if (PanelChat != null)
		{
			//Delete the UI items
			PanelChat.SetActiveRecursively(false);

			//Disable the buttons
			nextButton.controlIsEnabled = false;
			previousButton.controlIsEnabled = false;
			skipButton.controlIsEnabled = false;

			//Erase the button
			nextButton.Delete();
			previousButton.Delete();
			skipButton.Delete();

			nextButton = null;
			previousButton = null;
			skipButton = null;

			UnityEngine.Object.DestroyImmediate(PanelChat);

			PanelChat = null;

			UIPanelManager panelManager = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
			panelManager.ScanChildren();
		}
	}

	public void Hide()
	{
		Clear();


		// In game levels this decides what follows the chat: the all-finished check, the
		// all-completed minigame once, or the next scene fade. It then may start the hidden-object
		// scene's start minigame and re-enables the scene buttons.
		if (Application.loadedLevelName == "ScreenGame" || Application.loadedLevelName == "ScreenGameArcade")
		{
			//Check if chat is complete
			if (Admin.ShowingAllCompletedChat == false)
			{
				Admin.CheckAllFinishedScenes(null);
			}
			else if (Admin.ShowingAllCompletedMinigame == false && Admin.CurrentStoryScreen.AllCompletedMinigame != string.Empty)
			{
				Admin.ShowingAllCompletedMinigame = true;
				Admin.ShowMinigame(Admin.CurrentStoryScreen.AllCompletedMinigame);
			}
			else
			{
				Admin.StartNextSceneFade();
			}

			//Check and see if we should show the start minigame
			if (Admin.CurrentScene.hasShownStartChat == true &&
				Admin.CurrentScene.hasShownStartMinigame == false &&
				Admin.CurrentHoScene != string.Empty &&
				Admin.GetStoryHiddenObjectScene(Admin.CurrentHoScene).StartMinigame != string.Empty)
			{
				Admin.ShowMinigame(Admin.GetStoryHiddenObjectScene(Admin.CurrentHoScene).StartMinigame);
				Admin.CurrentScene.hasShownStartMinigame = true;
			}

			//Show the UI back up
			if (Admin.CurrentScene != null)
			{
				Admin.CurrentScene.EnableGuiButtons();
			}
		}
		else if (Application.loadedLevelName == "ScreenChat")
		{
			// In the standalone chat level, closing the chat also closes that screen.
			ScreenChat s = (ScreenChat)GameObject.Find("ScreenChat").GetComponent("ScreenChat");
			s.CloseScreen();
		}


		// Drops the global reference so the closed chat is no longer the active one.
		Admin.CurrentGameChat = null;
	}

	/// <summary>
	/// Filename is matched without regard to case. A name with no matching prefab leaves
	/// ImageGameObject null, and that entry gets no portrait. Each entry gets its own instance,
	/// even when entries share a file.
	/// </summary>
	private void CreateChatObjects(GameObject parentObject)
	{
		GameObject imageObj = parentObject.transform.FindChild("Images").gameObject;



		foreach (GameChatText TextObject in TextList)
		{
			switch (TextObject.Filename.ToLower())
			{
				case "charactermary":
					TextObject.ImageGameObject = (GameObject)UnityEngine.Object.Instantiate(Admin.PrefabImageCharacterMary);
					break;
				case "characteroldman":
					TextObject.ImageGameObject = (GameObject)UnityEngine.Object.Instantiate(Admin.PrefabImageCharacterOldMan);
					break;
				case "charactercaptain":
					TextObject.ImageGameObject = (GameObject)UnityEngine.Object.Instantiate(Admin.PrefabImageCharacterCaptain);
					break;
				case "charactercowboy":
					TextObject.ImageGameObject = (GameObject)UnityEngine.Object.Instantiate(Admin.PrefabImageCharacterCowboy);
					break;
				case "characterghost":
					TextObject.ImageGameObject = (GameObject)UnityEngine.Object.Instantiate(Admin.PrefabImageCharacterGhost);
					break;
				case "characterwizard":
					TextObject.ImageGameObject = (GameObject)UnityEngine.Object.Instantiate(Admin.PrefabImageCharacterWizard);
					break;
				case "characterfather":
					TextObject.ImageGameObject = (GameObject)UnityEngine.Object.Instantiate(Admin.PrefabImageCharacterFather);
					break;
				case "characterfathermask":
					TextObject.ImageGameObject = (GameObject)UnityEngine.Object.Instantiate(Admin.PrefabImageCharacterFatherMask);
					break;
			}
			if (TextObject.ImageGameObject == null)
				continue;

			TextObject.ImageGameObject.transform.parent = imageObj.transform;
			TextObject.ImageGameObject.layer = 8;

			// Any other position keeps the instance where Instantiate placed it.
			switch (TextObject.Position.ToLower())
			{
				case "left":
					TextObject.ImageGameObject.transform.position = CHARACTER1_POSITION;
					break;

				case "right":
					TextObject.ImageGameObject.transform.position = CHARACTER2_POSITION;
					break;
			}

			PackedSprite spr = (PackedSprite)TextObject.ImageGameObject.GetComponent("PackedSprite");
			// Portraits start fully transparent; the step methods fade them in when their entry is
			// shown.
			spr.SetColor(new Color(1, 1, 1, 0));
		}
	}

	/// <summary>
	/// Lines split on CRLF. "[DIALOG]" is followed by three key=value lines in fixed order: fade,
	/// type, background. "[CHAT]" is followed by entry headers "key=file,position,name", each with
	/// text lines that run until a line starting with '[', '#' or '-'.
	/// </summary>
	public void SetupChat()
	{
		Clear();

		TextList.Clear();

		string[] arData = null;
		string s = string.Empty;

		//Load the chat file
		TextAsset textScript = (TextAsset)Resources.Load("Data/dialogs/" + Globals.GetLanguageFolder() + ChatName);
		arData = textScript.text.Split(new string[] { "\r\n" }, StringSplitOptions.None);

		int i = 0;
		s = arData[i];

		// For n lines the upper bound is n-1, so the loop stops before treating the last line as a
		// section header.
		while (i < arData.GetUpperBound(0))
		{
			switch (s)
			{
				case "[DIALOG]":
					{
						//Look for the stuff
						i++;
						s = arData[i];
						// Invariant culture so "0.5" parses the same under any locale; only the
						// part after the first '=' is used.
						FadeToBlack = float.Parse(s.Split("=".ToCharArray())[1], System.Globalization.CultureInfo.InvariantCulture);

						i++;
						s = arData[i];
						ChatType = int.Parse(s.Split("=".ToCharArray())[1]);

						i++;
						s = arData[i];
						ChatBackground = s.Split("=".ToCharArray())[1];

						CreateChatMenu();
						break;
					}
				case "[CHAT]":
					{
						i++;
						s = arData[i];

						while (s.StartsWith("[") == false &&
                            s.StartsWith("#") == false)
						{
							GameChatText c = new GameChatText();

							//Add the new option
							if (s != string.Empty)
							{
								//Split it up
								string[] arChat = s.Split("=".ToCharArray())[1].Split(",".ToCharArray());

								c.Filename = arChat[0];
								c.Position = arChat[1];
								c.Name = arChat[2];

								i++;
								s = arData[i];

								// Text lines are joined with CRLF; an empty line inside the block
								// is kept as part of the text.
								while (s.StartsWith("[") == false && s.StartsWith("#") == false && s.StartsWith("-") == false)
								{
									if (c.Text != string.Empty)
									{
										c.Text = c.Text + "\r\n";
									}

									c.Text = c.Text + s;

									i++;

									// Running past the last line blanks s so every enclosing loop
									// stops.
									if (i > arData.GetUpperBound(0))
									{
										s = string.Empty;
										break;
									}

									s = arData[i];
								}

								// Strips trailing CR and LF left by blank lines before the
								// terminator.
								while (c.Text.EndsWith("\r") == true || c.Text.EndsWith("\n") == true)
								{
									c.Text = c.Text.Remove(c.Text.Length - 1);
								}

								// The file writes markup with braces, which become square
								// brackets; text that does not already start with a "[#" tag gets
								// a black one.
								c.Text = c.Text.Replace("{", "[").Replace("}", "]");

								if (c.Text.StartsWith("[#") == false)
								{	//Add black
									c.Text = "[#000000]" + c.Text;
								}

								TextList.Add(c);
								// i now points at the terminator line; stepping back lets the i++
								// below land on it again. A '-' line is then parsed as the next
								// entry's header, while '[' or '#' ends the chat block.
								i--;
							}

							i++;

							if (i > arData.GetUpperBound(0))
							{
								s = string.Empty;
								break;
							}

							s = arData[i];
						}

						break;
					}
			}

			i++;

			if (i > arData.GetUpperBound(0))
			{
				s = string.Empty;
			}
			else
			{
				s = arData[i];
			}
		}

		// Reset so the first NextChatText shows entry 0.
		ChatIndex = -1;
	}

	private int NextChatText()
	{
		ChatIndex++;

		if (ChatIndex == 0)
		{
			previousButton.controlIsEnabled = false;
		}
		else
		{
			previousButton.controlIsEnabled = true;
		}

		// With 3 entries, reaching index 2 relabels Next as "CHAT CLOSE".
		if (ChatIndex >= TextList.Count - 1)
		{
			Globals.SetGameObjectText(Admin.GameTextCore.GetText("CHAT CLOSE"), "PanelChat", "ButtonNext", "uibutton");
		}

		// Reached only if NextChatText runs past the last entry; ButtonNext normally closes the
		// chat before that.
		if (ChatIndex >= TextList.Count)
		{
			CloseButton();
			return -1;
		}

		GameChatText PreviousChatText = ChatText;
		ChatText = (GameChatText)TextList[ChatIndex];

		//Check if we should do the fade
		if (PreviousChatText == null || 
            (PreviousChatText != null && 
             PreviousChatText.Filename != ChatText.Filename))
		{
			if (PreviousChatText != null && PreviousChatText.ImageGameObject != null)
			{
				PackedSprite spr = (PackedSprite)PreviousChatText.ImageGameObject.GetComponent("PackedSprite");

				if (PreviousChatText.FadeSpriteAnim != null)
				{
					PreviousChatText.FadeSpriteAnim.End();
					PreviousChatText.FadeSpriteAnim = null;
				}

				spr.SetColor(new Color(1.0f, 1.0f, 1.0f, 1.0f));
				PreviousChatText.FadeSpriteAnim = FadeSprite.Do(spr, EZAnimation.ANIM_MODE.To, new Color(1.0f, 1.0f, 1.0f, 0), new EZAnimation.Interpolator(EZAnimation.linear), IMAGE_FADE_LENGTH, 0f, null, null);
			}

			if (ChatText != null && ChatText.ImageGameObject != null)
			{
				PackedSprite spr = (PackedSprite)ChatText.ImageGameObject.GetComponent("PackedSprite");

				if (ChatText.FadeSpriteAnim != null)
				{
					ChatText.FadeSpriteAnim.End();
					ChatText.FadeSpriteAnim = null;
				}

				spr.SetColor(new Color(1.0f, 1.0f, 1.0f, 0));
				ChatText.FadeSpriteAnim = FadeSprite.Do(spr, EZAnimation.ANIM_MODE.To, Color.white, new EZAnimation.Interpolator(EZAnimation.linear), IMAGE_FADE_LENGTH, 0f, null, null);
			}
		}
		else if (PreviousChatText != null && PreviousChatText.ImageGameObject != null)
		{
			PackedSprite spr = (PackedSprite)PreviousChatText.ImageGameObject.GetComponent("PackedSprite");
			if (PreviousChatText.FadeSpriteAnim != null)
			{
				PreviousChatText.FadeSpriteAnim.End();
				PreviousChatText.FadeSpriteAnim = null;
			}
			spr.SetColor(new Color(1.0f, 1.0f, 1.0f, 0));

			if (ChatText != null)
			{
				if (ChatText.FadeSpriteAnim != null)
				{
					ChatText.FadeSpriteAnim.End();
					ChatText.FadeSpriteAnim = null;
				}

				spr = (PackedSprite)ChatText.ImageGameObject.GetComponent("PackedSprite");
				spr.SetColor(new Color(1.0f, 1.0f, 1.0f, 1.0f));
			}
		}



		nameText.Text = string.Empty;
		nameText.Text = ChatText.Name;

		messageText.Text = string.Empty;
		messageText.Text = ChatText.Text;

		return -1;
	}

	/// <summary>
	/// Mirror of NextChatText. At least one entry now lies ahead, so the Next label goes back to
	/// "CHAT NEXT". The Previous button is disabled again on reaching 0.
	/// </summary>
	private void PreviousChatText()
	{
		ChatIndex--;

		if (ChatIndex == 0)
		{
			previousButton.controlIsEnabled = false;
		}

		Globals.SetGameObjectText(Admin.GameTextCore.GetText("CHAT NEXT"), "PanelChat", "ButtonNext", "uibutton");

		GameChatText PreviousChatText = ChatText;
		ChatText = (GameChatText)TextList[ChatIndex];

		//Check if we should do the fade
		if (PreviousChatText == null || (PreviousChatText != null && PreviousChatText.Filename != ChatText.Filename))
		{
			if (PreviousChatText != null && PreviousChatText.ImageGameObject != null)
			{
				PackedSprite spr = (PackedSprite)PreviousChatText.ImageGameObject.GetComponent("PackedSprite");

				if (PreviousChatText.FadeSpriteAnim != null)
				{
					PreviousChatText.FadeSpriteAnim.End();
					PreviousChatText.FadeSpriteAnim = null;
				}

				spr.SetColor(new Color(1.0f, 1.0f, 1.0f, 1.0f));
				PreviousChatText.FadeSpriteAnim = FadeSprite.Do(spr, EZAnimation.ANIM_MODE.To, new Color(1.0f, 1.0f, 1.0f, 0), new EZAnimation.Interpolator(EZAnimation.linear), IMAGE_FADE_LENGTH, 0f, null, null);
			}

			if (ChatText != null && ChatText.ImageGameObject != null)
			{
				PackedSprite spr = (PackedSprite)ChatText.ImageGameObject.GetComponent("PackedSprite");

				if (ChatText.FadeSpriteAnim != null)
				{
					ChatText.FadeSpriteAnim.End();
					ChatText.FadeSpriteAnim = null;
				}

				spr.SetColor(new Color(1.0f, 1.0f, 1.0f, 0));
				ChatText.FadeSpriteAnim = FadeSprite.Do(spr, EZAnimation.ANIM_MODE.To, Color.white, new EZAnimation.Interpolator(EZAnimation.linear), IMAGE_FADE_LENGTH, 0f, null, null);
			}
		}
		else if (PreviousChatText != null && PreviousChatText.ImageGameObject != null)
		{
			PackedSprite spr = (PackedSprite)PreviousChatText.ImageGameObject.GetComponent("PackedSprite");
			if (PreviousChatText.FadeSpriteAnim != null)
			{
				PreviousChatText.FadeSpriteAnim.End();
				PreviousChatText.FadeSpriteAnim = null;
			}
			spr.SetColor(new Color(1.0f, 1.0f, 1.0f, 0));

			if (ChatText != null)
			{
				if (ChatText.FadeSpriteAnim != null)
				{
					ChatText.FadeSpriteAnim.End();
					ChatText.FadeSpriteAnim = null;
				}

				spr = (PackedSprite)ChatText.ImageGameObject.GetComponent("PackedSprite");
				spr.SetColor(new Color(1.0f, 1.0f, 1.0f, 1.0f));
			}
		}


		nameText.Text = string.Empty;
		nameText.Text = ChatText.Name;

		messageText.Text = string.Empty;
		messageText.Text = ChatText.Text;
	}

	private void CreateChatMenu()
	{
	}
}

/// <summary>
/// One parsed dialogue entry plus the portrait instance and fade that belong to it at runtime.
/// </summary>
public class GameChatText
{
	public string Position = string.Empty;
	public string Name = string.Empty;
	public string Text = string.Empty;
	public string Filename = string.Empty;

	/// <summary>
	/// Stays null when Filename matches no portrait prefab.
	/// </summary>
	public GameObject ImageGameObject = null;
	/// <summary>
	/// Kept so the step methods can end this fade before starting another on the same sprite.
	/// </summary>
	public FadeSprite FadeSpriteAnim = null;
}
