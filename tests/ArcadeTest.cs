using System.Text.RegularExpressions;
using Xunit;

// Arcade mode (unlocked by the warp zone cheat): a round of the beach from the title, with the story's beach
// begun (its anchor found) and left for the title.
public class ArcadeTest
{
	public const string Arcade = "click 88 210\nwait 1.5\npress HoSceneUI.ButtonMenu\nwait 1\npress PanelGameMenuUI.ButtonExit\nwait 4\n"
		+ "press ScreenTitleUI.ButtonArcadeMode\nwait 4\ndump\npress MessageBoxUI.ButtonOK\nwait 1.5\npress ScreenArcadeMode.ButtonPlay\nwait 3\n";

	// back to the title and Play: the story's beach, its anchor found
	public const string Story = "press ScreenArcadeMode.ButtonBack\nwait 4\npress ScreenTitleUI.ButtonPlay\nwait 4\ndump\n";

	private static void AssertStoryWhereItWas(string dump)
	{
		Assert.StartsWith("ScreenGame,", dump);
		Assert.Contains("HoScene beach", dump);
		Assert.DoesNotContain("SpriteText \"Anchor\"", dump);
		Assert.Contains("SpriteText \"Shell\"", dump);
	}

	[Fact]
	public void ARoundPlayedToItsEndKeepsItsBestTimeAndLeavesTheStoryAlone()
	{
		using (Game game = new Game())
		{
			string[] dumps = StoryTest.Dumps(game.Run(HiddenObjectTest.Beach + Arcade
				+ "press HoSceneUI.ButtonMenu\nwait 30\npress PanelGameMenuUI.ButtonResume\nwait 1\n" + HiddenObjectTest.Miss + "press HoSceneUI.ButtonHint\ngui Anchor\nwait 1\ndump\n"
				+ "click 88 210\nclick 266 124\nclick 536 304\nclick 450 448\nclick 182 480\nwait 1.5\nclick 582 128\nclick 350 202\nwait 5\ndump\n"
				+ "press MessageBoxUI.ButtonOK\nwait 4\ndump\n" + Story));
			Assert.Contains("TextLevel (0, 0, 0) SpriteText \"beach\"\n", dumps[1]);
			Assert.Contains("\"Play any scene again.\"", dumps[1]);
			Assert.StartsWith("ScreenGameArcade", dumps[2]);
			Assert.Contains("AnimParticleHint (-392, -110", dumps[2]);
			Assert.Contains("\"Round complete!\"", dumps[3]);
			Assert.Contains("ParticleRoundDone(Clone)", dumps[3]);
			Assert.Contains("SoundRoundDone (0, 0, 0) AudioSource playing", dumps[3]);
			Assert.StartsWith("ScreenArcadeMode", dumps[4]);
			string best = Regex.Match(dumps[4], "SpriteText \"beach [0-9]+s\"").Value;
			// the 30 s in the menu are not counted
			Assert.InRange(int.Parse(Regex.Match(best, "[0-9]+").Value), 1, 29);
			AssertStoryWhereItWas(dumps[5]);

			// after a restart, without the first visit's dialog
			string again = StoryTest.Dumps(game.Run(StoryTest.Title + "press ScreenTitleUI.ButtonArcadeMode\nwait 4\ndump\n"))[1];
			Assert.Contains(best, again);
			Assert.DoesNotContain("Play any scene again.", again);
		}
	}

	[Fact]
	public void ARoundLeftByTheMenuKeepsNoTime()
	{
		using (Game game = new Game())
		{
			string[] dumps = StoryTest.Dumps(game.Run(HiddenObjectTest.Beach + Arcade + "click 88 210\nwait 1.5\nfocus off\nfocus on\nwait 1\ndump\n"
				+ "press HoSceneUI.ButtonMenu\nwait 1\npress PanelGameMenuUI.ButtonExit\nwait 4\ndump\n"));
			Assert.StartsWith("ScreenGameArcade", dumps[2]);
			// focus lost and regained with no hint recharging: the hint is left as it was
			Assert.Contains("    HintArrow (0, 0, 4)\n", dumps[2]);
			Assert.DoesNotContain("anchor anchor", dumps[2]);
			Assert.StartsWith("ScreenArcadeMode", dumps[3]);
			Assert.Contains("TextLevel (0, 0, 0) SpriteText \"beach\"\n", dumps[3]);
		}
	}
}
