// Scene 5: "Team" (empty for now; its objects are added with the scripts that live there).
public static class TeamScene
{
	public static void Build()
	{
	}
}
