// The scenes the levels would hold (they are not in the project): besides the object named after the level
// (carrying the script of that name) and the main camera, the objects each level places, and the Inspector
// values no blank placeholder can stand for. Add a level's objects here.
using UnityEngine;

static class Scenes
{
	public static void Hook()
	{
		Engine.BuildScene = Build;
		Engine.PrefabHolders.Add("GameStart");	// its GameObject fields are prefabs that Admin keeps
	}

	static void Build(string level)
	{
		if (Admin.PrefabPanelOptions != null)	// the panel prefabs carry their handlers (added once)
		{
			Admin.PrefabPanelOptions.GetComponent(typeof(PanelOptionsUI));
			Admin.PrefabPanelCredits.GetComponent(typeof(PanelCreditsUI));
			Admin.PrefabPanelHelp.GetComponent(typeof(PanelHelpUI));
			Admin.PrefabPanelGameMenu.transform.FindChild("PanelGameMenuUI").GetComponent(typeof(PanelGameMenuUI));
		}
		switch (level)
		{
			case "GameStart":
				Engine.Place("SoundCore", "SoundCore");
				Engine.Place("NorvitiaNetwork", "NorvitiaNetwork");
				break;
			case "ScreenTitle":
				ScreenTitleUI ui = (ScreenTitleUI)Engine.Place("ScreenTitleUI", "ScreenTitleUI").GetComponent(typeof(ScreenTitleUI));
				Transform players = Engine.Place("UIPanelManager", "UIPanelManager").transform.FindChild("PanelPlayers");
				ui.Players = new GameObject[6];
				for (int i = 0; i < 6; i++)
				{
					ui.Players[i] = players.FindChild("Player" + (i + 1)).gameObject;
					ui.Players[i].GetComponent("UIRadioBtn");
				}
				break;
			case "ScreenGame":
			case "ScreenGameArcade":
				Engine.Place("HoSceneUI", "HoSceneUI");
				Engine.Place("UIPanelManager", "UIPanelManager");
				Engine.Place("ZoomControl", "Camera", "ZoomControl");
				Engine.Place("ZoomMainCamera", "Camera", "ZoomMainCamera");
				break;
			case "ScreenChat":
				Engine.Place("UIPanelManager", "UIPanelManager");
				break;
			case "ScreenMinigame3":	// the 24 objects to pick, 6 x 4
				for (int i = 0; i < 24; i++)
					Engine.Place("Riddle" + (i + 1).ToString("00")).transform.position = new Vector3(140f * (i % 6) - 350f, 180f - 120f * (i / 6), 0f);
				goto case "ScreenMinigame2";
			case "ScreenMinigame5":	// six rings round the centre, Circle6 the smallest
				for (int i = 1; i <= 6; i++)
					((Sprite)Engine.Place("Circle" + i, "Sprite").GetComponent(typeof(Sprite))).width = 100f * (7 - i);
				goto case "ScreenMinigame2";
			case "ScreenMinigame2":
			case "ScreenMinigame6":
			case "ScreenMinigame7":
			case "ScreenMinigame8":
			case "ScreenMinigame9":
			case "ScreenMinigame10":
				Engine.Place("UIPanelManager", "UIPanelManager");
				// the menu's object (found by name for Escape) with the panels' button scripts, and the Skip button shown after 60 s
				Engine.Place("PanelGameMenuUI", "PanelGameMenuUI", "PanelOptionsUI", "PanelHelpUI", "PanelCreditsUI");
				Component screen = GameObject.Find(level).GetComponent(level);
				screen.GetType().GetField("GoSkipButton").SetValue(screen, Engine.Place("PanelMain").transform.FindChild("ButtonSkip").gameObject);
				break;
		}
	}
}
