using UnityEngine;

// Scene 7: "Souq2". newsouq sells special powers, abilities, features and upgrade points in four
// tabs (Panel_Stats); Back goes to team_prev.
public static class Souq2Scene
{
	public static void Build()
	{
		GameObject c = SceneKit.Obj("Canvas");
		SceneKit.Faders(c);
		SceneKit.Coins(c);
		newsouq shop = c.AddComponent<newsouq>();
		// Back is TeamMenuButtons.Clicked("Back"); disabled, its Start (which looks up the Team
		// screen's objects) does not run, and its handler still does.
		TeamMenuButtons back = c.AddComponent<TeamMenuButtons>();
		back.enabled = false;
		SceneKit.Button("Back", c, () => back.Clicked("Back"));
		SceneKit.Labelled("pricer2", c, string.Empty, null, shop.buy);

		// Panel_Stats: tab0..tab3 at children 0..3 (tab counts down: tab3 is row 0), the selected
		// tab's label at child 4, the descriptions, and each row's items in ptab0..ptab3.
		GameObject mother = SceneKit.Obj("Panel_Stats", c);
		string[] english = { "Points", "Features", "Abilities", "Powers" };
		string[] arabic = { "نقاط", "مميزات", "قدرات", "قوى خارقة" };
		for (int t = 0; t < 4; t++)
		{
			int tab = t;
			SceneKit.Labelled("tab" + t, mother, english[t], arabic[t], () => shop.pretab(tab));
		}
		SceneKit.ArText("Text", SceneKit.Obj("Selected", mother), english[3], arabic[3]);
		SceneKit.ArText("desc", mother, string.Empty, string.Empty);
		SceneKit.ArText("desc2ar", mother, string.Empty, "النقاط تطور خصائص فريقك في شاشة الفريق");
		SceneKit.Text("desc2en", mother, "Points upgrade your team's stats in the team screen");
		string[][] items = {
			new[] { "Chili", "Lightning", "Stamina", "Fireshot", "ForceField", "Slow" },
			new[] { "Special", "Keeper", "Charge", "Sprint1", "Sprint2", "Sprint3" },
			new[] { "Formation", "Weather", "Speed", "Legendary", "Duration", "NoAds" },
			new[] { "Point" } };
		for (int row = 0; row < 4; row++)
		{
			GameObject ptab = SceneKit.Obj("ptab" + row, mother);
			for (int g = 0; g < items[row].Length; g++)
			{
				int item = g;
				SceneKit.Image("done", SceneKit.Labelled(items[row][g], ptab, items[row][g], null, () => shop.click1(item)).gameObject);
			}
		}
		// The upgrade points' "done" mark (shown once no more can be bought) is ptab3's child 1.
		SceneKit.Image("done", SceneKit.Obj("Max", mother.transform.FindChild("ptab3").gameObject));
	}
}
