using UnityEngine;
using UnityEngine.UI;

// Scene 4: "Story". StoryButtons shows the map of 20 stages (headersc marks the player's one), a
// popup with a stage's six opponents and results, and loads "Play" for the current level.
public static class StoryScene
{
	public static void Build()
	{
		StoryButtons s = SceneKit.Script<StoryButtons>("Canvas");
		GameObject c = s.gameObject;
		s.countries = SceneKit.Nations;
		s.countriesar = new[] { "البحرين", "الكويت", "عمان", "قطر", "السعودية", "الإمارات", "الأرجنتين", "البرازيل", "ألمانيا" };
		s.pro1 = SceneKit.Sprites("weather", 2);
		s.pro2 = SceneKit.Sprites("ball", 4);
		SceneKit.Coins(c);
		SceneKit.MatchSetup(c, s.Clicked);
		SceneKit.MatchOptions(c, s.goL, s.goR);
		SceneKit.Text("Text", SceneKit.Obj("Stage", c));

		// The map: Map/Viewport/Imagebb holds the 20 stage buttons and the player's head.
		headersc map = SceneKit.Script<headersc>("Map", c);
		map.myheads = SceneKit.Sprites("head", 15);
		GameObject stages = SceneKit.Obj("Imagebb", SceneKit.Obj("Viewport", map.gameObject));
		for (int i = 1; i <= 20; i++)
		{
			string press = "storypress" + i;
			SceneKit.Button(press, stages, () => s.Clicked(press));
		}
		SceneKit.Image("hatter", stages);

		// The stage popup, closed (scale 0): children 5..10 are the six matches.
		GameObject popup = SceneKit.Obj("popup", c);
		popup.transform.localScale = Vector3.zero;
		SceneKit.Text("Textlast", popup);
		SceneKit.Labelled("Button_Play", popup, "Play", "العب", () => s.Clicked("Play"));
		SceneKit.Button("Button_Close", popup, () => s.Clicked("closer"));
		SceneKit.Text("Title", popup, "Stage");
		SceneKit.Image("Bg", popup);
		for (int i = 1; i <= 6; i++)
		{
			Image match = SceneKit.Image("Match" + i, popup);
			SceneKit.ArText("Text", match.gameObject, string.Empty, string.Empty);
			SceneKit.Image("Head", match.gameObject);
		}

		SceneKit.Labelled("Button_EditTeam", c, "Edit Team", null, () => s.Clicked("EditTeam"));
		SceneKit.Button("Button_Back", c, () => s.Clicked("back"));
	}
}
