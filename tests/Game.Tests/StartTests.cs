using UnityEngine;
using Xunit;

// The start: the splash chooses the language on first launch and opens the main menu after 3 s.
public class StartTests : HostFixture
{
	[Theory]
	[InlineData(SystemLanguage.English, "lang = 1")]
	[InlineData(SystemLanguage.Arabic, "lang = 0")]
	public void FirstRunSetsLanguageAndOpensMainMenu(SystemLanguage language, string lang)
	{
		Start(language);
		Do("wait 3");
		Assert.StartsWith("scene MainMenu (1)", Do("show"));
		string prefs = Do("prefs");
		Assert.Contains(lang, prefs);
		Assert.Contains("skipblink = 0", prefs);
	}

	[Fact]
	public void LaterRunKeepsTheChosenLanguage()
	{
		Start(SystemLanguage.English);
		Do("quit");
		Start(SystemLanguage.Arabic);
		Do("wait 3");
		Assert.Contains("lang = 1", Do("prefs"));
	}
}
