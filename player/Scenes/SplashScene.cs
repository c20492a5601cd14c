// Scene 0: the splash, whose script chooses the language on first launch and opens scene 1 after 3 s.
public static class SplashScene
{
	public static void Build()
	{
		SceneKit.Script<firstSceneScript>("firstScene");
	}
}
