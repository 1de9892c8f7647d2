using UnityEngine;

/// <summary>
/// Game state shared between scenes through Singleton.
/// </summary>
public class GameController
{
	/// <summary>
	/// Set by the mission picker for the next scene.
	/// </summary>
	public int SelectedMission;

	/// <summary>
	/// The saved count of unlocked missions, 1 when none is saved.
	/// </summary>
	public int getUnlockedMissions()
	{
		return PlayerPrefs.GetInt( "unlockedMissions", 1 );
	}
}
