using UnityEngine;

/// <summary>
/// Music and sound switches, saved in the prefs as 0 for on and 1 for off. A missing key counts as on.
/// </summary>
public class Constants
{
	public static bool isMusicOn()
	{
		return PlayerPrefs.GetInt( "music", 0 ) == 0;
	}

	public static bool isSoundOn()
	{
		return PlayerPrefs.GetInt( "sound", 0 ) == 0;
	}

	public static void setMusic( int value )
	{
		PlayerPrefs.SetInt( "music", value );
	}

	public static void setSound( int value )
	{
		PlayerPrefs.SetInt( "sound", value );
	}
}
