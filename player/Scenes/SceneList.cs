using UnityEngine.Hosting;

// The scenes by build index, as the game's build settings list them.
public static class SceneList
{
	public static void Register()
	{
		Host.RegisterScene(0, "Splash", SplashScene.Build);
		Host.RegisterScene(1, "MainMenu", MainMenuScene.Build);
		Host.RegisterScene(2, "Exhibition", ExhibitionScene.Build);
		Host.RegisterScene(3, "League", LeagueScene.Build);
		Host.RegisterScene(4, "Story", StoryScene.Build);
		Host.RegisterScene(5, "Team", TeamScene.Build);
		Host.RegisterScene(6, "myteam2", MyTeam2Scene.Build);
		Host.RegisterScene(7, "Souq2", Souq2Scene.Build);
		Host.RegisterScene(8, "Play", PlayScene.Build);
	}
}
