/*
 * Runs the settings panel. It reads the music and sound prefs to set the toggle sprites, flips
 * them on click through Constants, and stops or restarts the main menu's AudioSource. It also
 * saves the slider as "sensitivity" and removes itself on Back.
 */
using UnityEngine;

public class OptionsUIController : MonoBehaviour 
{
	public UISprite Music;
	public UISprite Sound;
	public UISlider slider;
	public AudioClip clickClip;
	
	AudioSource source;
	
	void Awake()
	{
		
	}
	
	void Start()
	{	
		// The main menu's AudioSource is used, so music toggles act on the track already playing.
		// This needs a MainMenuUiController in the scene.
		source =  FindObjectOfType<MainMenuUiController>().GetComponent<AudioSource>();
		setBtns();
	}

	void setBtns()
	{
		if( !PlayerPrefs.HasKey( "music" ) )
		{
			// A missing key is written as 0, the same value MusicClicked writes when switching
			// music on, so the default is on.
			PlayerPrefs.SetInt( "music", 0 );
			Music.spriteName =  "btnOn";	
		}
		else
		{
			if(!Constants.isMusicOn())
				Music.spriteName =  "btnOff";	
			else
				Music.spriteName =  "btnOn";	
		}

		if( !PlayerPrefs.HasKey( "sound" ) )
		{
			PlayerPrefs.SetInt( "sound", 0 );
			Sound.spriteName = "btnOn";	
		}
		else
		{
			if(!Constants.isSoundOn() )
				Sound.spriteName = "btnOff";	
			else
				Sound.spriteName = "btnOn";	
		}
	}
	
	public void MusicClicked()
	{
		if( Constants.isMusicOn() )
		{
			Music.spriteName =  "btnOff";	
			// 1 is written when turning off and 0 when turning on.
			Constants.setMusic( 1 );
			source.Stop();
		}
		else
		{	
			Music.spriteName =  "btnOn";
			Constants.setMusic( 0 );
			source.Play();
		}
	}
	
	public void SoundClicked()
	{
		if( Constants.isSoundOn() )
		{
			Sound.spriteName =  "btnOff";
			Constants.setSound( 1 );
		}
		else
		{
			Sound.spriteName =  "btnOn";
			Constants.setSound( 0 );
		}
	}
		
	public void OnSliderChange()
	{	
		PlayerPrefs.SetFloat( "sensitivity", slider.sliderValue );
	}
	
	public void BackPressed()
	{
		if( Constants.isSoundOn() )
			audio.PlayOneShot( clickClip );

		// The 0.1 s delay lets the click begin before the panel goes.
		Destroy ( gameObject, 0.1f );
		Resources.UnloadUnusedAssets();
	}
}
