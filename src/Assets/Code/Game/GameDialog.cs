using UnityEngine;
using System.Collections;

/// <summary>
/// Builds one message box from a dialog text resource and parents it under UIPanelManager. Pressing
/// OK either fades out for 1 s or hides at once, and Hide then picks the next story step. Update
/// must be called every frame for the delay and the fade-out to finish.
/// </summary>
public class GameDialog {

  	private int DialogType = 0;
  	public string SaveDialogName = string.Empty; 
	public string DialogName = string.Empty;
	
	// Delay
	private Timer DelayTimer;
  	
  	// X, Y (if used)
	private float X = 0f;
	private float Y = 0f;
  	
  	// GameObjects
	public GameObject PanelMessageBox;
	
  	// Text and Images
	public ArrayList TextList = new ArrayList();
	public ArrayList ImageList = new ArrayList();
  	
  	// Buttons
	private UIButton TheButtonOK;

	// Fade
	private bool FadeToBlack = false;
	private Timer FadingToExit;
	
  	// If we clicked OK
	public bool HasPressedOK = false;

	// If we should open a minigame when Ok is clicked.
	public string OpenMinigameAfterwards = string.Empty;
	
	/// <summary>
	/// Nothing is set up here; Show supplies the name and the minigame, and SetupDialog reads the
	/// rest from the file.
	/// </summary>
	public GameDialog()
	{
	}

	/// <summary>
	/// Both timers are set to null before their action runs, so CreateDialog and Hide each fire
	/// once per timer, even if later frames keep calling Update.
	/// </summary>
	public void Update()
  	{
  		
  		// If a delay was setup and the delay is finished,
  		// and we need to create the dialog.
  		if ((DelayTimer != null))
  		{
  			// Update timer.
  			DelayTimer.Update();
  			
  			// If the timer is finished, create GUI.
  			if (DelayTimer.Finished)
  			{
  				DelayTimer = null;
  				CreateDialog();
  			}
  		}
  		
  		// If Fading to exit, and the fading is finished, close the dialog.
  		if (FadingToExit != null)
  		{
  			// Update timer.
  			FadingToExit.Update();
  			
  			// If the timer is finished, hide the dialog.
  			if (FadingToExit.Finished)
  			{
  				FadingToExit = null;
  				Hide();
  			}
  		}
  	}
  	
	/// <summary>
	/// HasPressedOK blocks repeated clicks from hiding or fading twice. Only Show resets it.
	/// </summary>
	public void ButtonOK()
	{
		// If pressed button is not pressed already.
		if (!HasPressedOK)
		{
			HasPressedOK = true;
			
			// If it should fade when OK is pressed.
			if ((FadeToBlack) && (FadingToExit == null))
			{
				// Fade to black, and hide dialog when fading is done.
				FadingToExit = new Timer(1f);
				FadingToExit.Start();
				Globals.FadeTextAlphaOnAll(PanelMessageBox, 1f, 0f, 0.5f, 0f, new EZAnimation.Interpolator(EZAnimation.linear));
				Globals.FadeSpriteAlphaOnAll(PanelMessageBox, 1f, 0f, 0.5f, 0f, new EZAnimation.Interpolator(EZAnimation.linear));
				Globals.FadeButtonAlphaOnAll(PanelMessageBox, 1f, 0f, 0.5f, 0f, new EZAnimation.Interpolator(EZAnimation.linear));
				Globals.StartBlackBehindFade("BlackFadeObject", false, true, 1f, 0, 0.6f, 0, 1f, 0f);
			}
			else // Hide dialog.
			{
				Hide();
			}
		}
	}
	
  	/// <summary>
  	/// Only a delay of exactly 0 builds the dialog now. Any other value, negative included, goes
  	/// through the timer and builds it on a later Update.
  	/// </summary>
  	public void Show(string dialog, string openMinigame, float delayTime)
  	{
  		// Reset.
  		HasPressedOK = false;
  		
  		// Minigame to open afterwards.
  		OpenMinigameAfterwards = openMinigame;
  		
  		// Store name.
  		DialogName = dialog;
  		
  		// If no delay.
  		if (delayTime == 0)
  		{
  			CreateDialog();
  		}
  		else // If there was a delay.
  		{
  			// Start delay.
  			DelayTimer = new Timer(delayTime);
  			DelayTimer.Start();
  		}
  	}
  	
