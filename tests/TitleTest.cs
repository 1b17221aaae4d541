/*
 * Drives the title screen by scripts, mostly running one Game several times so that what a run
 * saved in its folder, above all prefs.txt, is checked by the next run. Some tests rewrite
 * prefs.txt between runs to set a state, and some set the game's environment first to move its
 * home, config folder or HTTP proxy. The promo test stands up a local listener as that proxy,
 * which records each request line and can hold its replies, to count feed downloads over several
 * visits.
 */
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using Xunit;

// The title screen: player profiles, options, arcade lock and warp zone, debug keys and links, promo feed, exit.
public class TitleTest
{
	/// <summary>
	/// The script that adds a profile: New, the name typed, then OK.
	/// </summary>
	static string NewPlayer(string name)
	{
		return "press ScreenTitleUI.ButtonPlayersNew\ntype " + name + "\npress ScreenTitleUI.ButtonNameOK\n";
	}

	[Fact]
	public void ProfilesAreMadeRenamedDeletedAndChosenAndSurviveARestart()
	{
		using (Game game = new Game())
		{
			// The script walks the refusals in order: deleting the only profile, an empty name,
			// and New once five more profiles fill the list to six. Then two Backspaces and "my"
			// rename Player2, Player6 is kept by No and deleted by Yes, Player5 is chosen and then
			// deleted, and Player4 is chosen last before quit.
			string[] dumps = StoryTest.Dumps(game.Run(StoryTest.Title + "press ScreenTitleUI.ButtonChangePlayer\n"
				+ "press ScreenTitleUI.ButtonPlayersDelete\ndump\npress ScreenTitleUI.ButtonMessageBoxOK\n"
				+ "press ScreenTitleUI.ButtonPlayersNew\npress ScreenTitleUI.ButtonNameOK\ndump\npress ScreenTitleUI.ButtonMessageBoxOK\n"
				+ NewPlayer("Ann") + NewPlayer("Bob") + NewPlayer("Cat") + NewPlayer("Dan") + NewPlayer("Eve")
				+ "press ScreenTitleUI.ButtonPlayersNew\ndump\npress ScreenTitleUI.ButtonMessageBoxOK\n"
				+ "press Player2\npress ScreenTitleUI.ButtonPlayersRename\nkey Backspace\nkey Backspace\ntype my\npress ScreenTitleUI.ButtonNameOK\n"
				+ "press Player6\npress ScreenTitleUI.ButtonPlayersDelete\npress ScreenTitleUI.ButtonMessageBoxNo\n"
				+ "press ScreenTitleUI.ButtonPlayersDelete\ndump\npress ScreenTitleUI.ButtonMessageBoxYes\n"
				+ "press Player5\npress ScreenTitleUI.ButtonPlayersOK\nwait 1\ndump\n"
				// the current player deleted: none is chosen
				+ "press ScreenTitleUI.ButtonChangePlayer\npress ScreenTitleUI.ButtonPlayersDelete\npress ScreenTitleUI.ButtonMessageBoxYes\n"
				+ "press ScreenTitleUI.ButtonPlayersRename\ndump\npress ScreenTitleUI.ButtonMessageBoxOK\n"
				+ "press Player4\npress ScreenTitleUI.ButtonPlayersOK\nquit\n"));
			Assert.Contains("\"The last player cannot be deleted.\"", dumps[1]);
			Assert.Contains("\"The name cannot be empty.\"", dumps[2]);
			Assert.Contains("\"No more players can be added.\"", dumps[3]);
			Assert.Contains("\"Delete player Eve?\"", dumps[4]);
			Assert.Contains("panel PanelMain", dumps[5]);
			Assert.Contains("\"Welcome, Dan!\"", dumps[5]);
			// With the current profile deleted, Rename has no player to act on.
			Assert.Contains("\"Choose a player first.\"", dumps[6]);

			// after a restart: the chosen one current, the renamed one renamed, the deleted ones gone
			string dump = StoryTest.Dumps(game.Run(StoryTest.Title + "press ScreenTitleUI.ButtonChangePlayer\ndump\n"))[1];
			Assert.Contains("\"Welcome, Cat!\"", dump);
			Assert.Contains("Player1 (0, 0, 0) UIRadioBtn \"Player\"\n", dump);
			Assert.Contains("Player2 (0, 0, 0) UIRadioBtn \"Amy\"\n", dump);
			Assert.Contains("Player3 (0, 0, 0) UIRadioBtn \"Bob\"\n", dump);
			Assert.Contains("Player4 (0, 0, 0) UIRadioBtn \"Cat\" on\n", dump);
			Assert.DoesNotContain("Player5", dump);
		}
	}

