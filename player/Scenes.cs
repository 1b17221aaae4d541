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
			case "ScreenMinigame2":
			case "ScreenMinigame3":
			case "ScreenMinigame5":
			case "ScreenMinigame6":
			case "ScreenMinigame7":
			case "ScreenMinigame8":
			case "ScreenMinigame9":
			case "ScreenMinigame10":
				Engine.Place("UIPanelManager", "UIPanelManager");
				break;
		}
	}
}
