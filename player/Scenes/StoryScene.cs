// Scene 4: "Story" (empty for now; its objects are added with the scripts that live there).
public static class StoryScene
{
	public static void Build()
	{
	}
}
