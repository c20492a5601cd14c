/*
 * Builds the main menu under one root "Canvas" that carries MainMenuButtons, so every button below
 * calls back into that one script with a string key. Beside the faders, coins and two title logos,
 * the canvas holds five Animation panels (main, play, league, options, controls) and a clickable
 * promo banner.
 */
using UnityEngine;
using UnityEngine.UI;

// Scene 1: "MainMenu". MainMenuButtons slides the panels in and out, loads the other screens and
// sets the options; randad is the promo banner, langcheck the per-language art.
public static class MainMenuScene
{
	public static void Build()
	{
		// Every other object below is parented to this canvas, so a click command's path can end
		// at the panel and button names.
		MainMenuButtons m = SceneKit.Script<MainMenuButtons>("Canvas");
		GameObject c = m.gameObject;
		SceneKit.Faders(c);
		SceneKit.Coins(c);
		// The Arabic logo's caption has empty English text, so only arabicSet fills it, and only
		// in Arabic.
		SceneKit.ArText("Text", Logo(c, "Logo_ar", 0), string.Empty, "كرة القدم");
		SceneKit.Text("Text", Logo(c, "Logo_en", 1), "Football");

		GameObject main = SceneKit.Panel("Panel_Main", c);
		SceneKit.Labelled("Button_Play", main, "Play", "العب", () => m.Clicked("Play"));
		SceneKit.Labelled("Button_Team", main, "Team", "الفريق", () => m.Clicked("Team"));
		SceneKit.Labelled("Button_myteam2", main, "Nation", "المنتخب", () => m.Clicked("myteam2"));
		SceneKit.Labelled("Button_Souq", main, "Shop", "المتجر", () => m.Clicked("souq"));
		SceneKit.Labelled("Button_Options", main, "Options", "الإعدادات", () => m.Clicked("Options"));
		SceneKit.Labelled("Button_Controls", main, "Help", "المساعدة", () => m.Clicked("Controls"));
		SceneKit.Labelled("Button_Leaders", main, "Leaderboards", "المتصدرون", () => m.Clicked("Leaders"));
		// The label swaps with the language, so the button always names the language it switches
		// to.
		SceneKit.Labelled("Button_Lang", main, "عربي", "English", () => m.Clicked("lang"));

		GameObject play = SceneKit.Panel("Panel_Play", c);
		SceneKit.Labelled("Button_Exhibition", play, "Exhibition", "مباراة ودية", () => m.Clicked("exhibition"));
		SceneKit.Labelled("Button_League", play, "League", "الدوري", () => m.Clicked("League"));
		SceneKit.Labelled("Button_Story", play, "Story", "القصة", () => m.Clicked("Levels"));
		// Starts locked: a click command answers "is not interactable" until something sets
		// interactable.
		SceneKit.Labelled("Button_Cont2", play, "Continue Story", "متابعة القصة", () => m.Clicked("loadstory")).interactable = false;
		SceneKit.Button("Button_Back", play, () => m.Clicked("Back"));

		GameObject league = SceneKit.Panel("Panel_League", c);
		SceneKit.Labelled("Button_NewLeague", league, "New League", "دوري جديد", () => m.Clicked("newleague"));
		SceneKit.Labelled("Button_Cont", league, "Continue League", "متابعة الدوري", () => m.Clicked("loadleague")).interactable = false;
		SceneKit.Button("Button_Back2", league, () => m.Clicked("back2"));

		GameObject options = SceneKit.Panel("Panel_Options", c);
		// The slider's value goes straight to MainMenuButtons through onValueChanged.
		SceneKit.Slider("Slider_Music", options, m.musicslider);
		SceneKit.Slider("Slider_SFX", options, m.soundslider);
		SceneKit.ArText("Text_Layout2", options, "Semi", "شبه تلقائي");
		SceneKit.Button("Left2", options, () => m.Options("Left2"));
		SceneKit.Button("Right2", options, () => m.Options("Right2"));
		SceneKit.Button("Button_lefth", options, () => m.Options("lefth"));
		SceneKit.Button("Button_righth", options, () => m.Options("righth"));
		SceneKit.Button("Button_Back", options, () => m.Clicked("Back"));

		GameObject controls = SceneKit.Panel("Panel_Controls", c);
		SceneKit.Text("Text", controls);
		SceneKit.Text("Text_num", controls, "<b>1/2</b>");
		SceneKit.Button("Left", controls, () => m.Controls("Left"));
		SceneKit.Button("Right", controls, () => m.Controls("Right"));
		SceneKit.Button("Button_Back", controls, () => m.Clicked("Back"));

		GameObject banner = SceneKit.Obj("Banner", c);
		banner.AddComponent<RawImage>();
		randad ad = banner.AddComponent<randad>();
		ad.ads = new Texture[8];
		// i % 4 numbers each language from 0, so i = 5 gives "ad_en1" and i = 2 gives "ad_ar2".
		for (int i = 0; i < 8; i++) ad.ads[i] = new Texture2D(1, 1) { name = (i < 4 ? "ad_ar" : "ad_en") + i % 4 };
		// This button has no Image, so the click command's hidden check looks only at scale.
		banner.AddComponent<Button>().onClick.AddListener(ad.clickd);
	}

	// The title art of one language (arEQ0: 0 Arabic, 1 English); its caption is its child 0.
	static GameObject Logo(GameObject c, string name, int arEQ0)
	{
		// The Image's object is returned, so the caller's caption becomes its child 0.
		langcheck l = SceneKit.Image(name, c).gameObject.AddComponent<langcheck>();
		l.arEQ0 = arEQ0;
		l.is5 = true;
		return l.gameObject;
	}
}
