using Xunit;

// The map: the beach's globe opens it, with its dialog the first time only; a scene's marker is at its map point.
public class MapTest
{
	[Fact]
	public void GlobeOpensTheMapWhoseOpenScenesLeadThere()
	{
		using (Game game = new Game())
		{
			// Screen clicks are world positions + (480, 320): 640 380 is the harbour at (160, 60)
			// and 300 260 is the beach at (-180, -60). dumps[0] is the output before the first
			// dump.
			string[] dumps = StoryTest.Dumps(game.Run(HiddenObjectTest.Beach + "press HoSceneUI.ButtonNavGlobe\nwait 3\ndump\n"
				+ "press MessageBoxUI.ButtonOK\nwait 1\nclick 640 380\nwait 2\ndump\nclick 300 260\nwait 3\ndump\n"
				+ "press HoSceneUI.ButtonNavGlobe\nwait 3\ndump\n"));
			Assert.StartsWith("ScreenMap", dumps[1]);
			Assert.Contains("beach (-180, -60, -1) SpriteText \"Beach\"", dumps[1]);
			Assert.Contains("harbour (160, 60, -1) SpriteText \"Harbour\"", dumps[1]);
			Assert.Contains("\"This is the map.\"", dumps[1]);
			// the harbour is closed: its click does nothing
			Assert.StartsWith("ScreenMap", dumps[2]);
			Assert.DoesNotContain("PanelMessageBox", dumps[2]);
			// the beach is open
			Assert.StartsWith("ScreenGame", dumps[3]);
			Assert.Contains("HoScene beach", dumps[3]);
			// the second time: no dialog
			Assert.StartsWith("ScreenMap", dumps[4]);
			Assert.DoesNotContain("PanelMessageBox", dumps[4]);
		}
	}
}
