// Scene 6: "myteam2" (empty for now; its objects are added with the scripts that live there).
public static class MyTeam2Scene
{
	public static void Build()
	{
	}
}