  	/// <summary>
    /// Creates the dialog.
  	/// </summary>
  	public void CreateDialog()
  	{
  		// Setup the GUI.
  		SetupDialog();
  		
  		// UIPanelManager
		GameObject GameObjectPanelManager = GameObject.Find("UIPanelManager");
		// GameObject.Find returns null if the scene has no "UIPanelManager" object, and this line
		// then throws.
		UIPanelManager UIPanelManagerObject = (UIPanelManager)GameObjectPanelManager.GetComponent(typeof(UIPanelManager));
		
		// Name - PanelMessageBox, and add to panel manager.
		PanelMessageBox = (GameObject)Object.Instantiate(Admin.PanelMessageBox);
		PanelMessageBox.name = "PanelMessageBox";
		// The panel is created inside CreateDialog, after SetupDialog has run Clear, so an earlier
		// panel from this dialog is destroyed before the new one is parented.
		PanelMessageBox.transform.parent = UIPanelManagerObject.transform;
		
		// Get dialog script.
		MessageBoxUI MessageBoxUIObj = (MessageBoxUI)PanelMessageBox.transform.FindChild("MessageBoxUI").gameObject.GetComponent(typeof(MessageBoxUI));
		MessageBoxUIObj.gameDialog = this;
		
		// Buttons.
  		TheButtonOK = (UIButton)PanelMessageBox.transform.FindChild("ButtonOK").gameObject.GetComponent(typeof(UIButton));
  		
  		// Object creation.
  		CreateTextObjects(PanelMessageBox);
  		// These need the lists filled by SetupDialog above, and the children "TextLabels" and
  		// "Images" in the instantiated panel.
  		CreateImageObjects(PanelMessageBox);
  		
  		// Fade in.
		Globals.FadeTextAlphaOnAll(PanelMessageBox, 0f, 1f, 1f, 0f, new EZAnimation.Interpolator(EZAnimation.linear));
		Globals.FadeSpriteAlphaOnAll(PanelMessageBox, 0f, 1f, 1f, 0f, new EZAnimation.Interpolator(EZAnimation.linear));
		Globals.FadeButtonAlphaOnAll(PanelMessageBox, 0f, 1f, 1f, 0f, new EZAnimation.Interpolator(EZAnimation.linear));
		
		Admin.SoundCore.PlaySound(Admin.SoundCore.SoundOpenDialog);
	
		// Fade in.
		Globals.StartBlackBehindFade("BlackFadeObject", true, true, 1f, 0, 0.6f, 8, 1f, 0f);
		
		// Translate buttons.
		Globals.SetGameObjectText(Admin.GameTextCore.GetText("OK"), "PanelMessageBox", "ButtonOK", "uibutton");
		
		// Use layer 8.
		Globals.SetGameObjectAndChildrenLayer(PanelMessageBox.transform, 8);
  	}
  	
	/// <summary>
  	/// Clears the GUI.
  	/// </summary>
	private void Clear()
  	{
  		// If any text message is showing.
		if (PanelMessageBox != null)
		{
			// Hide dialog
			PanelMessageBox.SetActiveRecursively(false);
			// Clear assumes TheButtonOK is set whenever PanelMessageBox is. CreateDialog assigns
			// both together.
			TheButtonOK.controlIsEnabled = false;
			
			// Delete buttons
			TheButtonOK.Delete();
			TheButtonOK = null;
			
			// Destroy objects.
			GameObject.DestroyImmediate(PanelMessageBox);
			PanelMessageBox = null;
	
			// DestroyImmediate removes the panel before this rescan. A deferred Destroy would
			// leave it among the manager's children until the end of the frame.
			UIPanelManager aUIPanelManager = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent(typeof(UIPanelManager));
			aUIPanelManager.ScanChildren();
		}
	}
	
