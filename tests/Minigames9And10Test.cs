// Minigames 9 (sliding tokens) and 10 (row and column shifter), each reached from its story entry through the
// title's warp zone, solved by clicks with one wrong move, then the victory panel and the next story screen.
using Xunit;

public class Minigames9And10Test
{
	// M9's points 1-9 on the screen (their world positions + (480, 320))
	static readonly string[] Points = { "342 535", "626 535", "484 422", "231 357", "739 357", "484 247", "290 154", "680 154", "484 62" };

	[Fact]
	public void SlidingTokensToTheirPlacesSolvesMinigame9()
	{
		// point 2's token has no free neighbour: nothing moves; then 21 slides, each into the free point
		string moves = string.Concat("3 1 2 5 3 4 1 2 3 6 9 8 5 3 6 9 7 4 1 3 6".Split(' ').Select(p => "click " + Points[int.Parse(p) - 1] + "\nwait 1\n"));
		// Moves name points 1-9, and Points[p - 1] is point p's click. 626 535 is point 2, at
		// world (146, 215).
		using (Game game = new Game())
		{
			string[] dumps = StoryTest.Dumps(game.Run(MinigamesTest.Start(13) + "click 626 535\nwait 1\ndump\n" + moves + "dump\nwait 10\ndump\n"));
			Assert.StartsWith("ScreenMinigame9", dumps[1]);
			Assert.Contains("M9-01 (146, 215.78, 3)\n    TileMO (", dumps[1]);	// the pointer rests on it: it glows
			Assert.Contains("panel PanelVictory", dumps[2]);
			Assert.Contains("M9-01 (-190, -165.22, 3)", dumps[2]);
			Assert.StartsWith("ScreenMinigame10", dumps[3]);
		}
	}

	[Fact]
	public void ShiftingEachColumnToOneColourSolvesMinigame10()
	{
		// ArrowDown2 (wrong) and ArrowUp2 back, then ArrowLeft4, ArrowUp3, ArrowRight1
		using (Game game = new Game())
		{
			// The clicks in the comment's order: 404 42 is ArrowDown2, 404 442 ArrowUp2, 104 122
			// ArrowLeft4, 554 442 ArrowUp3 and 854 362 ArrowRight1.
			string[] dumps = StoryTest.Dumps(game.Run(MinigamesTest.Start(14) + "click 404 42\nwait 1\ndump\nclick 404 442\nclick 104 122\nclick 554 442\nclick 854 362\nwait 1\ndump\nwait 14\ndump\n"));
			Assert.Contains("Box03 (-76.4, 42.5, 3.5)", dumps[1]);
			Assert.Contains("panel PanelVictory", dumps[2]);
			Assert.Contains("Box03 (-226.4, -197.5, 3.5)", dumps[2]);
			Assert.DoesNotContain("ArrowUp1", dumps[2]);
			Assert.StartsWith("ScreenBackground", dumps[3]);
		}
	}

	[Fact]
	public void SkipShowsAfterAMinuteAndFinishesMinigame10()
	{
		using (Game game = new Game())
		{
			// Start takes 16 s (6 + 4 + 4 + 2). Skip must still be absent 55 s later and shown 5 s
			// after that.
			string[] dumps = StoryTest.Dumps(game.Run(MinigamesTest.Start(14) + "wait 55\ndump\nwait 5\ndump\npress ScreenMinigame10.ButtonSkip\nwait 1\ndump\n"));
			Assert.DoesNotContain("\"Skip\"", dumps[1]);
			Assert.Contains("ButtonSkip (0, 0, 0) UIButton \"Skip\"", dumps[2]);
			Assert.Contains("panel PanelVictory", dumps[3]);
		}
	}
}
