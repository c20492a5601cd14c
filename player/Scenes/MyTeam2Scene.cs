using UnityEngine;

// Scene 6: "myteam2". The nation picker: colorchangesc steps through the nine teams (docheck2),
// sells the locked ones (buy) and picks the male or female kit; TeamMenuButtons keeps the team
// name and goes back to team_prev.
public static class MyTeam2Scene
{
	public static void Build()
	{
		TeamMenuButtons t = SceneKit.Script<TeamMenuButtons>("Canvas");
		GameObject c = t.gameObject;
		colorchangesc k = SceneKit.TeamHub(t, c, null);
		// Picking a kit goes through colorchangesc.Mugs, which also saves it as the kit the matches
		// use (myhomekit).
		SceneKit.KitPicker(k, c, k.Mugs);
		SceneKit.Button("HL2", c, () => k.docheck2("HL2"));
		SceneKit.Button("HR2", c, () => k.docheck2("HR2"));
	}
}
