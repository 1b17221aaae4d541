using System.Text.RegularExpressions;
using Xunit;

// A hidden-object scene through ScreenGame: the beach (story screen 3), entered by the warp zone, its start dialog
// closed. At the default camera a screen point is the world point + (480, 320).
public class HiddenObjectTest
{
	public static readonly string Beach = StoryTest.Warp(3) + "key Return\nwait 1.5\n";

	// anchor, two coins, hat, the shell once listed, then the map with its dialog, closed: the victory shows
	public const string BeachFound = "click 88 210\nclick 266 124\nclick 536 304\nclick 182 480\nwait 1.5\nclick 350 202\nclick 450 448\nwait 2\nkey Return\nwait 2\n";

	// a point of the picture with no object
	public const string Miss = "click 600 560\n";

	[Fact]
	public void ClickingAnObjectFindsItAMissFindsNothingAndTooManyMissesLockClicks()
	{
		using (Game game = new Game())
		{
			string[] dumps = StoryTest.Dumps(game.Run(Beach + "dump\n" + Miss + "click 88 210\nwait 3\ndump\n" + Miss + Miss + Miss + Miss + Miss
				+ "click 450 448\nwait 2\ndump\nwait 1.5\nclick 450 448\nwait 1.5\ndump\n"));
			Assert.Contains("anchor anchor (-392, -110", dumps[1]);
			Assert.Contains("SpriteText \"Anchor\"", dumps[1]);
			Assert.DoesNotContain("SpriteText \"Shell\"", dumps[1]);
			// found: gone from the picture and the list, whose fifth object moves in
			Assert.DoesNotContain("anchor anchor", dumps[2]);
			Assert.DoesNotContain("SpriteText \"Anchor\"", dumps[2]);
			Assert.Contains("SpriteText \"Shell\"", dumps[2]);
			Assert.DoesNotContain("GameTooManyClicks", dumps[2]);
			// five misses: the map's click is ignored while the sign shows
			Assert.Contains("GameTooManyClicks", dumps[3]);
			Assert.Contains("map map", dumps[3]);
			// then the map is found, with its own dialog
			Assert.DoesNotContain("GameTooManyClicks", dumps[4]);
			Assert.Contains("\"A torn map! It shows the harbour.\"", dumps[4]);
		}
	}

	[Fact]
	public void HintModeHintsTheChosenObjectAndRechargesForAMinute()
	{
		using (Game game = new Game())
		{
			string[] dumps = StoryTest.Dumps(game.Run(Beach + "press HoSceneUI.ButtonHint\nwait 0.1\ndump\ngui Hat\nwait 0.5\n"
				+ "focus off\nfocus on\nwait 1\ndump\nwait 56\ndump\nwait 4\ndump\n"));
			Assert.Contains("GUI: Anchor | 2 Coins | Hat | Map", dumps[1]);
			Assert.Contains("AnimParticleHint (-298, 160", dumps[2]);
			Assert.Contains("HintArrow (0, 0, 4) iTween", dumps[2]);
			Assert.Contains("ButtonHint (0, 0, 0) UIButton disabled", dumps[3]);
			Assert.Contains("ButtonHint (0, 0, 0) UIButton\n", dumps[4]);
		}
	}

	[Fact]
	public void AFinishedSceneOpensItsNeighbourAndIsEnteredAgainSilently()
	{
		using (Game game = new Game())
		{
			string[] dumps = StoryTest.Dumps(game.Run(Beach + BeachFound + "dump\nwait 4\ndump\n"
				+ "key Return\nwait 1.2\ndump\npress HoSceneUI.ButtonNavRight\nwait 3\ndump\npress HoSceneUI.ButtonNavLeft\nwait 3\ndump\n"));
			Assert.Contains("panel PanelVictory", dumps[1]);
			Assert.Contains("ParticleMinigameFinished", dumps[1]);
			// its open rule opens the harbour, with the harbour's open dialog
			Assert.Contains("\"The harbour is open now.\"", dumps[2]);
			Assert.Contains("ButtonNavRight (0, 0, 0) UIButton\n", dumps[3]);
			Assert.DoesNotContain("ButtonNavRightGlow (0, 0, 0) PackedSprite alpha 0\n", dumps[3]);
			Assert.Contains("HoScene harbour", dumps[4]);
			Assert.Contains("HoScene beach", dumps[5]);
			Assert.Contains("panel none", dumps[5]);
			Assert.DoesNotContain("ParticleMinigameFinished", dumps[5]);
			Assert.DoesNotContain("PanelMessageBox", dumps[5]);
		}
	}

