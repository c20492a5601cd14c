/*
 * Each test seeds PlayerPrefs and presses buttons through Go, then checks both what the screen
 * shows and what the prefs now hold. In the seed string, keys read back with GetInt are written
 * "key=value" and keys read back with GetString are written "key:value". When a press is refused,
 * Do returns a message instead of throwing, such as "is not interactable", "is hidden" or "no
 * Button ... is shown". Asserting on that text proves a control could not be used.
 */
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.UI;
using Xunit;

// The team screens (Team, myteam2) and the shop (Souq2).
public class TeamTests : MenuFixture
{
	[Fact]
	public void TeamNameIsShownAndSaved()
	{
		Go("team_name:Falcons", "Button_Team");
		Assert.Equal("Falcons", Shown("InputField/Text"));
		// Typing alone stores the name; no save button is pressed before the pref is checked.
		Do("type InputField Eagles");
		Assert.Equal("Eagles", PlayerPrefs.GetString("team_name"));
	}

	// The Team screen toggles the gender; the nation picker (its price and kit buttons) is the
	// Nation screen's alone.
	[Fact]
	public void GenderOnTheTeamScreen()
	{
		Go("coins=300", "Button_Team", "gender");
		Assert.Equal("Female", Shown("gender/Text"));
		Assert.Equal(1, PlayerPrefs.GetInt("gender"));
		// Both controls are absent from this screen. The coin count staying at 300 shows that
		// toggling the gender cost nothing.
		Assert.Equal("no Button pricercolor is shown", Do("click pricercolor"));
		Assert.Equal("no Button Buttonmale is shown", Do("click Buttonmale"));
		Assert.Equal(300, PlayerPrefs.GetInt("coins"));
	}

	[Fact]
	public void NationIsBoughtOnlyWhenAffordable()
	{
		// With 400 coins, the 500 price for Saudi is out of reach, so its button is disabled.
		Go("coins=400", "Button_myteam2", "HL2");
		Assert.Equal("Saudi", Shown("Textccc"));
		Assert.Equal("500", Shown("pricercolor/Text"));
		Assert.Equal("pricercolor is not interactable", Do("click pricercolor"));
		PlayerPrefs.SetInt("coins", 600);
		// Stepping right and back left makes the picker read the raised 600 coins before buying,
		// which leaves 600 - 500 = 100.
		Click("HR2", "HL2", "pricercolor");
		// Owned now: the price button shrinks to nothing, so it cannot be pressed again.
		Assert.Equal("pricercolor is hidden", Do("click pricercolor"));
		Click("Buttonfem");
		Assert.Equal(100, PlayerPrefs.GetInt("coins"));
		Assert.Equal("100", Shown("currmon"));
		Assert.Equal("000011000", PlayerPrefs.GetString("unlock_colors_home"));
		Assert.Equal(4, PlayerPrefs.GetInt("myhomekit"));
		Assert.Equal(1, PlayerPrefs.GetInt("gender"));
	}

	[Fact]
	public void FlagPickerSetsTheLogo()
	{
		Go("", "Button_Team", "Flag");
		Assert.Equal("PanelDown", Played("Panel_Flags"));
		// Child index 2 of the scroll panel becomes logo 2 with sprite flag2, and the short wait
		// lets the panel's animation start.
		GameObject.Find("Panel_Flags/Scroller/GreyPanel/ScrollPanel").transform.GetChild(2).GetComponent<Button>().onClick.Invoke();
		Do("wait 0.1");
		Assert.Equal(2, PlayerPrefs.GetInt("mylogo"));
		Assert.Equal("flag2", SpriteOf("edit_flag"));
		Assert.Equal("PanelUp", Played("Panel_Flags"));
	}

	[Fact]
	public void SpecialPickerNeedsAPowerBought()
	{
		// The unlock string alone does not open the picker, so no panel animation plays until
		// hasspecial is set.
		Go("unlock_special:010000", "Button_Team", "Special");
		Assert.Null(Played("Panel_Special"));
		PlayerPrefs.SetInt("hasspecial", 1);
		Click("Special", "SpecialButton(Clone)");
		Assert.StartsWith("<b>Recharge:</b>", Shown("Panel_Special/Exp"));
		Click("Panel_Special/Button_Save");
		Assert.Equal(1, PlayerPrefs.GetInt("myspecial"));
		Assert.Equal("special1", SpriteOf("SpecPow"));
		Assert.Equal("PanelUp", Played("Panel_Special"));
	}

	[Fact]
	public void CareerStatsText()
	{
		Go("stat_0_mp=5 stat_1_mw=3 stat_20_tc=1200", "Button_Team", "Stats");
		string stats = Shown("AlmightyTextar");
		// "\\n" is a backslash followed by n in the expected text, not a newline.
		Assert.StartsWith("<b>Matches Played:</b> 5\\n\\n<b>Matches Won:</b><color=green> 3</color>", stats);
		Assert.Contains("<b>Total Coins Earned:</b> 1200", stats);
	}

