/// <summary>
/// The level state shared between scenes. The arrays are indexed by level number and hold
/// every level of the level scenes (5 to 15).
/// </summary>
public static class MainController {

	public static bool LevelCompleted;
	public static bool LevelPage;
	public static bool levelWon;
	public static bool playGame;
	public static bool levelFailed;
	public static int currentLevel;
	public static int leveltimeplayed;
	public static int adleveltimeplayed;
	// 1 gold, 2 silver, 3 bronze.
	public static int[] LevelMedals = new int[16];
	public static float[] LevelsTimes = new float[16];
}
