/*
 * Runs the main menu scene. Start turns music on per the setting, removes the ad object once ads
 * are bought, clears the fader after 0.6 s, logs the screen to analytics and shows a banner after
 * 3.3 s. Menu buttons go through waitforSound, which plays a click, waits briefly, then loads a
 * scene, opens a panel or opens a store page. The quit and settings panels are spawned as children
 * of this object. Update maps Escape onto them. The "AddsBought" pref is shared with the mission
 * screen's ad checks.
 */
using UnityEngine;
using System.Collections;

public class MainMenuUiController : MonoBehaviour 
{	
	/// <summary>
	/// Static, so it outlives scene reloads: the analytics session starts only on the first main
	/// menu load of each run.
	/// </summary>
	static bool isSessionStart = false;
	public GameObject adssObj;
	public AudioClip clickClip;
	
	/// <summary>
	/// Only id 0 counts. It saves the purchase flag, which later stops banners here and on the
	/// mission screen, and removes the ad object at once.
	/// </summary>
	void PurchaseSuccesCb( int id ) 
	{
		if( id == 0 )
		{
			PlayerPrefs.SetInt( "AddsBought", 1 );
			
			if(adssObj != null)
			{
				Destroy ( adssObj );
			}
		}
	}
	
	void Start () 
	{
		HeyzapAds.start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);
		
		if( Constants.isMusicOn() )
			audio.Play();
		
		SetInitialPrefs();
		// The fader is removed 0.6 s after the scene starts, not at once.
		Invoke ( "faderOut", 0.6f);
			
		GoogleAnalyticsV3 googleAnalytics = GameObject.FindObjectOfType( typeof(GoogleAnalyticsV3) ) as GoogleAnalyticsV3;
		
		if( googleAnalytics != null )
		{	
			if( !isSessionStart ) 
			{
				googleAnalytics.StartSession();
				isSessionStart = true;
			}
			
			googleAnalytics.LogScreen("MainMenu");
		}
		// The banner is delayed 3.3 s, and showBanner checks the purchase flag again when it runs.
		Invoke ("showBanner", 3.3f);
	}
	
	void SetInitialPrefs()
	{
		int prefsTampered = PlayerPrefs.GetInt("AddsBought", 0);
		if(prefsTampered == 1)
		{
			Destroy ( adssObj );
		}
	}

	void faderOut()
	{
		GameObject fader = GameObject.FindGameObjectWithTag ( "Fader" );
		if( fader != null )
			Destroy ( fader );
	}

	void showBanner()
	{
		GameObject admob = GameObject.FindGameObjectWithTag ( "Admob" );
		int buyprefs = PlayerPrefs.GetInt( "AddsBought", 0);
		
		if( admob != null && buyprefs == 0) {
		
			//show Banner
			admob.SendMessage( "ShowBanner" );
		}
	}
	
	public void Play()
	{
		// Every button goes through waitforSound so the click is heard before the action runs.
		StartCoroutine( waitforSound( 0 ));
	}

	public void PlayFaderCompleteCB()
	{
		Application.LoadLevel("MissionSelection");
	}
		
	public void ratePressed()
	{
		StartCoroutine( waitforSound( 2 ));
	}
	
	public void settingPressed()
	{
		StartCoroutine( waitforSound( 1 ));
	}

	public void moreGamesPressed()
	{
		StartCoroutine( waitforSound( 3 ));
	}
	
	public void CrossPressed()
	{	
		if( Constants.isSoundOn() )
			audio.PlayOneShot( clickClip, 1f );
		
		// The panel is parented here and its local position and scale are reset, so it shows
		// centred at normal size under this menu.
		GameObject quitUI = (GameObject)Instantiate( Resources.Load("QuitUI"));
		quitUI.transform.parent = this.transform;
		quitUI.transform.localPosition = Vector3.zero;
		quitUI.transform.localScale = Vector3.one;
		
		GameObject admob = GameObject.FindGameObjectWithTag ( "Admob" );
		if( admob != null )
			admob.SendMessage( "ShowInterstitial" );
	}
	
	public void Game1Pressed()
	{
		Application.OpenURL( "https://play.google.com/store/apps/details?id=com.zensavik.gameofbattlefield.warzone" );
	}
	
	public void Game2Pressed()
	{
		Application.OpenURL( "https://play.google.com/store/apps/details?id=com.zensavik.dragon.dungeon.run" );
	}
	
	public void Game3Pressed()
	{
		Application.OpenURL( "https://play.google.com/store/apps/details?id=com.zensavik.modern.firefighter.helicopter3d" );
	}
	
	IEnumerator waitforSound( int id )
	{
		if( Constants.isSoundOn() )
			audio.PlayOneShot( clickClip, 1f );
		
		// A 0.2 s wait lets the click start before a scene load can cut it off.
		yield return new WaitForSeconds(0.2f);
		
		// An id outside 0 to 3 only plays the click.
		switch( id )
		{
		case 0:
			Application.LoadLevel("MissionSelection");
			break;
			
		case 1:
			GameObject settings = (GameObject)Instantiate( Resources.Load("Settings"));
			settings.transform.parent = this.transform;
			settings.transform.localPosition = Vector3.zero;
			settings.transform.localScale = Vector3.one;
			break;
			
		case 2:
			Application.OpenURL ("https://play.google.com/store/apps/details?id=com.zensavik.counter.shoot.war");
			break;
			
		case 3:
			Application.OpenURL( "https://play.google.com/store/apps/developer?id=Pocket+king+Studios");
			break;
		}
	}
	
	void Update()
	{
		// The three Escape checks run in order in the same frame. Destroy is deferred to frame
		// end, so a quit panel closed by the first check is still found by the second, and it is
		// not reopened.
		if( Input.GetKeyDown( KeyCode.Escape ) && GameObject.FindGameObjectWithTag( "QuitUI" ) != null)
			Destroy ( GameObject.FindGameObjectWithTag( "QuitUI" ) );
		
		// With no panel open, Escape opens the quit panel and requests an interstitial.
		if( Input.GetKeyDown( KeyCode.Escape ) && GameObject.FindGameObjectWithTag( "QuitUI" ) == null && GameObject.FindGameObjectWithTag( "Settings" ) == null )
			CrossPressed();
		
		if( Input.GetKeyDown( KeyCode.Escape ) && GameObject.FindGameObjectWithTag( "Settings" ) != null)
			Destroy ( GameObject.FindGameObjectWithTag( "Settings" ) );		
	}
}
