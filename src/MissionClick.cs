/*
 * Attached to each mission button. It shows or hides the lock image and enables the collider, and
 * passes the button's missionNo to the mission selection controller when clicked.
 */
using UnityEngine;

public class MissionClick : MonoBehaviour 
{
	public int 	missionNo = 1;
	MissionSelectionUIController missionUIController;
	public UITexture lockImage;
	
	void Awake()
	{
		// The controller is looked up in Awake, so it is set before any click arrives.
		missionUIController = FindObjectOfType( typeof(MissionSelectionUIController) ) as MissionSelectionUIController;
	}
	
	void Start()
	{

	}
	
	public void hideLock()
	{
		lockImage.enabled = false;
	}
	
	public void showCollider()
	{
		gameObject.GetComponent<BoxCollider>().enabled = true;
	}
	
	public void showLock()
	{
		lockImage.enabled = true;
	}
	
	public void ItemClick()
	{
		missionUIController.MissionClicked( missionNo );
	}
}