	[Fact]
	public void TheMenuPausesTheSceneOffersOptionsAndHelpAndExitsToTheTitle()
	{
		using (Game game = new Game())
		{
			string[] dumps = StoryTest.Dumps(game.Run(Beach + "press HoSceneUI.ButtonMenu\nwait 1\nclick 88 210\nwait 1\ndump\n"
				+ "press PanelGameMenuUI.ButtonOptions\ndump\npress PanelOptionsUI.ButtonOK\npress PanelGameMenuUI.ButtonHelp\ndump\n"
				+ "press PanelHelpUI.ButtonOK\npress PanelGameMenuUI.ButtonResume\nwait 1.5\nclick 88 210\nwait 1.5\ndump\n"
				+ "key Menu\nwait 0.5\ndump\npress PanelGameMenuUI.ButtonExit\nwait 3\ndump\n"));
			Assert.Contains("panel PanelGameMenu", dumps[1]);
			Assert.Contains("anchor anchor", dumps[1]);
			Assert.Contains("ButtonHint (0, 0, 0) UIButton disabled", dumps[1]);
			Assert.Contains("panel PanelOptions", dumps[2]);
			Assert.Contains("panel PanelHelp", dumps[3]);
			Assert.Contains("panel none", dumps[4]);
			Assert.DoesNotContain("anchor anchor", dumps[4]);
			Assert.Contains("panel PanelGameMenu", dumps[5]);
			Assert.StartsWith("ScreenTitle", dumps[6]);
		}
	}

	[Fact]
	public void QuittingMidSceneAndPlayingAgainContinuesWithTheObjectsFound()
	{
		using (Game game = new Game())
		{
			game.Run(Beach + "click 88 210\nwait 1.5\nquit\n");
			// then the rest, quitting while the map's dialog shows: the scene is not finished yet
			string[] dumps = StoryTest.Dumps(game.Run(StoryTest.Title + "press ScreenTitleUI.ButtonPlay\nwait 4\ndump\n"
				+ "click 266 124\nclick 536 304\nclick 182 480\nwait 1.5\nclick 350 202\nclick 450 448\nwait 2\nquit\n"));
			Assert.Contains("HoScene beach", dumps[1]);
			Assert.Contains("coins coin1", dumps[1]);
			Assert.DoesNotContain("anchor anchor", dumps[1]);
			Assert.DoesNotContain("SpriteText \"Anchor\"", dumps[1]);
			Assert.DoesNotContain("PanelMessageBox", dumps[1]);
			// the dialog again, closed: the victory and the scene's end, which opens the harbour
			dumps = StoryTest.Dumps(game.Run(StoryTest.Title + "press ScreenTitleUI.ButtonPlay\nwait 4\nkey Return\nwait 2\ndump\nwait 4\ndump\n"));
			Assert.Contains("panel PanelVictory", dumps[1]);
			Assert.Contains("\"The harbour is open now.\"", dumps[2]);
		}
	}

	[Fact]
	public void PinchZoomsAndDragMovesTheSceneCameraWithinItsBounds()
	{
		using (Game game = new Game())
		{
			string[] dumps = StoryTest.Dumps(game.Run(Beach + "pinch -500\ndump\ndrag 600 300 500 250\ndump\n"
				+ "press HoSceneUI.ButtonMenu\ndrag 600 300 500 250\ndump\n"));
			// zoomed out to the widest, the camera is held in the narrowed bounds
			Assert.Contains("ZoomControl (-17, 28, -10)", dumps[1]);
			string moved = Regex.Match(dumps[2], "ZoomControl \\(-17, [0-9.]+, -10\\)").Value;
			Assert.NotEqual(string.Empty, moved);
			Assert.NotEqual("ZoomControl (-17, 28, -10)", moved);
			// not while the menu shows
			Assert.Contains(moved, dumps[3]);
		}
	}
}
