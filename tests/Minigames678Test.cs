// Minigames 6 (light path), 7 (jars) and 8 (tiles), each reached from its story entry through the title's warp
// zone, solved by play with one wrong move, then the victory panel and the next story screen.
using System.Text.RegularExpressions;
using Xunit;

public class Minigames678Test
{
	[Fact]
	public void LightLedToTheExitWithoutASoldierSolvesMinigame6()
	{
		// levels/m6-01: the first turn of row 3's first tile lights the soldier below it (wrong), two more lead on;
		// row 2 turned towards its soldier, row 3 to the exit: lit, but not won until row 2 is turned off the soldier
		using (Game game = new Game())
		{
			// Start(10) warps to story screen 10. 261 320 is row 3's first tile, and its
			// neighbours follow 73 px apart at 334, 407 and so on.
			string[] dumps = StoryTest.Dumps(game.Run(MinigamesTest.Start(10) + "click 261 320\nwait 0.3\ndump\n"
				+ "click 334 393\nclick 407 393\nclick 480 393\nclick 553 393\n"
				+ "click 261 320\nwait 0.3\nclick 261 320\nclick 334 320\nclick 480 320\nwait 0.3\nclick 480 320\nhold 626 320 0.6\nclick 699 320\nwait 0.5\ndump\n"
				+ "click 334 393\nwait 1\ndump\nwait 10\ndump\n"));
			Assert.Contains("M6-04-SoldierOn", dumps[1]);
			Assert.Contains("M6-03-02On (-218.5, -0.22, 3.5)\n    M6-03-02OnMO (", dumps[1]);	// the pointer rests on it: it glows
			Assert.Contains("panel none", dumps[2]);
			Assert.Contains("M6-00-ExitOn", dumps[2]);
			Assert.Contains("M6-52-SoldierOn", dumps[2]);
			Assert.Contains("panel PanelVictory", dumps[3]);
			Assert.Contains("M6-00-ExitOn", dumps[3]);
			Assert.DoesNotContain("SoldierOn", dumps[3]);
			Assert.StartsWith("ScreenMinigame7", dumps[4]);
		}
	}

	// small jar N (two columns of five beside the big jars) poured into big jar B
	static string Pour(int small, int big)
	{
		// Small jars 1-5 sit at x 60 and jars 6-10 at x 900, each column running down from y 560
		// in steps of 120, so jar 7 is at 900 440. Big jar B is at x 40 + 220 B, so jar 3 is at
		// 700.
		return "drag " + (small <= 5 ? 60 : 900) + " " + (560 - 120 * ((small - 1) % 5)) + " " + (40 + 220 * big) + " 320\nwait 0.6\n";
	}

	[Fact]
	public void EveryJarFilledToItsMarkSolvesMinigame7()
	{
		// all ten poured wrong (0.55, 0.45, 0.80): the reset message, Reset; then 0.30 + 0.05 + 0.05 must count as 0.40
		using (Game game = new Game())
		{
			string[] dumps = StoryTest.Dumps(game.Run(MinigamesTest.Start(11) + "press ScreenMinigame7.ButtonInstructions\nwait 1\npress MessageBoxUI.ButtonOK\nwait 2\ndump\n"
				+ Pour(1, 1) + Pour(2, 1) + Pour(3, 2) + Pour(4, 2) + Pour(5, 2) + Pour(6, 2) + Pour(7, 3) + Pour(8, 3) + Pour(9, 3) + Pour(10, 3)
				+ "wait 1\ndump\npress MessageBoxUI.ButtonOK\nwait 1\npress ScreenMinigame7.ButtonReset\nwait 1\ndump\n"
				+ Pour(1, 1) + Pour(4, 1) + Pour(8, 1) + Pour(2, 2) + Pour(10, 2) + Pour(9, 2) + Pour(3, 2) + Pour(7, 3) + Pour(5, 3) + Pour(6, 3)
				+ "wait 1\ndump\nwait 10\ndump\n"));
			// OK on the Instructions and on the reset message takes the dialog's backdrop away
			Assert.Contains("BlackFadeObject (0, 0, 1) Sprite alpha 0\n", dumps[1]);
			Assert.Contains("PanelMessageBox", dumps[2]);
			// There is one NotCorrect per big jar, so all three must fail before the reset message
			// shows.
			Assert.Equal(3, Regex.Matches(dumps[2], " NotCorrect ").Count);
			Assert.Contains("Small10 (420, -240, 5)", dumps[3]);
			Assert.Contains("BlackFadeObject (0, 0, 1) Sprite alpha 0\n", dumps[3]);
			Assert.Contains("panel PanelVictory", dumps[4]);
			Assert.Equal(3, Regex.Matches(dumps[4], " Correct ").Count);
			Assert.StartsWith("ScreenMinigame8", dumps[5]);
		}
	}

	[Fact]
	public void EveryTileTurnedUprightSolvesMinigame8()
	{
		// the tiles' turns as the dump shows them (the same in both runs: the tests' random seed is fixed)
		Dictionary<string, int> turns = new Dictionary<string, int>();
		// A tile's click is its dump position + (480, 320), and its turns are rot / 90, or 0 when
		// no rot is shown. The click is the key, so each tile must sit at its own point.
		using (Game game = new Game())
			foreach (Match m in Regex.Matches(StoryTest.Dumps(game.Run(MinigamesTest.Start(12) + "dump\n"))[1], @"(M8-\d\d) \((-?[\d.]+), (-?[\d.]+), [^)]*\)(?: rot (\d+))?"))
				turns["click " + (float.Parse(m.Groups[2].Value) + 480) + " " + (float.Parse(m.Groups[3].Value) + 320) + "\n"] = m.Groups[4].Success ? int.Parse(m.Groups[4].Value) / 90 : 0;
		// All 70 tiles must match the pattern, or some would never be clicked.
		Assert.Equal(70, turns.Count);
		// M8-01 turned one step too far (wrong), then three more; the others by rounds of one turn
		string first = turns.Keys.First();
		// The first tile is clicked turns + 1 times for the wrong move. The rounds below then give
		// it 3 more, so it gets turns + 4 clicks in all.
		string commands = string.Concat(Enumerable.Repeat(first + "wait 0.3\n", turns[first] + 1)) + "dump\n";
		turns[first] = 3;
		// Round r clicks every tile with at least r turns, so a tile of k turns (0 to 3) gets k
		// clicks.
		for (int round = 1; round <= 3; round++)
			commands += string.Concat(turns.Where(t => t.Value >= round).Select(t => t.Key)) + "wait 0.3\n";
		using (Game game = new Game())
		{
			string[] dumps = StoryTest.Dumps(game.Run(MinigamesTest.Start(12) + commands + "dump\nwait 12\ndump\n"));
			// (-282, 195) + (480, 320) is 198 515, the first tile's click.
			Assert.Contains("M8-01 (-282, 195, 4) rot 270\n    TileMO (", dumps[1]);	// the pointer rests on it: it glows
			Assert.Contains("panel PanelVictory", dumps[2]);
			Assert.Contains("  Image (0, 0, 0)", dumps[2]);
			Assert.DoesNotContain("M8-", dumps[2]);
			Assert.StartsWith("ScreenMinigame9", dumps[3]);
		}
	}
}
