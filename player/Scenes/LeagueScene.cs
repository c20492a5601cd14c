using UnityEngine;

// Scene 3: "League". LeagueButtons shows the table, the results of the stage and the next fixture
// of the 7-team league (the player is team 6) and loads "Play" for it.
public static class LeagueScene
{
	public static void Build()
	{
		LeagueButtons l = SceneKit.Script<LeagueButtons>("Canvas");
		GameObject c = l.gameObject;
		l.countries = new string[6];
		System.Array.Copy(SceneKit.Nations, l.countries, 6);
		l.fields = SceneKit.Sprites("field", 6);
		l.pro1 = SceneKit.Sprites("weather", 2);
		l.pro2 = SceneKit.Sprites("ball", 4);
		SceneKit.MatchSetup(c, l.Clicked);
		SceneKit.MatchOptions(c, l.goL, l.goR);
		SceneKit.Text("Text", SceneKit.Obj("Stage", c));
		SceneKit.Text("Text", SceneKit.Obj("Coins Panel", c));
		SceneKit.Image("Field", c);
		SceneKit.Image("flagOpp", c);

		// The results of the stage, one match at a time (Next pages them).
		GameObject results = SceneKit.Obj("Results", c);
		SceneKit.Image("flag1", results);
		SceneKit.Image("flag2", results);
		SceneKit.Text("score", results);
		SceneKit.Button("Button_Next", results, l.nextFeed);

		// The table by rank: played, won, goal difference, points, and the flags.
		foreach (string col in new[] { "col1", "col2", "col3", "col4" })
		{
			GameObject column = SceneKit.Obj(col, c);
			for (int i = 0; i < 7; i++) SceneKit.Text("Text", SceneKit.Obj("row" + (i + 1), column));
		}
		GameObject flags = SceneKit.Obj("Flags", c);
		for (int i = 0; i < 7; i++) SceneKit.Image("flag" + (i + 1), flags);

		SceneKit.Labelled("Button_Play", c, "Play", null, () => l.Clicked("Play"));
		SceneKit.Labelled("Button_EditTeam", c, "Edit Team", null, () => l.Clicked("EditTeam"));
		SceneKit.Button("Button_Back", c, () => l.Clicked("Back"));
	}
}
