/*
 * Handlers for the in-game menu panel's buttons. Resume dismisses the panel, clears
 * Admin.IsShowingMenu and puts back what opening the menu changed: on the hidden object screens it
 * starts a black fade and re-enables the scene's buttons and the icon of any object being placed,
 * on the minigames it starts a fade and re-enables ButtonMenu and, on minigame 7, ButtonReset.
 * Options and Help bring in their panels through the UIPanelManager found by name. Exit leaves for
 * the arcade screen in arcade mode, otherwise stores hints, saves, stops all sound and goes to the
 * title screen.
 */
using System.Collections;
using UnityEngine;

public class PanelGameMenuUI : MonoBehaviour 
{
	void ButtonResume()
	{
		UIPanelManager UIPanelManager = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
		UIPanelManager.Dismiss();
		Admin.IsShowingMenu = false;
		
		if (Application.loadedLevelName == Globals.UNITY_SCREEN_SCREENGAME || Application.loadedLevelName == Globals.UNITY_SCREEN_SCREENGAMEARCADE)
		{
			// undo HoSceneUI.ButtonMenu
			Globals.StartBlackBehindFade("BlackFadeObject", false, true, 2.1f, 0, 0.6f, 9, 1.0f, 0f);
			// The cast relies on Admin.CurrentScene being a HoScene on both game screens, as
			// ArcadeHoScene.Init sets it in arcade mode.
			HoScene hoScene = (HoScene)Admin.CurrentScene;
			hoScene.EnableGuiButtons();
			// placingHop is null when no object is being placed, so the icon is touched only when
			// one is.
			if (hoScene.placingHop != null)
				hoScene.placingHop.goHopIcon.active = true;
		}
		else
		{
			// undo the minigames' ButtonMenu
			Globals.StartBlackBehindFade("BlackFadeObject", false, true, 2.5f, 0.0f, 0.6f, 0, 1.0f, 0.0f);
			UIButton uiButton = (UIButton)GameObject.Find("ButtonMenu").GetComponent("UIButton");
			uiButton.controlIsEnabled = true;
			if (Application.loadedLevelName == Globals.UNITY_SCREEN_SCREENMINIGAME7)
			{
				// GameObject.Find returns null where there is no ButtonReset, so this lookup stays
				// behind the minigame 7 check.
				uiButton = (UIButton)GameObject.Find("ButtonReset").GetComponent("UIButton");
				uiButton.controlIsEnabled = true;
			}
		}
	}
	
	void ButtonOptions()
	{
		Globals.SetupOptionsPanel();
		UIPanelManager UIPanelManager = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
		UIPanelManager.BringIn("PanelOptions");
	}
	
	void ButtonHelp()
	{
		UIPanelManager UIPanelManager = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
		UIPanelManager.BringIn("PanelHelp");
	}
	
	public void ButtonExit()
	{
		// Cleared first so the arcade path, which returns early, also leaves the menu state off.
		Admin.IsShowingMenu = false;
		
		// arcade mode goes back to its own screen
		if (Application.loadedLevelName == Globals.UNITY_SCREEN_SCREENGAMEARCADE)
		{
			ScreenGameArcade screenGameArcade = (ScreenGameArcade)GameObject.Find("ScreenGameArcade").GetComponent("ScreenGameArcade");
			screenGameArcade.ButtonBack();
			return;
		}
		
		Admin.StoreHintValues();
		Globals.Save(false);
		Admin.SoundCore.StopEverything();
		// A fresh list naming only the title's material bundle replaces any earlier one before the
		// screen change.
		Admin.LoadAssets = new ArrayList();
		Admin.LoadAssets.Add("Textures/VideoFrameMainMenuMaterial.unity3d");
		Globals.LoadGotoScreen(Globals.UNITY_SCREEN_SCREENTITLE);
	}
}
