// Scene 7: "Souq2" (empty for now; its objects are added with the scripts that live there).
public static class Souq2Scene
{
	public static void Build()
	{
	}
}