	[Fact]
	public void SkillGemRaisesATeamStat()
	{
		// stat_3 starts at 4, so one gem takes it to the 5/5 cap, which disables its button. The
		// second gem goes to stat1, and gem_no ends at 0.
		Go("gem_no=2 stat_3=4", "Button_Team", "Gems", "stat3");
		Assert.Equal("5/5", Shown("stat3/lev"));
		Assert.Equal("stat3 is not interactable", Do("click stat3"));
		Click("stat1", "Panel_Stats/Close", "Gems");
		Assert.Equal(2, PlayerPrefs.GetInt("stat_1"));
		Assert.Equal(0, PlayerPrefs.GetInt("gem_no"));
		Assert.Equal("Skill Gems: 0", Shown("Gems Panel/Text"));
		Assert.Equal("PanelUp", Played("Panel_Stats"));
	}

	[Fact]
	public void SpendShopChargesTheShownPrice()
	{
		// The keeper costs 100 of the 150 coins, leaving 50, which is too little for inp5. The gem
		// pack costs 10, leaving 40, and after that Spend is disabled again.
		Go("coins=150", "Button_Team", "Spend", "Tab2", "inp1");
		Assert.StartsWith("<b>Keeper: </b>", Shown("Panel_Spend/Exp"));
		Assert.Equal("100", Shown("CostText"));
		Click("Button_Spend");
		Assert.Equal(50, PlayerPrefs.GetInt("coins"));
		Assert.Equal(1, PlayerPrefs.GetInt("unlock_active_k"));
		Click("inp5");
		Assert.Equal("Button_Spend is not interactable", Do("click Button_Spend"));
		Click("Tab4", "GemButton", "Button_Spend");
		Assert.Equal(40, PlayerPrefs.GetInt("coins"));
		Assert.Equal(1, PlayerPrefs.GetInt("teamlev"));
		Assert.Equal("Skill Gems: 2", Shown("Gems Panel/Text"));
		Assert.Equal("Button_Spend is not interactable", Do("click Button_Spend"));
	}

	[Fact]
	public void CoinPacksPanelDescribesAPack()
	{
		Go("", "Button_Team", "Buy", "PackButton(Clone)");
		Assert.Equal("PanelDown", Played("Panel_inapp"));
		Assert.Equal("100 for 1$", Shown("Panel_inapp/Exp"));
		Assert.True(GameObject.Find("Panel_inapp/Button_Save").GetComponent<Button>().interactable);
		Click("Panel_inapp/Button_Save");
		// The purchase is only logged as unpaid, so no coins are added.
		Assert.Contains("purchase asked: freee_buy_0 (unpaid)", Host.Log);
		Assert.Equal(0, PlayerPrefs.GetInt("coins"));
	}

	[Fact]
	public void BackReturnsToTheScreenThatOpened()
	{
		// Back returns to whichever scene opened the shop, MainMenu or Exhibition.
		Go("", "Button_Souq", "Back");
		Assert.Equal("MainMenu", Scene());
		Click("Button_Play", "Button_Exhibition", "Button_Souq", "Back");
		Assert.Equal("Exhibition", Scene());
		Click("Button_EditTeam", "Back");
		Assert.Equal("Exhibition", Scene());
	}

	[Fact]
	public void SouqSellsAFeatureForItsPrice()
	{
		Go("coins=400", "Button_Souq", "tab1", "Legendary");
		Assert.Equal("Unlock Legendary difficulty in exhibition matches", Shown("desc"));
		// Legendary costs 350 of the 400 coins, leaving 50, and sets the fourth digit of
		// unlock_features.
		Click("pricer2");
		Assert.Equal(50, PlayerPrefs.GetInt("coins"));
		Assert.Equal("50", Shown("currmon"));
		Assert.Equal("000100", PlayerPrefs.GetString("unlock_features"));
		Assert.NotNull(GameObject.Find("Legendary/done"));
		Click("Speed");
		Assert.Equal("pricer2 is not interactable", Do("click pricer2"));
	}

	[Fact]
	public void SouqDescribesInArabic()
	{
		Go("lang=0", "Button_Souq", "Chili");
		// The expected text comes from the same ArabicFixer.Fix call with both flags false, so no
		// glyphs are hard-coded.
		Assert.Equal(ArabicSupport.ArabicFixer.Fix("فلفل حار يجعل فريقك أسرع لفترة محددة", false, false), Shown("desc"));
		Assert.Equal(ArabicSupport.ArabicFixer.Fix("قوى خارقة", false, false), Shown("Selected/Text"));
	}
}
