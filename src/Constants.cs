public class Constants
{
	// Set by the level select; read by CheckCollide and lvlmanager.
	public static int Selected_Level;
	public static int tutorialIncremental;
}
