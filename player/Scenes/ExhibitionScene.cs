// Scene 2: "Exhibition" (empty for now; its objects are added with the scripts that live there).
public static class ExhibitionScene
{
	public static void Build()
	{
	}
}