	/// <summary>
  	/// Hides the dialog.
  	/// </summary>
	private void Hide()
  	{
  		// Only outside arcade mode does this end by setting Admin.CurrentGameDialog to null.
  		// Arcade mode clears Admin.ArcadeHoScene.currentGameDialog instead.
  		Clear();
  		
  		// If it in game, go back to game if there's a story scene.
		if ((Application.loadedLevelName == "ScreenGame") || (Application.loadedLevelName == "ScreenGameArcade"))
		{
			// If Admin not arcade mode.
			if (!Admin.IsArcadeMode)
			{
				// Open minigame if set.
				if (OpenMinigameAfterwards != string.Empty)
				{
					Admin.ShowMinigame(OpenMinigameAfterwards);
				}
				else
				{
					// If finished dialog has already been shown, and not before.
					if (!Admin.ShowingAllCompletedDialog && !Admin.ShowingAllCompletedChat && !Admin.ShowingAllCompletedMinigame)
					{
						// The completion chain moves one step per closed dialog. Its first pass
						// goes to CheckAllFinishedScenes. After that, the all-completed chat, then
						// the all-completed minigame, each runs once because its flag is set. When
						// neither is left, the next scene starts.
						Admin.CheckAllFinishedScenes(null);
					}
					else if (!Admin.ShowingAllCompletedChat && (Admin.CurrentStoryScreen.AllCompletedChat != string.Empty))
					{
						Admin.ShowingAllCompletedChat = true;
						Admin.ShowChat(Admin.CurrentStoryScreen.AllCompletedChat, true);
					}
					else if (!Admin.ShowingAllCompletedMinigame && (Admin.CurrentStoryScreen.AllCompletedMinigame != string.Empty))
					{
						Admin.ShowingAllCompletedMinigame = true;
						Admin.ShowMinigame(Admin.CurrentStoryScreen.AllCompletedMinigame);
					}
					else // If the scene is done and load next one or goto victory.
					{	
						// Start the next scene!
						Admin.StartNextSceneFade();
					}
				}
				
				
				// Go back to the game.
				if (Admin.CurrentScene.hasShownStartDialog && !Admin.CurrentScene.hasShownStartChat && (Admin.CurrentStoryScreen.StartChat != string.Empty))
				{
					// This block runs after the branch above, whichever was taken. Setting
					// hasShownStartChat or hasShownStartMinigame limits each start chat or
					// minigame to once per scene.
					Admin.ShowChat(Admin.CurrentStoryScreen.StartChat, true);
					Admin.CurrentScene.hasShownStartChat = true;
				}
				else if (Admin.CurrentScene.hasShownStartDialog && !Admin.CurrentScene.hasShownStartChat && (Admin.CurrentHoScene != string.Empty) && (Admin.GetStoryHiddenObjectScene(Admin.CurrentHoScene).StartChat != string.Empty))
				{
					Admin.ShowChat(Admin.GetStoryHiddenObjectScene(Admin.CurrentHoScene).StartChat, true);
					Admin.CurrentScene.hasShownStartChat = true;
				}
				else if (Admin.CurrentScene.hasShownStartDialog && !Admin.CurrentScene.hasShownStartMinigame && (Admin.CurrentHoScene != string.Empty) && (Admin.GetStoryHiddenObjectScene(Admin.CurrentHoScene).StartMinigame != string.Empty))
				{
					Admin.ShowMinigame(Admin.GetStoryHiddenObjectScene(Admin.CurrentHoScene).StartMinigame);
					Admin.CurrentScene.hasShownStartMinigame = true;
				}
				
				// Reenable scene menu objects.
				if ((Admin.CurrentScene != null) && (Admin.CurrentGameChat == null))
				{
					Admin.CurrentScene.EnableGuiButtons();
				}
				
				// Stop dialog from showing more times, until started again.				
				Admin.CurrentGameDialog = null;
			}
			else // If Admin arcade mode.
			{
				// Throws if the arcade scene has no "ScreenGameArcade" object.
				ScreenGameArcade ArcadeScreen = (ScreenGameArcade)(GameObject.Find("ScreenGameArcade").GetComponent(typeof(ScreenGameArcade)));
				ArcadeScreen.ButtonBack();
				
				Admin.ArcadeHoScene.currentGameDialog = null;
			}
		}
		else // Not in game.
		{
			// Stop dialog from showing more times, until started again.
			Admin.CurrentGameDialog = null;
		}
	}
	

