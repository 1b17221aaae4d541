using Xunit;

// The story from the title: background screens, the comic-strip chat, dialogs, autosave and continue.
public class StoryTest
{
	/// <summary>
	/// 6 s from start; the title is up by 5 s, as StartTest shows.
	/// </summary>
	public const string Title = "wait 6\n";

	// the title's warp zone cheat (Ctrl+Shift+W): straight to story screen N
	public static string Warp(int screen)
	{
		// The warp dialog takes the screen number as typed text and its OK through the GUI. 4 s is
		// left for the screen to load.
		return Title + "key LeftControl+LeftShift+W\ntype " + screen + "\ngui OK\nwait 4\n";
	}

	// the dumps of a run, in order: [1] is the first
	public static string[] Dumps(string output)
	{
		// An exception anywhere in the run fails the test, whether dumps are read or not.
		Assert.DoesNotContain("Exception:", output);
		// The output is split at each dump header. [0] is everything before the first dump, and
		// each later part starts with its level name, so StartsWith checks the screen.
		return output.Split("Dump: level ");
	}

	[Fact]
	public void IntroChapterCardAndChatLeadIntoTheFirstScene()
	{
		using (Game game = new Game())
		{
			// 480 320 is the centre of the screen, world (0, 0).
			string[] dumps = Dumps(game.Run(Title + "press ScreenTitleUI.ButtonPlay\nwait 20\nclick 480 320\nwait 1\ndump\n"
				+ "wait 15\ndump\nkey Return\nwait 3\npress ChatUI.ButtonNext\npress ChatUI.ButtonPrevious\ndump\n"
				+ "press ChatUI.ButtonNext\npress ChatUI.ButtonNext\ndump\npress ChatUI.ButtonNext\nwait 5\ndump\n"
				+ "press MessageBoxUI.ButtonOK\nwait 1.5\ndump\n"));
			// the intro goes on by itself only, then the chapter card
			Assert.StartsWith("ScreenBackground", dumps[1]);
			Assert.Contains("SpriteIntro5", dumps[1]);
			Assert.StartsWith("ScreenBackground", dumps[2]);
			Assert.Contains("\"Chapter 1\"", dumps[2]);
			// Return: the chat, turned forward and back, then on to its last page
			Assert.StartsWith("ScreenChat", dumps[3]);
			Assert.Contains("\"[#000000]Father never came home from the sea.\"", dumps[3]);
			Assert.Contains("UIButton \"Previous\" disabled", dumps[3]);
			Assert.Contains("\"[#000000]Then that is where I start.\"", dumps[4]);
			Assert.Contains("UIButton \"Close\"", dumps[4]);
			// closed: the first hidden-object screen with its start dialog, the HUD's buttons off until OK
			Assert.StartsWith("ScreenGame", dumps[5]);
			Assert.Contains("\"Father's boat is on the beach.\"", dumps[5]);
			Assert.Contains("ImageCharacterMary(Clone) (-219.8, 0.2, -1)", dumps[5]);
			Assert.Contains("ButtonHint (0, 0, 0) UIButton disabled", dumps[5]);
			Assert.DoesNotContain("PanelMessageBox", dumps[6]);
			Assert.Contains("ButtonHint (0, 0, 0) UIButton\n", dumps[6]);
			// each screen autosaved, rotating the backups
			Assert.Contains("player1-5.bak", File.ReadAllText(Path.Combine(game.Folder, "prefs.txt")));
		}
	}

	[Fact]
	public void TextCardAndCreditsGoOnByThemselvesAndEndAtTheTitle()
	{
		using (Game game = new Game())
		{
			string[] dumps = Dumps(game.Run(Warp(15) + "dump\nwait 5\ndump\nwait 3\ndump\nclick 480 320\nwait 3\ndump\n"));
			Assert.Contains("\"The captain's treasure was found at last.\"", dumps[1]);
			Assert.Contains("\"Thanks for playing!\"", dumps[2]);
			// the credits scroll up until a click
			Assert.Contains("GoEnding (0, -478, 0)", dumps[2]);
			Assert.DoesNotContain("GoEnding (0, -478, 0)", dumps[3]);
			Assert.StartsWith("ScreenTitle", dumps[4]);
		}
	}

	[Fact]
	public void PlayContinuesAtTheSavedScreenAfterAQuit()
	{
		using (Game game = new Game())
		{
			Assert.Contains("Level: ScreenChat", game.Run(Warp(2) + "quit\n"));

			// The same folder is used, so Play reads the save the quit left behind and skips the
			// intro's background screens.
			string output = game.Run(Title + "press ScreenTitleUI.ButtonPlay\nwait 4\ndump\n");
			Assert.DoesNotContain("Level: ScreenBackground", output);
			Assert.Contains("\"[#000000]Father never came home from the sea.\"", Dumps(output)[1]);
		}
	}
}
