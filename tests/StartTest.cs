/*
 * Runs the game twice in one folder and once from ScreenLogo, checking the level lines and dumps
 * that each run prints.
 */
using Xunit;

public class StartTest
{
	[Fact]
	public void GameStartLoadsTheStoryAndProfileThenTheTitle()
	{
		using (Game game = new Game())
		{
			string output = game.Run("wait 5\ndump\nquit\n");
			Assert.Contains("Level: GameStart\n> wait 5\nLevel: ScreenLoad\nLevel: GameStart\n", output);
			// On the first start no profile exists, so the default one is made before the title.
			Assert.Contains("No players found, creating default profile.\nLevel: ScreenLoad\nLevel: ScreenTitle\n", output);
			Assert.Contains("Dump: level ScreenTitle, time 5.00, panel PanelMain", output);
			Assert.Contains("WelcomeMessage (0, 0, 0) SpriteText \"Welcome, Player!\"", output);
			Assert.DoesNotContain("Exception:", output);

			// The second run reuses the folder, so it loads the default profile saved by the first
			// and creates none.
			string again = game.Run("wait 5\ndump\nquit\n");
			Assert.DoesNotContain("No players found", again);
			Assert.Contains("\"Welcome, Player!\"", again);
		}
	}

	[Fact]
	public void ScreenLogoShowsTheLogoUntilAClickThenTheTitle()
	{
		using (Game game = new Game())
		{
			// the first click only clears the input, as the screen means it to; the second skips the logo
			string output = game.Run("wait 1\ndump\nclick 100 100\nclick 100 100\nwait 0.5\ndump\nquit\n", "ScreenLogo");
			Assert.Contains("Dump: level ScreenLogo", output);
			Assert.Contains("GUI: [logo-0] | [blackTexture]", output);
			Assert.Contains("Dump: level ScreenTitle, time 1.6", output);
		}
	}
}
