// Stand-in for the Google Analytics plug-in: it reports what it is asked and sends nothing.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public void StartSession() => Debug.Log( "GoogleAnalyticsV3.StartSession" );

	public void LogScreen( string title ) => Debug.Log( "GoogleAnalyticsV3.LogScreen " + title );
}
