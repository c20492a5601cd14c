using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// Scene 5: "Team". The team screen: TeamMenuButtons opens its panels (coin packs, flags, special
// power, skill gems, spend shop, career stats, formation); colorchangesc browses the kits.
public static class TeamScene
{
	public static void Build()
	{
		TeamMenuButtons t = SceneKit.Script<TeamMenuButtons>("Canvas");
		GameObject c = t.gameObject;
		GameObject spend = SceneKit.Panel("Panel_Spend", c);
		colorchangesc k = SceneKit.TeamHub(t, spend, t.changeGender);
		foreach (string arrow in new[] { "HL", "HR", "AL", "AR" })
			SceneKit.Button(arrow, c, () => k.Mugs(arrow));
		SceneKit.Image("edit_flag", c);
		SceneKit.Image("SpecPow", c);
		SceneKit.Image("GemIcon", c).gameObject.AddComponent<delifgem>();
		SceneKit.Text("Text", SceneKit.Obj("Gems Panel", c));
		SceneKit.Labelled("Buy", c, "Coins", null, () => t.Clicked("buy"));
		SceneKit.Labelled("Flag", c, "Flag", null, () => t.Clicked("flag"));
		SceneKit.Labelled("Special", c, "Special", null, () => t.Clicked("special"));
		SceneKit.Labelled("Gems", c, "Skill Gems", null, () => t.Clicked("Gems"));
		SceneKit.Labelled("Spend", c, "Shop", null, () => t.Clicked("Spend"));
		SceneKit.Labelled("Stats", c, "Stats", null, () => t.Clicked("Stats"));
		SceneKit.Labelled("formation", c, "Formation", null, () => t.Clicked("Formation")).interactable = false;
		SceneKit.FormationPanel(c, () => t.Clicked("close"));

		// Coin packs.
		GameObject inapp = SceneKit.Panel("Panel_inapp", c);
		inappsc packs = inapp.AddComponent<inappsc>();
		packs.spritelist = SceneKit.Sprites("pack", 6);
		packs.exps = new string[6];
		packs.mybutton = SceneKit.ButtonPrefab("PackButton");
		// Buying the chosen pack is a purchase: it goes to the store through spendsc.inappDo (the
		// pack shown in Exp), and only a paid purchase would credit the coins (inappsc.SavedSp).
		arabicSet chosen = SceneKit.ArText("Exp", inapp, string.Empty, string.Empty).GetComponent<arabicSet>();
		Picker(inapp, () => spend.GetComponent<spendsc>().inappDo(System.Array.IndexOf(packs.exps, chosen.s)), t);

		SceneKit.Button("Close", SceneKit.Flags("Panel_Flags", c).gameObject, () => t.Clicked("close"));

		// The special power to take into matches; inp1..inp6 light up with the abilities owned.
		GameObject special = SceneKit.Panel("Panel_Special", c);
		specialSc powers = special.AddComponent<specialSc>();
		powers.spritelist = SceneKit.Sprites("special", 6);
		powers.exps = new string[6];
		powers.mybutton = SceneKit.ButtonPrefab("SpecialButton");
		Picker(special, powers.SavedSp, t);
		SceneKit.Text("Exp", special);
		for (int i = 1; i <= 6; i++) SceneKit.Obj("inp" + i, special).AddComponent<RawImage>();

		// Skill gems: one raises a team stat by a level.
		GameObject gems = SceneKit.Panel("Panel_Stats", c);
		statsSc stats = gems.AddComponent<statsSc>();
		string[] skills = { "Speed", "Stamina", "Shot Power", "Shot Accuracy", "Tackle", "Keeper" };
		for (int i = 1; i <= 6; i++)
		{
			int n = i;
			Button b = SceneKit.Labelled("stat" + n, gems, skills[n - 1], null, () => stats.upgrade(n));
			SceneKit.Text("lev", b.gameObject);
		}
		SceneKit.Button("Close", gems, () => t.Clicked("close"));

		GameObject career = SceneKit.Panel("Panel_Stats2", c);
		career.AddComponent<realStatsSc>();
		SceneKit.Text("AlmightyTextar", career);
		SceneKit.Obj("ScrollbarStats", career).AddComponent<Scrollbar>();
		SceneKit.Button("Close", career, () => t.Clicked("close"));

		Shop(spend, t);
	}

	// A list panel's picker parts: its Scroller, Button_Save (save) and Close.
	static void Picker(GameObject panel, UnityAction save, TeamMenuButtons t)
	{
		SceneKit.Scroller("Scroller", panel);
		SceneKit.Button("Button_Save", panel, save);
		SceneKit.Button("Close", panel, () => t.Clicked("close"));
	}

	// Panel_Spend: spendsc's six tabs (flags, kits, abilities, specials, team level, game modes).
	static void Shop(GameObject spend, TeamMenuButtons t)
	{
		spendsc shop = spend.AddComponent<spendsc>();
		shop.correctIm = SceneKit.Prefab(SceneKit.Obj("correctIm")).transform;
		shop.colorButt = SceneKit.ButtonPrefab("KitButton").transform;
		shop.Mspritelist = SceneKit.Sprites("mode", 7);
		string[] tabs = { "Flags", "Kits", "Abilities", "Specials", "Level", "Modes" };
		shop.Tabs = new Button[6];
		shop.Scrollers = new GameObject[6];
		GameObject[] lists = new GameObject[6];
		for (int i = 0; i < 6; i++)
		{
			int tab = i;
			shop.Tabs[i] = SceneKit.Labelled("Tab" + i, spend, tabs[i], null, () => shop.changeTab(tab));
			lists[i] = SceneKit.Scroller("Scroller" + i, spend);
			shop.Scrollers[i] = lists[i].transform.parent.parent.gameObject;
		}
		// The abilities are fixed buttons (the other lists are made by spendsc).
		for (int i = 0; i < 6; i++)
		{
			int ind = i;
			SceneKit.Button("inp" + (i + 1), lists[2], () => shop.ClickedActive(ind));
		}
		SceneKit.Labelled("Button_Home", shop.Scrollers[1], "Home", null, shop.changeHome);
		SceneKit.Labelled("GemButton", shop.Scrollers[4], "Team Level", null, shop.useGem);
		SceneKit.ArText("Exp", spend, string.Empty, string.Empty);
		SceneKit.Text("CostText", spend);
		SceneKit.Labelled("Button_Spend", spend, "Buy", null, shop.Acquire);
		SceneKit.Button("Close", spend, () => t.Clicked("close"));
	}
}
