using Xunit;

public class SmokeTest
{
	[Fact]
	public void GameStartsAndReachesTheTitleScreen()
	{
		using (Game game = new Game())
		{
			string output = game.Run("wait 5\ndump\nquit\n");
			Assert.Contains("Level: GameStart", output);
			Assert.Contains("Level: ScreenTitle", output);
			Assert.Contains("Dump: level ScreenTitle", output);
			Assert.DoesNotContain("Exception:", output);
		}
	}
}
