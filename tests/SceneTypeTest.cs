/*
 * Each test builds one script of newline-separated waits, clicks, presses, keys and dumps, runs it
 * in a fresh Game and checks the dumps that StoryTest.Dumps cuts out of the output. Cave and
 * Tavern open story screens 5 and 9 through the warp and each serves two tests. Click coordinates
 * map to dumped positions by subtracting 480 and 320, so a click at 428 496 lands on (-52, 176).
 */
using Xunit;

// The hidden-object scene types other than normal, each played to its end from the warp zone with one wrong click.
public class SceneTypeTest
{
	static readonly string Cave = StoryTest.Warp(5) + "key Return\nwait 1.5\n";
	/// <summary>
	/// Clicks at x 100 and 560 land on (-380, 150) and (80, 150), where the dark-cave test expects
	/// its two torches.
	/// </summary>
	const string CaveTorches = "click 100 470\nclick 560 470\nwait 0.5\n";
	static readonly string Tavern = StoryTest.Warp(9) + "key Return\nwait 1.5\n";

	[Fact]
	public void SplitSceneFindsADifferenceOnEitherHalfAndEndsTheScreen()
	{
		using (Game game = new Game())
		{
			string output = game.Run(HiddenObjectTest.Beach + HiddenObjectTest.BeachFound + "wait 4\nkey Return\nwait 1.5\n"
				+ "press HoSceneUI.ButtonNavRight\nwait 3\nclick 428 496\nclick 600 300\nwait 1.5\ndump\n"
				+ "press HoSceneUI.ButtonHint\nwait 0.5\ndump\nclick 270 540\nclick 424 174\nclick 250 406\nwait 2\ndump\n"
				+ "wait 4\ndump\nkey Return\nwait 5\n");
			string[] dumps = StoryTest.Dumps(output);
			// the lantern, clicked on the right half: crossed out on both
			Assert.Contains("GameSplitCrosshair (-382, 176", dumps[1]);
			// The right half sits 330 px right of the left, so the lantern at -52 is also crossed
			// out at -382.
			Assert.Contains("GameSplitCrosshair (-52, 176", dumps[1]);
			Assert.Contains("lantern lantern", dumps[1]);
			Assert.DoesNotContain("SpriteText \"Lantern\"", dumps[1]);
			// The hint picks one of the three differences left. The clicks at 270 540, 424 174 and
			// 250 406 find all three; the last is on the left half at -230, the match of 100 on
			// the right.
			Assert.Matches("AnimParticleHint \\((-210, 220|-56, -146|100, 86)", dumps[2]);
			Assert.Contains("panel PanelVictory", dumps[3]);
			// the screen's all-completed dialog, then the next story screen
			Assert.Contains("\"The map points to a cave\"", dumps[4]);
			// No dump follows the last Return, so the next screen shows only as a level line in
			// the whole output.
			Assert.Contains("Level: ScreenMinigame2", output);
		}
	}

	[Fact]
	public void DarkTreasureCaveFindsNothingUntilItsTorchesAreLit()
	{
		using (Game game = new Game())
		{
			string[] dumps = StoryTest.Dumps(game.Run(Cave + "click 332 176\nwait 1.5\ndump\n" + CaveTorches + "dump\n"
				+ "click 332 176\nclick 140 220\nclick 510 308\nclick 576 120\nwait 2\ndump\n"));
			// Before the torches are lit, the chest click draws only a crosshair, the chest stays
			// listed and the hint is off.
			Assert.Contains("GameDarkTreasureCrosshair", dumps[1]);
			Assert.Contains("chest chest", dumps[1]);
			Assert.Contains("ButtonHint (0, 0, 0) UIButton disabled", dumps[1]);
			Assert.Contains("AnimParticleTorch (-380, 150", dumps[2]);
			Assert.Contains("AnimParticleTorch (80, 150", dumps[2]);
			Assert.DoesNotContain("GameDarkTreasureCrosshair", dumps[2]);
			// The newline right after UIButton shows that the hint button no longer carries
			// disabled.
			Assert.Contains("ButtonHint (0, 0, 0) UIButton\n", dumps[2]);
			// the chest opened the ghost ship above
			Assert.Contains("panel PanelVictory", dumps[3]);
			Assert.Contains("ButtonNavUp (0, 0, 0) UIButton", dumps[3]);
		}
	}

