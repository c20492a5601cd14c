// Scene 3: "League" (empty for now; its objects are added with the scripts that live there).
public static class LeagueScene
{
	public static void Build()
	{
	}
}
