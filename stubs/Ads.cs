// Stand-ins for the Heyzap SDK and the AdMob plug-in: they report what they are asked and show no ad.
using UnityEngine;

public class HeyzapAds
{
	public const int FLAG_NO_OPTIONS = 0;

	public static void start( string publisherId, int options ) => Debug.Log( "HeyzapAds.start " + publisherId );
}

public class HZInterstitialAd
{
	public static void show( string tag ) => Debug.Log( "HZInterstitialAd.show " + tag );
}

/// <summary>
/// The ad object that the scenes tag "Admob"; the scripts reach it by message.
/// </summary>
public class AdMobAds : MonoBehaviour
{
	void ShowBanner() => Debug.Log( "Admob ShowBanner" );

	void ShowInterstitial() => Debug.Log( "Admob ShowInterstitial" );
}
