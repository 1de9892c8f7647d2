// The start: builds the scenes and prefabs as the editor holds them and feeds the input (README.md).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class Program
{
	static AudioClip click = new AudioClip { name = "click" };

	public static void Main()
	{
		// Setup only registers builders; LoadLevel queues the load for the end of a frame, and Run
		// frames until no timer or unstarted script remains, so Show prints a settled menu.
		Setup();
		Application.LoadLevel( "MainMenu" );
		Engine.Run();
		Show();
		for( string line; !Engine.quit && ( line = Console.ReadLine() ) != null; )
		{
			Handle( line );
			Show();
		}
	}

	public static void Setup()
	{
		Engine.Levels["MainMenu"] = () =>
		{
			MainMenuUiController menu = Screen<MainMenuUiController>( "MainMenu" );
			menu.clickClip = click;
			menu.adssObj = new GameObject( "Ads" );
			new GameObject( "GoogleAnalytics" ).AddComponent<GoogleAnalyticsV3>();
			new GameObject( "Fader" ).tag = "Fader";
		};
		Engine.Levels["MissionSelection"] = () =>
		{
			MissionSelectionUIController picker = Screen<MissionSelectionUIController>( "MissionSelection" );
			picker.clickClip = click;
			// Both fields get the same array of four buttons, named Mission1 to Mission4 in order.
			picker.missionArray = picker.TotalMissions = Enumerable.Range( 1, 4 ).Select( Mission ).ToArray();
		};
		Engine.Prefabs["QuitUI"] = () => Panel<QuitUIController>( "QuitUI" ).clickClip = click;
		Engine.Prefabs["Settings"] = () =>
		{
			OptionsUIController options = Panel<OptionsUIController>( "Settings" );
			options.clickClip = click;
			options.slider = options.gameObject.AddComponent<UISlider>();
			options.Music = Child( options, "Music" );
			options.Sound = Child( options, "Sound" );
		};
	}

	// A tap, Escape or a slider move (README.md); then frames until nothing is pending.
	public static void Handle( string line )
	{
		// A tap needs a MonoBehaviour on the target that declares a public parameterless instance
		// method named by the second word; inherited methods do not count.
		string[] words = line.Split( ' ' );
		// Only a two-word line can match a name, so Escape and lines of other lengths leave target
		// null.
		GameObject target = Engine.Scene.Find( g => words.Length == 2 && g.name == words[0] );
		if( line == "Escape" )
			Engine.key = KeyCode.Escape;
		else if( target == null )
			Console.WriteLine( "No such object: " + line );
		else if( target.GetComponent<UISlider>() is UISlider slider && float.TryParse( words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float value ) )
		{
			slider.sliderValue = value;
			target.SendMessage( "OnSliderChange", value );
		}
		// As in NGUI, a button whose collider is off takes no tap.
		else if( ( target.collider == null || target.collider.enabled ) && target.components.OfType<MonoBehaviour>().Any( c => c.GetType().GetMethod( words[1], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly, Type.EmptyTypes ) != null ) )
			target.SendMessage( words[1] );
		else
			Console.WriteLine( "No tap: " + line );
		// Frames run after every line, handled or not, so any loads, timers and coroutines it
		// started are finished before Show.
		Engine.Run();
	}

	static void Show()
	{
		Console.WriteLine( "Scene " + Engine.level + ", prefs: " + ( File.Exists( PlayerPrefs.path ) ? string.Join( " ", File.ReadAllLines( PlayerPrefs.path ) ) : "none" ) );
		foreach( GameObject g in Engine.Scene )
			Console.WriteLine( "  " + g.name + " [" + g.tag + "]" + string.Concat( g.components.Select( c => c switch
			{
				AudioSource a => a.isPlaying ? " music playing" : "",
				UISprite s => " sprite " + s.spriteName,
				UITexture t => t.enabled ? " lock shown" : " lock hidden",
				Collider b => b.enabled ? " collider on" : " collider off",
				_ => ""
			} ) ) );
	}

	// A screen's script with its music source, and the scene's "Admob" object.
	static T Screen<T>( string name ) where T : Component, new()
	{
		// The Admob object is made first, so it precedes the screen in the scene list, and the
		// screen itself stays Untagged.
		new GameObject( "Admob" ) { tag = "Admob" }.AddComponent<AdMobAds>();
		return Panel<T>( name, "Untagged" );
	}

	static T Panel<T>( string name, string tag = null ) where T : Component, new()
	{
		// The tag defaults to the name, so the QuitUI panel is tagged QuitUI.
		GameObject panel = new GameObject( name ) { tag = tag ?? name };
		panel.AddComponent<AudioSource>();
		return panel.AddComponent<T>();
	}

	static UISprite Child( Component parent, string name )
	{
		GameObject child = new GameObject( name );
		// Parenting puts the sprite under the panel, so destroying the panel also removes it.
		child.transform.parent = parent.transform;
		return child.AddComponent<UISprite>();
	}

	static GameObject Mission( int number )
	{
		GameObject button = new GameObject( "Mission" + number );
		// A new button has its collider off and its UITexture enabled, the locked state that Show
		// and the tests read.
		button.AddComponent<BoxCollider>().enabled = false;
		MissionClick mission = button.AddComponent<MissionClick>();
		mission.missionNo = number;
		mission.lockImage = button.AddComponent<UITexture>();
		return button;
	}
}
