/// <summary>
/// The round's state, shared by every script.
/// </summary>
public static class GlobalData
{
	public static bool isInGamePlay;
	public static bool isInPause;
	public static bool isInTutorial;
	public static bool hasGameStarted;
}
