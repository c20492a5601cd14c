// Scene 1: "MainMenu" (empty for now; its objects are added with the scripts that live there).
public static class MainMenuScene
{
	public static void Build()
	{
	}
}
