using System;
using System.IO;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

// The game keeps its state in statics (the host, PlayerPrefs, the scripts' own), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Base of the game tests: each test starts the game as the player does, with its own prefs file,
// and fails if a script threw, unless it says it expects that.
public abstract class HostFixture : IDisposable
{
	protected readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
	protected bool ExpectScriptExceptions;

	// Starts (or restarts, keeping the saved prefs) the game at scene 0.
	protected void Start(SystemLanguage language = SystemLanguage.English, int seed = 1)
	{
		Program.Boot(PrefsFile, seed, language);
		Host.LoadScene(0);
	}

	// Scene Play loaded, before its first frame, with the prefs the Exhibition screen leaves when
	// Play is pressed (its defaults, opponent 3) and then the test's own.
	protected MainGame LoadExhibitionMatch(Action prefs = null)
	{
		Start();
		foreach (string key in new[] { "weather", "ballResourceType", "game_speed", "match_length", "difficulty", "humanTeamFormation" })
			PlayerPrefs.SetInt(key, 0);
		PlayerPrefs.SetInt("isHome", 1);
		PlayerPrefs.SetInt("isExhibition", 1);
		PlayerPrefs.SetInt("opponent", 3);
		if (prefs != null) prefs();
		Host.LoadScene(8);
		return UnityEngine.Object.FindObjectOfType<MainGame>();
	}

	// A player's command line, as typed into the player.
	protected static string Do(string line)
	{
		return Commands.Execute(line);
	}

	public void Dispose()
	{
		File.Delete(PrefsFile);
		if (!ExpectScriptExceptions && Host.Exceptions.Count > 0)
			Assert.Fail("a script threw:\n" + string.Join("\n", Host.Log));
	}
}
