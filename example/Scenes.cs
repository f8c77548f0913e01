// Registers every scene of the game with its build index (menus and maps 0 to 3, levels after).
public static class Scenes
{
	public static void RegisterAll()
	{
		MenuScenes.Register();
		LevelScenes.Register();
		CustomerScenes.Register();
		TutorialScenes.Register();
		BossScenes.Register();
	}
}
