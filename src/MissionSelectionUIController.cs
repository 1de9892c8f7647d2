/*
 * Drives the mission selection screen. Start plays music, shows a banner unless ads are bought,
 * reads the unlocked count from GameController, then sets each mission button locked or unlocked.
 * A mission click stores the choice in GameController before loading LevelSelection. Home and
 * Escape return to MainMenu.
 */
using UnityEngine;
using System.Collections;

public class MissionSelectionUIController : MonoBehaviour 
{
	public AudioClip clickClip;

	public GameObject[] missionArray;
	public GameObject[] TotalMissions;
	
	/// <summary>
	/// A count, not an index. Missions 0 to count-1 are unlocked.
	/// </summary>
	int unlockedMissions = 1;
	
	void Start () 
	{
		if( Constants.isMusicOn() )
		{
			audio.Play();
		}
		
		GameObject admob = GameObject.FindGameObjectWithTag ( "Admob" );
		int buyprefs = PlayerPrefs.GetInt( "AddsBought", 0);
		
		if( admob != null && buyprefs == 0) 
		{	
			//show Banner
			admob.SendMessage( "ShowBanner" );
		}
		
		unlockedMissions = Singleton<GameController>.Instance.getUnlockedMissions();
		
		StartCoroutine( InstantiateMissions() );
	}
	
	IEnumerator InstantiateMissions()
	{
		Debug.Log ( "unlocked stages ");	
		
		// The loop bound is TotalMissions, but the loop indexes missionArray, so missionArray must
		// be at least as long. For example, with 3 unlocked, indices 0 to 2 get their collider and
		// no lock, and index 3 and up show the lock.
		for( int i = 0 ; i < TotalMissions.Length ; i++ )
		{
			if( i < unlockedMissions )
			{	
				missionArray[i].collider.enabled = true;
				missionArray[i].GetComponent<MissionClick>().hideLock();
				missionArray[i].GetComponent<MissionClick>().showCollider();
			}
			else
			{
				missionArray[i].GetComponent<MissionClick>().showLock();
			}
		}
		
		yield return new WaitForSeconds(0.2f);	
	}

	IEnumerator waitforSound( int id )
	{	
		if( Constants.isSoundOn() )
			audio.PlayOneShot( clickClip );
		
		yield return new WaitForSeconds(0.15f);

		switch( id )
		{
			case 1:
				Application.LoadLevel("Store");
				Resources.UnloadUnusedAssets();
				break;
			case 2:
				Application.LoadLevel("LevelSelection");
				Resources.UnloadUnusedAssets();
				// Scene loading finishes on a later frame, so this interstitial request runs while
				// this object still exists.
				show_ads();
				break;
			case 3:
				Application.LoadLevel("MainMenu");
				Resources.UnloadUnusedAssets();
				break;
		}
	}
	
	public void homePressed()
	{
		StartCoroutine( waitforSound( 3 ) );
	}
	
	
	public void MissionClicked( int mNo )
	{
		// The mission number must be stored before the coroutine loads LevelSelection.
		Singleton<GameController>.Instance.SelectedMission = mNo;
		StartCoroutine( waitforSound( 2 ) );
	}

	void show_ads()
	{
		GameObject admob = GameObject.FindGameObjectWithTag ( "Admob" );
		int buyprefs = PlayerPrefs.GetInt( "AddsBought", 0);

		if( admob != null && buyprefs == 0) 
		{
			HZInterstitialAd.show("default");
		}
	}

	void Update()
	{
		// Escape leaves at once, with no click sound or delay.
		if( Input.GetKeyDown( KeyCode.Escape ) )
		{
			Application.LoadLevel("MainMenu");
			Resources.UnloadUnusedAssets();
		}
	}
}
