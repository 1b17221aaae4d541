// Minigames 2 (diamonds), 3 (riddles) and 5 (rings), each reached from its story entry through the title's warp
// zone, solved by play with one wrong move, then the victory panel and the next story screen.
using System.Diagnostics;
using System.Text.RegularExpressions;
using Xunit;

public class MinigamesTest
{
	// the warp to story screen N, then OK on the minigame's intro dialog (it fades out in 1 s)
	public static string Start(int screen)
	{
		// Warp gives 6 s to the title and 4 s after the warp. Then 4 s for the dialog and 2 s for
		// its fade, 16 s in all.
		return StoryTest.Warp(screen) + "wait 4\npress MessageBoxUI.ButtonOK\nwait 2\n";
	}

	[Fact]
	public void DiamondsDraggedIntoTheirGroupsSolveMinigame2()
	{
		// the 24 loose pieces in their slots at the left (as the dump shows them) to the free cells of their colour's group
		string[] moves = {
			"60 50 515 90", "60 130 604 90", "60 370 426 179", "60 450 515 179",
			"60 210 782 90", "60 290 871 90", "60 530 693 179", "140 50 782 179",
			"140 130 515 268", "140 210 604 268", "140 450 426 357", "140 530 515 357",
			"140 290 782 268", "140 370 871 268", "220 50 693 357", "220 130 782 357",
			"220 210 515 446", "220 290 604 446", "220 530 426 535", "300 50 515 535",
			"220 370 782 446", "220 450 871 446", "300 130 693 535", "300 210 782 535" };
		using (Game game = new Game())
		{
			// dropped off the board, the piece flies back to its slot
			string[] dumps = StoryTest.Dumps(game.Run(Start(4) + "drag 60 50 300 600\nwait 1\ndump\n" + string.Concat(moves.Select(m => "drag " + m + "\n")) + "wait 1\ndump\nwait 10\ndump\n"));
			// World (-420, -269.22) is about 60 51 on screen, the slot the piece was dragged from.
			Assert.Contains("Piece1(Clone) (-420, -269.22, 4)", dumps[1]);
			Assert.Contains("panel PanelVictory", dumps[2]);
			Assert.StartsWith("ScreenGame", dumps[3]);
		}
	}

	[Fact]
	public void FiveRiddlesInARowSolveMinigame3AndAWrongClickResetsTheStreak()
	{
		Dictionary<string, int> riddles = new Dictionary<string, int>();
		// The file's lines end in \r\n. Split on anything else, no header would match and every
		// lookup below would fail.
		string[] lines = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Assets/Resources/Data/text/english/game.txt")).Split("\r\n");
		// A header "[M3 - RIDDLE N]" is followed by its text, and that text maps to N. N is read
		// after the header's 13 characters, so "[M3 - RIDDLE 7]" gives 7.
		for (int i = 0; i < lines.Length - 1; i++)
			if (lines[i].StartsWith("[M3 - RIDDLE "))
				riddles[lines[i + 1]] = int.Parse(lines[i].Substring(13).TrimEnd(']'));
		using (Game game = new Game())
		using (Session session = new Session(game.Folder))
		{
			string output = session.Send(Start(6));
			// two right, a wrong one (the riddle after the one asked), four right: the streak began again, no victory yet
			foreach (bool right in new[] { true, true, false, true, true, true, true, true })
			{
				Assert.DoesNotContain("panel PanelVictory", output);
				// The last riddle text in the output is the one being asked.
				int n = riddles[Regex.Matches(output, "MessageObjectText .*SpriteText \"(.*)\"").Last().Groups[1].Value];
				// Riddles count from 1 and cells from 0, so the right cell is n - 1. n % 24 is the
				// cell of riddle n + 1, with riddle 24 wrapping to cell 0.
				n = right ? n - 1 : n % 24;
				// Cells run six to a row, upwards from the bottom: cell 0 is at 130 500, cell 7 at
				// 270 380 and cell 23 at 830 140.
				output = session.Send("click " + (130 + 140 * (n % 6)) + " " + (500 - 120 * (n / 6)) + "\nwait " + (right ? "2.5" : "4") + "\n");
			}
			Assert.Contains("panel PanelVictory", output);
			Assert.StartsWith("ScreenMinigame5", StoryTest.Dumps(session.Send("wait 10\n"))[1]);
		}
	}

	[Fact]
	public void RingsTurnedInLineSolveMinigame5()
	{
		// rings round the centre (Circle6 the smallest, 100 px; Circle1 600 px), clicked right of the centre:
		// Circle5 first turned out of line and back (4 turns), then Circle6 1, Circle4 3, Circle3 1, Circle1 2 turns to 270
		int[] xs = { 560, 560, 560, 560, 510, 620, 620, 620, 676, 790, 790 };
		using (Game game = new Game())
		{
			string[] dumps = StoryTest.Dumps(game.Run(Start(7) + string.Concat(xs.Select(x => "click " + x + " 320\nwait 0.6\n")) + "dump\nwait 10\ndump\n"));
			Assert.Contains("panel PanelVictory", dumps[1]);
			Assert.StartsWith("ScreenBackground", dumps[2]);
		}
	}

	// the player run with its input kept open, to answer what a dump shows
	sealed class Session : IDisposable
	{
		readonly Process process;

		public Session(string folder)
		{
			// Both streams are redirected, which needs UseShellExecute off.
			ProcessStartInfo start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
			start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "player.dll"));
			// The player keeps its prefs and config in the test's folder.
			start.Environment["PIRATE_PREFS_DIR"] = folder;
			start.Environment["PIRATE_CONFIG_DIR"] = folder;
			process = Process.Start(start);
		}

		// runs the commands and a dump; returns what they printed
		public string Send(string commands)
		{
			// sync is no command. The player's "Unknown command: sync" marks where this batch's
			// output ends, so each Send reads exactly its own lines.
			process.StandardInput.Write(commands + "dump\nsync\n");
			process.StandardInput.Flush();
			string output = string.Empty, line;
			// null means the player has exited, and the output stops there.
			while ((line = process.StandardOutput.ReadLine()) != null && line != "Unknown command: sync")
				output += line + "\n";
			return output;
		}

		public void Dispose()
		{
			// Closing the input ends the command stream so the player can exit. After 60 s it is
			// killed along with its child processes.
			process.StandardInput.Close();
			if (!process.WaitForExit(60000))
				process.Kill(true);
		}
	}
}
