using UnityEngine;

/// <summary>
/// Handles the back key: it closes the offer wall or the text dialog popup of the current scene
/// and returns to the previous location. The object survives scene loads.
/// </summary>
public class EscapeButtonManager : MonoBehaviour
{
	//reference to this script
	private static EscapeButtonManager instance;
	public static EscapeButtonManager Instance
	{
		get
		{
			//this variable checks if it has not been initialized, do so.
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(EscapeButtonManager)) as EscapeButtonManager;
			}

			return instance;
		}
	}

	public enum LocationType
	{
		Scene,
		OfferWall,
		CustomPopup
	}

	public LocationType currentLocation = LocationType.Scene;
	public LocationType previousLocation = LocationType.Scene;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	public void ResetLocations()
	{
		currentLocation = LocationType.Scene;
		previousLocation = LocationType.Scene;
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			switch (currentLocation)
			{
			case LocationType.OfferWall:
				//The offer wall is opened by activating it
				GameObject.Find("PopUps").transform.Find("PopUpCrossPromotionOfferWall").gameObject.SetActive(false);
				currentLocation = previousLocation;
				break;
			case LocationType.CustomPopup:
				//The popup is opened with "PopupOpen", its "PopupClose" clip turns it off
				GameObject.Find("PopUps").transform.Find("TextDialogPopup1").GetComponent<Animator>().Play("PopupClose");
				currentLocation = previousLocation;
				break;
			}
		}
	}
}
