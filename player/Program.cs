using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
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

	// The game scripts' static fields as they were at the first start.
	static List<KeyValuePair<FieldInfo, object>> firstStatics;

	// Registers the scenes and resets the host for a fresh start (tests call this too). A fresh start
	// also gives the game's scripts back the statics they had at the first start, as a new process would.
	public static void Boot(string prefsFile, int seed, SystemLanguage language)
	{
		if (firstStatics == null)
			firstStatics = typeof(MainGame).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition)
				.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				.Where(f => !f.IsLiteral && !f.IsInitOnly)
				.Select(f => new KeyValuePair<FieldInfo, object>(f, Copy(f.GetValue(null)))).ToList();
		else
			foreach (KeyValuePair<FieldInfo, object> f in firstStatics) f.Key.SetValue(null, Copy(f.Value));
		SceneList.Register();
		Host.PrefsFile = prefsFile;
		Host.SystemLanguage = language;
		Host.Reset();
		Host.Seed(seed);
	}

	static object Copy(object value)
	{
		Array array = value as Array;
		return array != null ? array.Clone() : value;
	}
}
