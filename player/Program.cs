using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.Hosting;

// The start: loads scene 0, then runs one command a line from standard input until its end or
// "quit", printing what the host prints as it happens.
//   dotnet run --project player -- [--prefs FILE] [--seed N] [--language English|Arabic]
public static class Program
{
	public static int Main(string[] args)
	{
		string prefs = null;
		int seed = 1;
		SystemLanguage language = SystemLanguage.English;
		for (int i = 0; i < args.Length; i++)
		{
			string value = i + 1 < args.Length ? args[i + 1] : null;
			if (args[i] == "--prefs" && value != null) prefs = value;
			else if (args[i] == "--seed" && value != null) seed = int.Parse(value, CultureInfo.InvariantCulture);
			else if (args[i] == "--language" && value != null) language = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), value, true);
			else
			{
				Console.Error.WriteLine("usage: Player [--prefs FILE] [--seed N] [--language English|Arabic]");
				return 2;
			}
			i++;
		}
		Host.Printed += Console.WriteLine;
		Boot(prefs, seed, language);
		Host.LoadScene(0);
		string line;
		while (!Host.HasQuit && (line = Console.ReadLine()) != null)
		{
			string output = Commands.Execute(line);
			if (output.Length > 0) Console.WriteLine(output);
		}
		Host.Quit();
		return 0;
	}

	// Registers the scenes and resets the host for a fresh start (tests call this too). A fresh start
	// also gives the game's scripts fresh statics, as a new process would.
	public static void Boot(string prefsFile, int seed, SystemLanguage language)
	{
		foreach (Type type in typeof(MainGame).Assembly.GetTypes())
			if (type.TypeInitializer != null && !type.IsGenericTypeDefinition) type.TypeInitializer.Invoke(null, null);
		SceneList.Register();
		Host.PrefsFile = prefsFile;
		Host.SystemLanguage = language;
		Host.Reset();
		Host.Seed(seed);
	}
}