  	/// <summary>
  	/// Setup the dialog by reading text file.
  	/// </summary>
	public void SetupDialog()
	{	
		// First clear.
		Clear();
		
		// Clear initiate text list.
		TextList.Clear();
		ImageList.Clear();

  		// Open file and read information
  		string[] CutString = null;
  		string GameDialogLine = string.Empty;
  		
  		// Read from dialog text asset.  		
		TextAsset TextDialog = (TextAsset)Resources.Load("Data/dialogs/"+Globals.GetLanguageFolder()+DialogName);
		// Lines are split on "\r\n" only. A file saved with bare "\n" endings comes back as a
		// single line, and no section header matches it.
		CutString = TextDialog.text.Split(new string[] {"\r\n"}, System.StringSplitOptions.None);
		int i = 0;
		GameDialogLine = CutString[i];
		// The loop stops before the last line, so a header on the final line is never handled. For
		// example, with 3 lines the upper bound is 2, and only indices 0 and 1 are checked as
		// headers.
		while (i < CutString.GetUpperBound(0))
		{
			// Depending on which [BLAHBALH] information is found,
			// get lines.
			switch (GameDialogLine)
			{	
				// [DIALOG] needs exactly seven "key=value" lines in this order: X, Y, fade, type,
				// OK, yes, no. Keys are ignored, and only the text after the first '=' is read. A
				// line without '=' throws.
				case "[DIALOG]":
					// X
					i++;
					GameDialogLine = CutString[i];
					X = float.Parse(GameDialogLine.Split(new char[] {'='})[1]);
					
					// Y
					i++;
					GameDialogLine = CutString[i];
					Y = float.Parse(GameDialogLine.Split(new char[] {'='})[1]);
					
					// Fade.
					i++;
					GameDialogLine = CutString[i];
					string AFade = GameDialogLine.Split(new char[] {'='})[1];
					// Only the exact lowercase "true" turns on the fade-out. Any other value turns
					// it off.
					if (AFade == "true")
					{
						FadeToBlack = true;
					}
					else
					{
						FadeToBlack = false;
					}
					
					// DialogType
					i++;
					GameDialogLine = CutString[i];
					DialogType = int.Parse(GameDialogLine.Split(new char[] {'='})[1]);

					// If this text file requires menu buttons to be shown
					// Because here we know that it is a dialog menu.
					i++;
					GameDialogLine = CutString[i];
					string ShowOkButton = GameDialogLine.Split(new char[] {'='})[1];
					
					i++;
					GameDialogLine = CutString[i];
					string ShowYesButton = GameDialogLine.Split(new char[] {'='})[1];
					
					i++;
					GameDialogLine = CutString[i];
					string ShowNoButton = GameDialogLine.Split(new char[] {'='})[1];
				
					CreateDialogMenu((ShowOkButton == "true"), (ShowYesButton == "true"), (ShowNoButton == "true"));
					break;
				// [TEXT] needs X, Y, font, anchor and alignment lines, with anchor and alignment
				// as integer enum values. The text lines follow them.
				case "[TEXT]":
					GameDialogText AMenuText = new GameDialogText();
					
					// X
					i++;
					GameDialogLine = CutString[i];
					AMenuText.X = float.Parse(GameDialogLine.Split(new char[] {'='})[1]);
					
					// Y
					i++;
					GameDialogLine = CutString[i];
					AMenuText.Y = float.Parse(GameDialogLine.Split(new char[] {'='})[1]);
					
					// Font
					i++;
					GameDialogLine = CutString[i];
					AMenuText.Font = int.Parse(GameDialogLine.Split(new char[] {'='})[1]);
					
					// Anchor_Pos
					i++;
					GameDialogLine = CutString[i];
					AMenuText.Anchor = (SpriteText.Anchor_Pos)int.Parse(GameDialogLine.Split(new char[] {'='})[1]);
					
					// Alignment_Type
					i++;
					GameDialogLine = CutString[i];
					AMenuText.Alignment = (SpriteText.Alignment_Type)int.Parse(GameDialogLine.Split(new char[] {'='})[1]);

					// Read text lines until next [] found.
					i++;
					GameDialogLine = CutString[i];
					// The body ends at the next line starting with "[" or "#". For square brackets
					// in the text, write braces; they are converted to brackets below. A "#" line
					// matches no case in the switch, so it is skipped.
					while (!GameDialogLine.StartsWith("[") && !GameDialogLine.StartsWith("#"))
					{
						// Earlier line was added, and this line is not the last line in the textblock.
						if (AMenuText.Text != string.Empty)
						{
							// Lines are joined with "\r\n" so CreateTextObjects can split them
							// into one object each. Blank lines before the first text line are
							// dropped, because nothing has been added yet.
							AMenuText.Text = AMenuText.Text + "\r\n";
						}
						
						AMenuText.Text = AMenuText.Text + (GameDialogLine);
					
						i++;
						if (i > CutString.GetUpperBound(0))
						{
							// End of file ends the body. The empty line value keeps the outer loop
							// from reading past the array.
							GameDialogLine = string.Empty;
							break;
						}
						GameDialogLine = CutString[i];
					}
					
					// Take out the \r and \n on the end.
					while (AMenuText.Text.EndsWith("\r") || AMenuText.Text.EndsWith("\n"))
					{
						// Trailing blank lines are dropped. For example, "A\r\n\r\n" becomes "A".
						AMenuText.Text = AMenuText.Text.Remove(AMenuText.Text.Length - 1);
					}
					
					// Replace { } with \[ \]
					AMenuText.Text = AMenuText.Text.Replace("{", "[").Replace("}", "]");
					
					// Most go back one step.
					i--;
					
					// Add text to texlist.
					TextList.Add(AMenuText);
					// With the step back above, the outer i++ lands on the line that ended the
					// body, so a header right after the text is not skipped.
					break;
				// [IMAGE] needs X, Y and filename lines. CreateImageObjects matches the filename
				// in any case.
				case "[IMAGE]":
					GameDialogImage AMenuImage = new GameDialogImage();
					
					// X
					i++;
					GameDialogLine = CutString[i];
					AMenuImage.X = float.Parse(GameDialogLine.Split(new char[] {'='})[1]);
					
					// Y
					i++;
					GameDialogLine = CutString[i];
					AMenuImage.Y = float.Parse(GameDialogLine.Split(new char[] {'='})[1]);
					
					// Filename
					i++;
					GameDialogLine = CutString[i];
					AMenuImage.Filename = GameDialogLine.Split(new char[] {'='})[1];

					// Add dialog image to list.
					ImageList.Add(AMenuImage);
					break;
			}
			
			i++;
			
			// Out of bounds check.
			if (i <= CutString.GetUpperBound(0))
			{
				GameDialogLine = CutString[i];
			}
			else
			{
				// Break loop.
				GameDialogLine = string.Empty;
			}
		}
	}
	
