/*
 * Drives the MainMenu and MissionSelection scenes through Program.Setup and Program.Handle, then
 * checks the engine's log lines, the scene list and the saved prefs. Each test builds a new
 * instance, whose constructor clears the prefs file and the report list before the level builders
 * are registered again. Load queues a level, runs frames until nothing is pending and then feeds
 * the input lines one at a time, each followed by its own Run. Tests that must see a state in
 * mid-flight call Engine.Frame or SendMessage directly instead, since those do not drain the
 * timers.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The start's scenes, driven as the start drives them, each test from empty prefs.
public class GameTests
{
	public GameTests()
	{
		Engine.Reset();
		Program.Setup();
	}

	static void Load( string level, params string[] inputs )
	{
		Application.LoadLevel( level );
		Engine.Run();
		foreach( string input in inputs )
			Program.Handle( input );
	}

	static GameObject Find( string name ) => Engine.Scene.Find( g => g.name == name );

	static int Reported( string report ) => Engine.Reports.Count( r => r.StartsWith( report ) );

	static bool MusicPlaying( string screen ) => Find( screen ).GetComponent<AudioSource>().isPlaying;

	static string Sprite( string name ) => Find( name ).GetComponent<UISprite>().spriteName;

	static bool Unlocked( int mission ) => Find( "Mission" + mission ).collider.enabled && !Find( "Mission" + mission ).GetComponent<UITexture>().enabled;

	[Fact]
	public void MenuStartStartsAdsMusicAnalyticsAndLateBanner()
	{
		// The flag is static and outlives other tests; clearing it lets exactly one StartSession
		// be reported over the two loads below.
		typeof( MainMenuUiController ).GetField( "isSessionStart", BindingFlags.NonPublic | BindingFlags.Static ).SetValue( null, false );
		Application.LoadLevel( "MainMenu" );
		// Sixty frames of 0.05 s, the first of which only loads the level, come to about three
		// seconds, still short of the banner's timer; Run below lets it fire.
		for( int frame = 0; frame < 60; frame++ )
			Engine.Frame();
		Assert.Equal( 1, Reported( "HeyzapAds.start" ) );
		Assert.True( MusicPlaying( "MainMenu" ) );
		Assert.Equal( 0, Reported( "Admob ShowBanner" ) );
		Engine.Run();
		Assert.Equal( 1, Reported( "Admob ShowBanner" ) );
		Constants.setMusic( 1 );
		Load( "MainMenu" );
		Assert.False( MusicPlaying( "MainMenu" ) );
		Assert.Equal( 1, Reported( "GoogleAnalyticsV3.StartSession" ) );
		// One LogScreen per load of the menu.
		Assert.Equal( 2, Reported( "GoogleAnalyticsV3.LogScreen MainMenu" ) );
	}

	[Fact]
	public void FaderGoesAfterSixTenths()
	{
		Application.LoadLevel( "MainMenu" );
		Engine.Frame();
		// The first frame loads the scene and the second starts its scripts only 0.05 s later, too
		// soon for a removal at 0.6 s, which is twelve frames.
		Engine.Frame();
		Assert.NotNull( Find( "Fader" ) );
		Engine.Run();
		Assert.Null( Find( "Fader" ) );
		Assert.Equal( 0, Reported( "Trying to Invoke" ) );
	}

	[Fact]
	public void PlayClicksThenLoadsMissionSelection()
	{
		Load( "MainMenu" );
		// SendMessage skips Handle's Run, so the one frame after it shows the click while the
		// level change still waits.
		Find( "MainMenu" ).SendMessage( "Play" );
		Engine.Frame();
		Assert.Equal( 1, Reported( "PlayOneShot click" ) );
		Assert.Equal( "MainMenu", Engine.level );
		Engine.Run();
		Assert.Equal( "MissionSelection", Engine.level );
		// Tapping the fader's callback directly also ends on MissionSelection.
		Load( "MainMenu", "MainMenu PlayFaderCompleteCB" );
		Assert.Equal( "MissionSelection", Engine.level );
	}

	[Fact]
	public void SettingsOpensUnderTheMenuShowingThePrefs()
	{
		Constants.setSound( 1 );
		Load( "MainMenu", "MainMenu settingPressed" );
		Assert.Same( Find( "MainMenu" ).transform, Find( "Settings" ).transform.parent );
		Assert.Equal( "btnOn", Sprite( "Music" ) );
		Assert.Equal( "btnOff", Sprite( "Sound" ) );
		Assert.Equal( 0, PlayerPrefs.GetInt( "music", 1 ) );
	}

	[Fact]
	public void MenuAndQuitDialogOpenTheSameFiveUrls()
	{
		// Six menu taps, the last of which opens the quit dialog, then the dialog's five link
		// taps.
		Load( "MainMenu", "MainMenu ratePressed", "MainMenu moreGamesPressed", "MainMenu Game1Pressed", "MainMenu Game2Pressed", "MainMenu Game3Pressed", "MainMenu CrossPressed",
			"QuitUI RateUsPressed", "QuitUI MoreGamesPressed", "QuitUI Game1Pressed", "QuitUI Game2Pressed", "QuitUI Game3Pressed" );
		string[] urls = Engine.Reports.Where( r => r.StartsWith( "OpenURL" ) ).ToArray();
		Assert.Equal( 5, urls.Take( 5 ).Distinct().Count() );
		// The dialog opens the menu's five distinct URLs in the same order.
		Assert.Equal( urls.Take( 5 ), urls.Skip( 5 ) );
	}

	[Fact]
	public void CrossOpensQuitDialogAndInterstitial()
	{
		Load( "MainMenu", "MainMenu CrossPressed" );
		Assert.Same( Find( "MainMenu" ).transform, Find( "QuitUI" ).transform.parent );
		Assert.Equal( 1, Reported( "Admob ShowInterstitial" ) );
	}

	[Fact]
	public void EscapeOnMenuClosesAPanelElseOpensQuitDialog()
	{
		Load( "MainMenu", "Escape" );
		Assert.NotNull( Find( "QuitUI" ) );
		Program.Handle( "Escape" );
		Assert.Null( Find( "QuitUI" ) );
		Program.Handle( "MainMenu settingPressed" );
		Program.Handle( "Escape" );
		Assert.Null( Find( "Settings" ) ?? Find( "QuitUI" ) );
	}

	[Fact]
	public void PurchaseOfProductZeroRemovesAdsForGood()
	{
		Load( "MainMenu" );
		// Product 1 saves nothing; only product 0 sets AddsBought.
		Find( "MainMenu" ).SendMessage( "PurchaseSuccesCb", 1 );
		Assert.False( PlayerPrefs.HasKey( "AddsBought" ) );
		Find( "MainMenu" ).SendMessage( "PurchaseSuccesCb", 0 );
		Engine.Run();
		Assert.Null( Find( "Ads" ) );
		// Clearing the reports leaves only the second load to count banners in.
		Engine.Reports.Clear();
		Load( "MainMenu" );
		Assert.Null( Find( "Ads" ) );
		Assert.Equal( 0, Reported( "Admob ShowBanner" ) );
	}

	[Fact]
	public void PickerShowsNoBannerOnceAdsAreBought()
	{
		Load( "MainMenu" );
		Find( "MainMenu" ).SendMessage( "PurchaseSuccesCb", 0 );
		Engine.Reports.Clear();
		Load( "MissionSelection" );
		Assert.Equal( 0, Reported( "Admob ShowBanner" ) );
	}

	[Fact]
	public void MusicAndSoundButtonsToggle()
	{
		Load( "MainMenu", "MainMenu settingPressed", "Settings MusicClicked" );
		Assert.Equal( "btnOff", Sprite( "Music" ) );
		Assert.False( Constants.isMusicOn() || MusicPlaying( "MainMenu" ) );
		Program.Handle( "Settings MusicClicked" );
		Assert.True( Sprite( "Music" ) == "btnOn" && Constants.isMusicOn() && MusicPlaying( "MainMenu" ) );
		Program.Handle( "Settings SoundClicked" );
		Assert.Equal( "btnOff", Sprite( "Sound" ) );
		Program.Handle( "MainMenu ratePressed" );
		Assert.Equal( 1, Reported( "PlayOneShot" ) );
		Program.Handle( "Settings SoundClicked" );
		Assert.True( Constants.isSoundOn() );
	}

	[Fact]
	public void SliderSavesSensitivity()
	{
		// The third input goes through Handle's slider branch, and the invariant-culture float
		// lands in the file as sensitivity=0.25.
		Load( "MainMenu", "MainMenu settingPressed", "Settings 0.25" );
		Assert.Contains( "sensitivity=0.25", File.ReadAllLines( PlayerPrefs.path ) );
	}

	[Fact]
	public void BackClicksAndClosesSettingsAfterATenth()
	{
		Load( "MainMenu", "MainMenu settingPressed" );
		Find( "Settings" ).SendMessage( "BackPressed" );
		Engine.Frame();
		Assert.NotNull( Find( "Settings" ) );
		Engine.Run();
		// The Music child goes with its Settings parent.
		Assert.Null( Find( "Settings" ) ?? Find( "Music" ) );
		Assert.Equal( 2, Reported( "PlayOneShot click" ) );
	}

	[Fact]
	public void QuitDialogNoClosesItAndYesQuits()
	{
		Load( "MainMenu", "MainMenu CrossPressed", "QuitUI NoPressed" );
		Assert.Null( Find( "QuitUI" ) );
		Assert.NotNull( Find( "MainMenu" ) );
		Program.Handle( "MainMenu CrossPressed" );
		Program.Handle( "QuitUI YesPressed" );
		Assert.True( Engine.quit );
	}

	[Fact]
	public void PickerUnlocksTheFirstMissionOnly()
	{
		Load( "MissionSelection" );
		Assert.True( MusicPlaying( "MissionSelection" ) );
		Assert.Equal( 1, Reported( "Admob ShowBanner" ) );
		Assert.True( Unlocked( 1 ) );
		Assert.False( Unlocked( 2 ) );
	}

	[Fact]
	public void PickerUnlocksTheSavedCount()
	{
		PlayerPrefs.SetInt( "unlockedMissions", 3 );
		Load( "MissionSelection" );
		Assert.True( Unlocked( 3 ) );
		Assert.False( Unlocked( 4 ) );
	}

	[Fact]
	public void TapOnUnlockedMissionLoadsLevelSelection()
	{
		// Mission2 is still locked, its collider off, so Handle refuses the tap and the level
		// stays.
		Load( "MissionSelection", "Mission2 ItemClick" );
		Assert.Equal( "MissionSelection", Engine.level );
		Program.Handle( "Mission1 ItemClick" );
		// The singleton is static, so this value can outlive the test.
		Assert.Equal( 1, Singleton<GameController>.Instance.SelectedMission );
		Assert.Equal( 1, Reported( "PlayOneShot click" ) );
		Assert.Equal( 1, Reported( "HZInterstitialAd.show" ) );
		// LevelSelection has no builder, so the scene is left empty but the level name is set.
		Assert.Equal( "LevelSelection", Engine.level );
	}

	[Fact]
	public void HomeAndEscapeReturnToMenu()
	{
		Load( "MissionSelection", "MissionSelection homePressed" );
		Assert.Equal( "MainMenu", Engine.level );
		Load( "MissionSelection", "Escape" );
		Assert.Equal( "MainMenu", Engine.level );
		Assert.Equal( 1, Reported( "PlayOneShot click" ) );
	}
}
