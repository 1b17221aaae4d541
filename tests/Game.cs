// Runs the built game (player.dll beside this test assembly) as a separate process with the given commands on
// its standard input, saving PlayerPrefs and Config in a fresh temporary folder kept for the life of this object
// (so a second run sees what the first saved), and returns what it printed.
using System.Diagnostics;

public sealed class Game : IDisposable
{
	public readonly string Folder = Directory.CreateTempSubdirectory("pirate-test-").FullName;
	// more environment variables for the game's runs
	public readonly Dictionary<string, string> Environment = new Dictionary<string, string>();

	public string Run(string commands, string level = null)
	{
		ProcessStartInfo start = new ProcessStartInfo("dotnet")
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
			UseShellExecute = false,
		};
		start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "player.dll"));
		if (level != null)
			start.ArgumentList.Add(level);
		start.Environment["PIRATE_PREFS_DIR"] = Folder;
		start.Environment["PIRATE_CONFIG_DIR"] = Folder;
		foreach (KeyValuePair<string, string> variable in Environment)
			start.Environment[variable.Key] = variable.Value;
		start.Environment["PIRATE_RANDOM_SEED"] = "1";
		using (Process process = Process.Start(start))
		{
			Task<string> output = process.StandardOutput.ReadToEndAsync();
			Task<string> errors = process.StandardError.ReadToEndAsync();
			process.StandardInput.Write(commands);
			process.StandardInput.Close();
			if (!process.WaitForExit(300000))
			{
				process.Kill(true);
				throw new TimeoutException("the game did not end: " + output.Result);
			}
			return output.Result + errors.Result;
		}
	}

	public void Dispose()
	{
		Directory.Delete(Folder, true);
	}
}