  	private void CreateDialogMenu(bool okButton, bool yesButton, bool noButton)
  	{
		// Text objects created in CreateTextObjects.  		
    }
    
  	private void CreateTextObjects(GameObject parentObject)
  	{     		
  		GameObject TextLabels = parentObject.transform.FindChild("TextLabels").gameObject;
  		
  		// Loop through text list.  		
  		foreach (GameDialogText AGameDialogText in TextList)
  		{
  			// What font, one object has to be created for each line.
  			GameObject FontPrefab = null;
  			// Only font 0 has a prefab. Any other value skips the whole text block without
  			// creating objects.
  			switch (AGameDialogText.Font)
  			{
  				case 0:
  					FontPrefab = Admin.PrefabTextBookAntiqua32;
  					break;
  			}
  			
  			// Stop if there was a problem with font prefab.
  			if (FontPrefab == null)
  			{ continue; }
  			
  			// Split text by \r\n strings.
  			string[] FontPrefabTextLines = AGameDialogText.Text.Split(new string[] {"\r\n"}, System.StringSplitOptions.None);

  			// Yes create object for each line.
  			int CalcLineX = 0;
  			
  			// Anchor pos what aligned to midleft/topleft etc.
  			bool AnchorPosAlignedToMiddle = false;
  			bool AnchorPosAlignedToLower = false;
  			
  			// Middle anchors require height calculated first.
  			if ((AGameDialogText.Anchor == SpriteText.Anchor_Pos.Middle_Center) || (AGameDialogText.Anchor == SpriteText.Anchor_Pos.Middle_Left) || (AGameDialogText.Anchor == SpriteText.Anchor_Pos.Middle_Right))
  			{
  				AnchorPosAlignedToMiddle = true;
  			}
  			
  			// Lower anchors require height calculated first.
  			if ((AGameDialogText.Anchor == SpriteText.Anchor_Pos.Lower_Center) || (AGameDialogText.Anchor == SpriteText.Anchor_Pos.Lower_Left) || (AGameDialogText.Anchor == SpriteText.Anchor_Pos.Lower_Right))
  			{
  				AnchorPosAlignedToLower = true;
  			}

  			// Each line gets its own SpriteText object.
  			foreach (string AString in FontPrefabTextLines)
  			{
  				// Create object.
  				GameObject AObject = (GameObject)Object.Instantiate(FontPrefab);
				AObject.transform.parent = TextLabels.transform;
				AObject.layer = 8;
				
				// Texxt component.
				SpriteText TextComponent = (SpriteText)AObject.GetComponent(typeof(SpriteText));
				TextComponent.Text = AString;
				TextComponent.alignment = AGameDialogText.Alignment;
				TextComponent.anchor = AGameDialogText.Anchor;
				TextComponent.CalcSize();
				
				// Position.
				switch (Application.loadedLevelName)
				{
					case "ScreenGame":
					case "ScreenGameArcade":
						// MainCamera
						AObject.transform.position = Globals.GetScreenToWorldPointZoomMainCamera(Globals.GetOrientationX(AGameDialogText.X), Globals.GetOrientationY(AGameDialogText.Y), -1f, 0f, 0f, true);
						break;
					default:
						AObject.transform.position = Globals.GetScreenToWorldPoint(Globals.GetOrientationX(AGameDialogText.X), Globals.GetOrientationY(AGameDialogText.Y), -1f, 0f, 0f, true, true);
						break;
				}
				
				// Y offset depending on full text size.
				float FontYOffset = 0;
				// Lower anchors raise the first line so the last one sits at Y. Middle anchors
				// raise it by half the block height. With 3 lines and lineSpaceSize 20, lower puts
				// the lines at +40, +20 and 0, and middle puts them at +30, +10 and -10.
				if (AnchorPosAlignedToLower)
				{
					FontYOffset = FontPrefabTextLines.GetUpperBound(0) * TextComponent.lineSpaceSize;
				}
				if (AnchorPosAlignedToMiddle)
				{
					// Top to Center
					FontYOffset = (FontPrefabTextLines.GetUpperBound(0)+1) * TextComponent.lineSpaceSize / 2; // Both lower and upper;
				}
				
				//Rolling texts one written per line.
				FontYOffset += -(CalcLineX * TextComponent.lineSpaceSize);
				
				// Line Y.
				AObject.transform.position = new Vector3(AObject.transform.position.x, AObject.transform.position.y + FontYOffset, AObject.transform.position.z);
				
				// Object fine positioning.
				Globals.CutFloatDecimals(AObject, 0.2f);
				
				// Each line's object is tracked on its text block.
				AGameDialogText.TextGameObjects.Add(AObject);
				
				// Go down a line.
				CalcLineX++;
  			} // End foreach Text Line.
  		}
	}
	