	[Fact]
	public void ShadowSceneListsIconsAndTheScreenEndsThroughItsChat()
	{
		using (Game game = new Game())
		{
			string output = game.Run(Cave + CaveTorches + "click 332 176\nwait 2\npress HoSceneUI.ButtonNavUp\nwait 3\ndump\n"
				+ HiddenObjectTest.Miss + "click 120 498\nwait 1.5\ndump\nclick 332 338\nclick 524 180\nclick 214 126\nclick 614 226\nwait 5\ndump\n"
				+ "key Return\nwait 1.5\npress HoSceneUI.ButtonNavDown\nwait 3\nclick 140 220\nclick 510 308\nclick 576 120\nwait 6\ndump\n"
				+ "press ChatUI.ButtonSkip\nwait 5\n");
			string[] dumps = StoryTest.Dumps(output);
			Assert.Contains("HoScene ghostship", dumps[1]);
			Assert.Contains("Icon bell bell (315, 240", dumps[1]);
			Assert.Contains("Icon cannonballs ball2", dumps[1]);
			Assert.DoesNotContain("FontHudObjects", dumps[1]);
			Assert.DoesNotContain("    bell bell", dumps[2]);
			// The bell found by the click at 120 498 leaves both the scene and the icon list,
			// while the wheel is still to be found.
			Assert.DoesNotContain("Icon bell bell", dumps[2]);
			Assert.Contains("    wheel wheel", dumps[2]);
			Assert.Contains("\"The ghost is gone.\"", dumps[3]);
			// back in the cave, finished too: the screen's all-completed chat, skipped: the next story screen
			Assert.Contains("\"[#000000]Who dares to board my ship?\"", dumps[4]);
			Assert.Contains("Level: ScreenMinigame3", output);
		}
	}

	[Fact]
	public void PlaceScenePutsEachIconBackWhereItBelongs()
	{
		using (Game game = new Game())
		{
			// A click at 795 560 picks up the icon at (315, 240). The click at 300 300 drops it
			// where nothing belongs, and the click at 532 440 reaches (52, 120), the bottle's
			// place.
			string[] dumps = StoryTest.Dumps(game.Run(Tavern + "click 795 560\nclick 300 300\nwait 0.2\ndump\n"
				+ "click 795 560\npress HoSceneUI.ButtonMenu\nwait 0.5\ndump\npress PanelGameMenuUI.ButtonResume\nwait 1\n"
				+ "click 532 440\nwait 1.5\ndump\nclick 795 560\nclick 312 452\nwait 1.5\nclick 795 560\nclick 218 300\nwait 1.5\n"
				+ "click 795 560\nclick 446 350\nwait 2\ndump\n"));
			// dropped in the wrong place: back in the list
			Assert.Contains("Icon bottle bottle (315, 240", dumps[1]);
			Assert.Contains("bottle bottle (52, 120, 8) Sprite alpha 0\n", dumps[1]);
			// the icon in hand hides while the menu shows
			Assert.DoesNotContain("Icon bottle", dumps[2]);
			Assert.Contains("bottle bottle (52, 120, 8) Sprite\n", dumps[3]);
			Assert.Contains("Icon candlestick candlestick (315, 240", dumps[3]);
			Assert.Contains("panel PanelVictory", dumps[4]);
			// The last drop, at 446 350, that is (-34, 30), shows the plate and ends the scene.
			Assert.Contains("plate plate (-34, 30, 8) Sprite\n", dumps[4]);
		}
	}

	[Fact]
	public void RiddleSceneAsksOneRiddleAtATime()
	{
		using (Game game = new Game())
		{
			string[] dumps = StoryTest.Dumps(game.Run(Tavern + "press HoSceneUI.ButtonNavLeft\nwait 3\nclick 324 302\nwait 1\ndump\n"
				+ "click 120 160\nwait 1\ndump\nclick 324 302\nclick 532 486\nclick 214 476\nwait 2\ndump\n"));
			// the book is not the answer to the first riddle
			Assert.Contains("BottomMessage (-150, -290, 5) SpriteText \"I open what is locked,\\nyet I have no hands.\"", dumps[1]);
			// The click at 324 302 leaves the book in the scene; after the key is found, the same
			// click answers the second riddle.
			Assert.Contains("    book book", dumps[1]);
			Assert.DoesNotContain("    key key", dumps[2]);
			Assert.Contains("\"I have many leaves\\nbut I am not a tree.\"", dumps[2]);
			Assert.Contains("panel PanelVictory", dumps[3]);
		}
	}
}