	[Fact]
	public void OptionsAreAppliedAndSurviveARestart()
	{
		using (Game game = new Game())
		{
			// The first dump is taken before the options open. The music checkbox and the sound
			// slider, at 0.25, are then pressed, and the credits panel is opened and closed.
			string[] dumps = StoryTest.Dumps(game.Run(StoryTest.Title + "dump\npress ScreenTitleUI.ButtonOptions\n"
				+ "press CheckBoxMusic\npress PanelOptionsUI.CheckBoxMusic\npress SliderSound 0.25\npress PanelOptionsUI.SliderSound\n"
				+ "press PanelOptionsUI.ButtonCredits\ndump\npress PanelCreditsUI.ButtonOK\npress PanelOptionsUI.ButtonOK\ndump\nquit\n"));
			Assert.Contains("MusicSource (0, 0, 0) AudioSource playing mainmenu volume 1\n", dumps[1]);
			Assert.DoesNotContain("PanelOptions (", dumps[1]);
			Assert.Contains("panel PanelCredits", dumps[2]);
			Assert.Contains("TextCreatedBy (0, 0, 0) SpriteText \"Created by Norvitia Games\"", dumps[2]);
			Assert.Contains("panel PanelMain", dumps[3]);
			Assert.DoesNotContain("playing", dumps[3]);

			// after a restart (F1 opens the options): the music off until turned on again
			dumps = StoryTest.Dumps(game.Run(StoryTest.Title + "dump\nkey F1\ndump\n"
				+ "press CheckBoxMusic\npress PanelOptionsUI.CheckBoxMusic\npress SliderMusic 0.5\npress PanelOptionsUI.SliderMusic\ndump\n"));
			Assert.DoesNotContain("playing", dumps[1]);
			// After the restart the options keep the music checkbox unchecked and the sound slider
			// at 0.25 from the last run.
			Assert.Contains("CheckBoxMusic (0, 0, 0) UIStateToggleBtn Unchecked\n", dumps[2]);
			Assert.Contains("SliderSound (0, 0, 0) UISlider 0.25\n", dumps[2]);
			// Turning the music on again with the slider at 0.5 plays it at that volume.
			Assert.Contains("MusicSource (0, 0, 0) AudioSource playing mainmenu volume 0.5\n", dumps[3]);
		}
	}

	[Fact]
	public void ArcadeModeIsLockedUntilTheWarpZoneOrTheStoryEnds()
	{
		using (Game game = new Game())
		{
			// The click at 480 260 lands on the arcade button at (0, -60) and shows the tooltip,
			// and the click at 480 400 clears it. The warp to 16 and a click after the ending lead
			// back to the title.
			string[] dumps = StoryTest.Dumps(game.Run(StoryTest.Title + "click 480 260\nwait 0.5\ndump\nclick 480 400\ndump\n"
				+ "key LeftControl+LeftShift+W\ndump\ntype 16\ngui OK\nwait 8\nclick 480 320\nwait 8\ndump\nquit\n"));
			Assert.Contains("ButtonArcadeMode (0, -60, 0) UIButton \"Arcade\" disabled", dumps[1]);
			Assert.Contains("GoLockedChain", dumps[1]);
			Assert.Contains("Tooltip (0, -60, 0) SpriteText \"Unlocked when you finish the story\"", dumps[1]);
			Assert.DoesNotContain("Tooltip", dumps[2]);
			// the warp zone unlocks arcade mode and jumps to the ending, which leads back to the title
			Assert.Contains("GUI: Warp Zone! |  | OK", dumps[3]);
			Assert.Contains("ButtonArcadeMode (0, -60, 0) UIButton \"Arcade\"\n", dumps[3]);
			Assert.DoesNotContain("GoLockedChain", dumps[3]);
			Assert.StartsWith("ScreenTitle", dumps[4]);

			// a profile locked with its story complete is unlocked on the title, with a dialog
			string prefs = Path.Combine(game.Folder, "prefs.txt");
			// The replace turns the saved True after the default profile's entry into False. The
			// run above must have saved the line in this form, or the file is left as it was.
			File.WriteAllText(prefs, File.ReadAllText(prefs).Replace("player1.dat\ts\tPlayer\\nTrue", "player1.dat\ts\tPlayer\\nFalse"));
			string[] unlocked = StoryTest.Dumps(game.Run(StoryTest.Title + "dump\npress MessageBoxUI.ButtonOK\nwait 2\ndump\n"));
			Assert.Contains("\"Arcade mode is now unlocked.\"", unlocked[1]);
			Assert.Contains("ButtonArcadeMode (0, -60, 0) UIButton \"Arcade\"\n", unlocked[1]);
			// OK takes the dialog's backdrop away
			Assert.Contains("BlackFadeObject (0, 0, 1) Sprite alpha 0\n", unlocked[2]);
		}
	}