	private void CreateImageObjects(GameObject parentObject)
	{  	
		GameObject Images = parentObject.transform.FindChild("Images").gameObject;
		
		// Loop through image list.
		foreach (GameDialogImage AGameDialogImage in ImageList)
		{
			// Switch depending on image filename.
			switch (AGameDialogImage.Filename.ToLower())
			{
				// The filename must be one of these names, in any case. With any other name,
				// ImageGameObject stays null.
				case "charactermary":
					AGameDialogImage.ImageGameObject = (GameObject)Object.Instantiate(Admin.PrefabImageCharacterMary);
					break;
				case "charactermarysmall":
					AGameDialogImage.ImageGameObject = (GameObject)Object.Instantiate(Admin.PrefabImageCharacterMarySmall);
					break;
				case "characteroldman":
					AGameDialogImage.ImageGameObject = (GameObject)Object.Instantiate(Admin.PrefabImageCharacterOldMan);
					break;
				case "charactercaptain":
					AGameDialogImage.ImageGameObject = (GameObject)Object.Instantiate(Admin.PrefabImageCharacterCaptain);
					break;
				case "charactercowboy":
					AGameDialogImage.ImageGameObject = (GameObject)Object.Instantiate(Admin.PrefabImageCharacterCowboy);
					break;
				case "characterghost":
					AGameDialogImage.ImageGameObject = (GameObject)Object.Instantiate(Admin.PrefabImageCharacterGhost);
					break;
				case "characterwizard":
					AGameDialogImage.ImageGameObject = (GameObject)Object.Instantiate(Admin.PrefabImageCharacterWizard);
					break;
				case "characterfather":
					AGameDialogImage.ImageGameObject = (GameObject)Object.Instantiate(Admin.PrefabImageCharacterFather);
					break;
				case "characterfathermask":
					AGameDialogImage.ImageGameObject = (GameObject)Object.Instantiate(Admin.PrefabImageCharacterFatherMask);
					break;
				case "dialogglobe":
					AGameDialogImage.ImageGameObject = (GameObject)Object.Instantiate(Admin.PrefabDialogImageGlobe);
					break;	
				default:
					break;			
			}
			
			// Parent and layer.
			AGameDialogImage.ImageGameObject.transform.parent = Images.transform;
			AGameDialogImage.ImageGameObject.layer = 8;
						
			// Position.
			switch (Application.loadedLevelName)
			{
				// In game screen we have a special Ortho Main Camera..
				case "ScreenGame":
				case "ScreenGameArcade":
					// Orthsize 1 and so on...
					AGameDialogImage.ImageGameObject.transform.position = Globals.GetScreenToWorldPointZoomMainCamera(Globals.GetOrientationX(AGameDialogImage.X), Globals.GetOrientationY(AGameDialogImage.Y), -1f, 0f, 0f, true);
					break;
				default:
					AGameDialogImage.ImageGameObject.transform.position = Globals.GetScreenToWorldPoint(Globals.GetOrientationX(AGameDialogImage.X), Globals.GetOrientationY(AGameDialogImage.Y), -1f, 0f, 0f, true, true);
					break;
			}
			
			// Set to whole value.
			AGameDialogImage.ImageGameObject.transform.position = new Vector3((int)AGameDialogImage.ImageGameObject.transform.position.x, (int)AGameDialogImage.ImageGameObject.transform.position.y, AGameDialogImage.ImageGameObject.transform.position.z);
			
			// Slight offset.
			AGameDialogImage.ImageGameObject.transform.position = new Vector3(AGameDialogImage.ImageGameObject.transform.position.x + 0.2f, AGameDialogImage.ImageGameObject.transform.position.y + 0.2f, AGameDialogImage.ImageGameObject.transform.position.z);
		}
    }
}
