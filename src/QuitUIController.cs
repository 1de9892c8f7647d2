/*
 * Buttons of the quit panel that the main menu spawns: quit the app, close the panel, or open
 * store pages.
 */
using UnityEngine;

public class QuitUIController : MonoBehaviour 
{
	public AudioClip clickClip;
	
	void Start () 
	{
		
	}

	public void YesPressed()
	{
		// No effect in the editor. The platform only quits in a built player.
		Application.Quit();		
	}
	
	public void NoPressed()
	{
		// Closing the panel lets the main menu's Escape handling open it again, since it checks
		// for the "QuitUI" tag.
		Destroy ( gameObject );
		Resources.UnloadUnusedAssets();
	}
	
	public void MoreGamesPressed()
	{
		// Opens an external page, and the app stays open behind it.
		Application.OpenURL( "https://play.google.com/store/apps/developer?id=Pocket+king+Studios");
	}
	
	public void RateUsPressed()
	{
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.zensavik.counter.shoot.war");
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
}