	[Fact]
	public void DebugKeysAndLinks()
	{
		using (Game game = new Game())
		{
			// HOME and the config folder point inside the test folder, so the saved zip can be
			// found under home/Desktop.
			string home = Path.Combine(game.Folder, "home");
			game.Environment["HOME"] = home;
			game.Environment["PIRATE_CONFIG_DIR"] = Path.Combine(game.Folder, "config");
			string output = game.Run(StoryTest.Title + "key LeftControl+LeftShift+F6\nwait 1\ndump\nkey LeftControl+LeftShift+F6\nwait 1\ndump\n"
				+ "key LeftControl+LeftShift+Z\ndump\ngui OK\nwait 0.1\ndump\nkey LeftControl+LeftShift+O\nkey LeftControl+LeftShift+F12\n"
				+ "press ScreenTitle.ButtonMoreGames\npress ScreenTitle.ButtonRateReview\n");
			string[] dumps = StoryTest.Dumps(output);
			Assert.StartsWith("ScreenTitle, time 6.29", dumps[1]);	// a second at a quarter of the speed
			Assert.StartsWith("ScreenTitle, time 7.33", dumps[2]);
			string zip = Directory.GetFiles(Path.Combine(home, "Desktop"), "*.zip").Single();
			Assert.Contains("ZIP saved to your Desktop using name:\n\n" + zip, dumps[3]);
			Assert.DoesNotContain("ZIP", dumps[4]);
			Assert.Contains("OpenURL: market://search?q=pub:\"Norvitia Games\"", output);
			Assert.Contains("OpenURL: market://details?id=com.norvitia.android.piratemysteries", output);
			Assert.DoesNotContain("ButtonBuyNow", output);
		}
	}

	[Fact]
	public void PromoFeedIsReadFromTheFourthVisitAndRecordedOnce()
	{
		// the feed: any request through the proxy gets one message, once replies are let through
		TcpListener feed = new TcpListener(IPAddress.Loopback, 0);
		feed.Start();
		List<string> requests = new List<string>();
		// Replies start released; the last check resets this to hold one download open.
		ManualResetEventSlim reply = new ManualResetEventSlim(true);
		// The accept loop runs until feed.Stop makes AcceptTcpClient throw, which ends the task.
		Task.Run(() =>
		{
			while (true)
			{
				TcpClient client = feed.AcceptTcpClient();
				Task.Run(() =>
				{
					using (client)
					using (StreamReader reader = new StreamReader(client.GetStream()))
					{
						// Each connection is handled on its own task, so adds to requests are
						// locked.
						lock (requests)
							requests.Add(reader.ReadLine());
						while (reader.ReadLine() != string.Empty)
						{
						}
						reply.Wait();
						string message = "spring-sale\nSpring sale\nHalf price!\nhttp://sale.example/\n";
						// The message is ASCII, so its length in characters equals its
						// Content-Length in bytes.
						client.GetStream().Write(System.Text.Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + message.Length + "\r\n\r\n" + message));
					}
				});
			}
		});
		using (Game game = new Game())
		{
			// The proxy is the listener's port, which the system picked when it was bound to port
			// 0.
			game.Environment["http_proxy"] = "http://127.0.0.1:" + ((IPEndPoint)feed.LocalEndpoint).Port;
			string prefs = Path.Combine(game.Folder, "prefs.txt");
			for (int visit = 1; visit <= 3; visit++)
				game.Run(StoryTest.Title);
			// Three visits make no request; the fourth, given 20 s, downloads the feed once and
			// records the message's first line.
			Assert.Empty(requests);
			game.Run(StoryTest.Title + "wait 20\n");
			Assert.Equal("GET http://www.gamestudio.example/feed/android/android_piratemysteries_message.txt HTTP/1.1", requests.Single());
			Assert.Contains("AlreadyShownPromos\ts\t|spring-sale\n", File.ReadAllText(prefs));
			// within the hour: no download; an hour later: the same message is not recorded (shown) again
			game.Run(StoryTest.Title + "wait 20\n");
			Assert.Single(requests);
			// Setting the last usage to 0 makes the last download look at least an hour old.
			File.WriteAllText(prefs, Regex.Replace(File.ReadAllText(prefs), "LastShownPromoUsage\ts\t[0-9]+", "LastShownPromoUsage\ts\t0"));
			game.Run(StoryTest.Title + "wait 20\n");
			Assert.Equal(2, requests.Count);
			Assert.Contains("AlreadyShownPromos\ts\t|spring-sale\nLastShownPromoUsage\ts\t0\n", File.ReadAllText(prefs));
			// back at the title while the download is still pending: no second download
			reply.Reset();
			StoryTest.Dumps(game.Run(HiddenObjectTest.Beach + "press HoSceneUI.ButtonMenu\nwait 1\npress PanelGameMenuUI.ButtonExit\nwait 4\ndump\n"));
			// Only one request is added, although the run comes back to the title while that
			// download is held.
			Assert.Equal(3, requests.Count);
			reply.Set();
		}
		feed.Stop();
	}

	[Fact]
	public void EscapeQuitsAndReturnPlays()	// F1: in the options test
	{
		using (Game game = new Game())
		{
			// One piece means no dump was printed: Escape quit before the dump command ran.
			Assert.Single(StoryTest.Dumps(game.Run(StoryTest.Title + "key Escape\ndump\n")));
			// Return on the title starts play, whose first level is a background screen.
			Assert.Contains("Level: ScreenBackground", game.Run(StoryTest.Title + "key Return\nwait 2\n"));
		}
	}
}
