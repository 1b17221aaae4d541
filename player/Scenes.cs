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

	// the child at that path (names split by '/'), made blank where absent
	static Transform At(Transform parent, string path)
	{
		foreach (string name in path.Split('/'))
			parent = parent.FindChild(name);
		return parent;
	}

	static void Build(string level)
	{
		if (Admin.PrefabPanelOptions != null)	// the panel prefabs carry their handlers (added once)
		{
			Admin.PrefabPanelOptions.GetComponent(typeof(PanelOptionsUI));
			Admin.PrefabPanelCredits.GetComponent(typeof(PanelCreditsUI));
			Admin.PrefabPanelHelp.GetComponent(typeof(PanelHelpUI));
			Admin.PrefabPanelGameMenu.transform.FindChild("PanelGameMenuUI").GetComponent(typeof(PanelGameMenuUI));
			// and hold what the code finds in them by name
			foreach (string name in new[] { "CaptionMusic", "CaptionSound", "CheckBoxMusic", "CheckBoxSound", "SliderMusic", "SliderSound" })
				Admin.PrefabPanelOptions.transform.FindChild(name);
			foreach (string name in new[] { "Titles", "CreatedBy", "Others" })
				Admin.PrefabPanelCredits.transform.FindChild(name);
		}
		switch (level)
		{
			case "GameStart":
				Engine.Place("SoundCore", "SoundCore");
				Engine.Place("NorvitiaNetwork", "NorvitiaNetwork");
				break;
			case "ScreenTitle":
				ScreenTitleUI ui = (ScreenTitleUI)Engine.Place("ScreenTitleUI", "ScreenTitleUI").GetComponent(typeof(ScreenTitleUI));
				ScreenTitle title = (ScreenTitle)GameObject.Find("ScreenTitle").GetComponent(typeof(ScreenTitle));
				// the panels (hidden until brought in) with what the code finds in them by name
				Transform panels = Engine.Place("UIPanelManager", "UIPanelManager").transform;
				Transform players = At(panels, "PanelPlayers");
				foreach (string path in new[] { "PanelPlayers/ButtonsPlayers", "PanelName/NameTextField", "PanelName/ButtonsName", "PanelMessageBoxOK/ButtonsMessageBoxOK", "PanelMessageBoxYesNo/ButtonsMessageBoxYesNo" })
					At(panels, path);
				ui.PanelMessageBoxNameLabel = At(panels, "PanelName/Label").gameObject;
				ui.PanelMessageBoxOKLabel = At(panels, "PanelMessageBoxOK/Label").gameObject;
				ui.PanelMessageBoxYesNoLabel = At(panels, "PanelMessageBoxYesNo/Label").gameObject;
				// the Arcade button and its area (world units) where pointing shows its tooltip
				At(panels, "PanelMain/ButtonArcadeMode").position = new Vector3(0f, -60f, 0f);
				title.TextTooltipArcadeMode = (SpriteText)At(panels, "PanelMain/ButtonArcadeMode/Tooltip").GetComponent(typeof(SpriteText));
				title.RectTooltipArcadeMode = new Rect(-100f, -90f, 200f, 60f);
				(title.GoSurveyBuild = title.transform.FindChild("GoSurveyBuild").gameObject).active = false;	// shown by the survey build only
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
				ScreenChat chat = (ScreenChat)GameObject.Find(level).GetComponent(level);
				foreach (System.Reflection.FieldInfo f in typeof(ScreenChat).GetFields())	// the backgrounds start hidden; Start shows the chat's
					if (f.Name.StartsWith("Background"))
					{
						GameObject background = Engine.Place(f.Name);
						background.active = false;
						f.SetValue(chat, background);
					}
				break;
			case "ScreenBackground":	// each card's objects in the group the screen shows for it; the credits scroll with GoEnding
				ScreenBackground cards = (ScreenBackground)GameObject.Find(level).GetComponent(level);
				foreach (System.Reflection.FieldInfo f in typeof(ScreenBackground).GetFields())
					if (f.FieldType != typeof(Material))
					{
						string group = f.Name.StartsWith("SpriteIntro") || f.Name == "GoIntroSubtitleText" ? "GoIntroObjects/" : f.Name == "GoChapterText" || f.Name == "GoSubtitleText" ? "GoChapter/" : f.Name == "GoTextText" ? "GoText/" : string.Empty;
						GameObject go = At(cards.transform, group + f.Name).gameObject;
						f.SetValue(cards, f.FieldType == typeof(GameObject) ? (object)go : go.GetComponent(f.FieldType));
					}
				At(cards.transform, "GoEnding/PanelEnding");
				break;
			case "ScreenMinigame3":	// the 24 objects to pick, 6 x 4
				for (int i = 0; i < 24; i++)
					Engine.Place("Riddle" + (i + 1).ToString("00")).transform.position = new Vector3(140f * (i % 6) - 350f, 180f - 120f * (i / 6), 0f);
				goto case "ScreenMinigame2";
			case "ScreenMinigame5":	// six rings round the centre, Circle6 the smallest
				for (int i = 1; i <= 6; i++)
					((Sprite)Engine.Place("Circle" + i, "Sprite").GetComponent(typeof(Sprite))).width = 100f * (7 - i);
				goto case "ScreenMinigame2";
			case "ScreenMinigame10":	// the arrows round the 4 x 4 grid: above and below each column, left and right of each row
				for (int i = 0; i < 4; i++)
				{
					Engine.Place("ArrowUp" + (i + 1)).transform.position = new Vector3(150f * i - 226f, 122f, 0f);
					Engine.Place("ArrowDown" + (i + 1)).transform.position = new Vector3(150f * i - 226f, -278f, 0f);
					Engine.Place("ArrowLeft" + (i + 1)).transform.position = new Vector3(-376f, 42f - 80f * i, 0f);
					Engine.Place("ArrowRight" + (i + 1)).transform.position = new Vector3(374f, 42f - 80f * i, 0f);
				}
				goto case "ScreenMinigame2";
			case "ScreenMinigame7":	// three big jars in the middle, the ten small ones in a column on each side
				for (int i = 1; i <= 3; i++)
					Engine.Place("Big" + i).transform.position = new Vector3(220f * i - 440f, 0f, 6f);
				for (int i = 0; i < 10; i++)
					Engine.Place("Small" + (i + 1)).transform.position = new Vector3(i < 5 ? -420f : 420f, 240f - 120f * (i % 5), 5f);
				goto case "ScreenMinigame2";
			case "ScreenMinigame8":	// the 70 tiles, 10 x 7, where the screen takes them to be
				for (int i = 0; i < 70; i++)
					Engine.Place("M8-" + (i + 1).ToString("00")).transform.position = new Vector3(64f * (i % 10) - 282f, 195f - 64f * (i / 10), 4f);
				GameObject image = Engine.Place("Image");	// the full picture, shown once solved
				image.active = false;
				((ScreenMinigame8)GameObject.Find(level).GetComponent(level)).Image = image;
				goto case "ScreenMinigame2";
			case "ScreenMinigame2":
			case "ScreenMinigame6":
			case "ScreenMinigame9":
				Engine.Place("UIPanelManager", "UIPanelManager");
				if (level != "ScreenMinigame7")	// Reset is M7's, Instructions M2's and M7's
					Engine.Absent.Add("ButtonReset");
				if (level != "ScreenMinigame2" && level != "ScreenMinigame7")
					Engine.Absent.Add("ButtonInstructions");
				// the Skip button, shown after 60 s
				Component screen = GameObject.Find(level).GetComponent(level);
				screen.GetType().GetField("GoSkipButton").SetValue(screen, Engine.Place("PanelMain").transform.FindChild("ButtonSkip").gameObject);
				break;
		}
	}
}
