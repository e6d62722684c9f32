using UnityEngine;

public class PreferenceManager
{
	// The saved jump tutorial preference, 0 when never saved.
	public static int getJumpTutorial ()
	{
		return PlayerPrefs.GetInt ("JumpTutorial", 0);
	}
}
