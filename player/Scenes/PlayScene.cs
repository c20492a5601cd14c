// Scene 8: "Play" (empty for now; its objects are added with the scripts that live there).
public static class PlayScene
{
	public static void Build()
	{
	}
}
