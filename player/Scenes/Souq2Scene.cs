using UnityEngine;
using UnityEngine.UI;

// Scene 7: "Souq2". newsouq sells special powers, abilities, features and upgrade points in four
// tabs (Panel_Stats); TeamMenuButtons goes back to team_prev.
public static class Souq2Scene
{
	public static void Build()
	{
		// TeamMenuButtons shows the coins (currmon) and takes Back (and Escape) to team_prev. It looks
		// up the team screen's header too, which the shop does not show.
		TeamMenuButtons t = SceneKit.Script<TeamMenuButtons>("Canvas");
		GameObject c = t.gameObject;
		SceneKit.TeamHub(t, c, null);
		foreach (Text header in c.GetComponentsInChildren<Text>())
			if (header.name != "currmon") header.enabled = false;
		newsouq shop = c.AddComponent<newsouq>();
		SceneKit.Labelled("pricer2", c, string.Empty, null, shop.buy);

		// Panel_Stats: tab0..tab3 at children 0..3 (tab counts down: tab3 is row 0), the selected
		// tab's label at child 4, the descriptions, and each row's items in ptab0..ptab3.
		GameObject mother = SceneKit.Obj("Panel_Stats", c);
		string[] english = { "Points", "Features", "Abilities", "Powers" };
		string[] arabic = { "نقاط", "مميزات", "قدرات", "قوى خارقة" };
		for (int i = 0; i < 4; i++)
		{
			int tab = i;
			SceneKit.Labelled("tab" + i, mother, english[i], arabic[i], () => shop.pretab(tab));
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
