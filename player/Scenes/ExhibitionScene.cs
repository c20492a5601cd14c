using UnityEngine;

// Scene 2: "Exhibition". ExhibitionMenuButtons picks the opponent (12 teams) and the match options
// within the unlocks, then loads "Play".
public static class ExhibitionScene
{
	public static void Build()
	{
		ExhibitionMenuButtons e = SceneKit.Script<ExhibitionMenuButtons>("Canvas");
		GameObject c = e.gameObject;
		SceneKit.Coins(c);
		SceneKit.MatchSetup(c, e.Clicked);
		SceneKit.Button("TeamL", c, () => e.changeTeam(true));
		SceneKit.Button("TeamR", c, () => e.changeTeam(false));

		// center: child 0 is the title; children 1..4 are the selectors goL/goR(1..4) page.
		GameObject center = SceneKit.Obj("center", c);
		SceneKit.ArText("Title", center, "Options", "الخيارات");
		string[] names = { "Weather", "Speed", "Length", "Difficulty" };
		string[] english = { "Clear", "Normal", "2 Minutes", "Normal" };
		string[] arabic = { "مشمس", "طبيعي", "دقيقتان", "متوسطة" };
		for (int i = 0; i < 4; i++)
		{
			GameObject selector = SceneKit.Obj(names[i], center);
			int ind = i + 1;
			SceneKit.Arrows(selector, () => e.goL(ind), () => e.goR(ind), true);
			SceneKit.ArText("Text", selector, english[i], arabic[i]);
		}

		SceneKit.Labelled("Button_Play", c, "Play", "العب", () => e.Clicked("Play"));
		SceneKit.Labelled("Button_EditTeam", c, "Edit Team", "تعديل الفريق", () => e.Clicked("EditTeam"));
		SceneKit.Labelled("Button_Souq", c, "Shop", "المتجر", () => e.Clicked("souqer"));
		SceneKit.Button("Button_Back", c, () => e.Clicked("Back"));
	}
}
