using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the module scenes share. The module sits on the scene's Canvas, whose PopUps child holds
/// TextDialogPopup1; the fields are set in the scene.
/// </summary>
public abstract class DiaryModule : MonoBehaviour
{
	//The locked item that the player picked to unlock with a video, it has a "Lock" child
	public GameObject lockedItemForVideo;
	public RawImage cameraView;
	public GameObject galleryPopup;

	public void SlotsBought(int numberOfSlots)
	{
		Transform slotsPopup = transform.Find("PopUps/TextDialogPopup1");
		slotsPopup.Find("AnimationHolder/Header/Text").GetComponent<Text>().text = LanguageManager.congratulations;
		slotsPopup.Find("AnimationHolder/Body/Text").GetComponent<Text>().text = numberOfSlots + " " + LanguageManager.newSlots;
		slotsPopup.gameObject.SetActive(true);
		slotsPopup.GetComponent<Animator>().Play("PopupOpen");
		EscapeButtonManager.Instance.previousLocation = EscapeButtonManager.Instance.currentLocation;
		EscapeButtonManager.Instance.currentLocation = EscapeButtonManager.LocationType.CustomPopup;
		SoundManager.Instance.Play_ItemUnlocked();
	}

	public void UnlockedSingleItem()
	{
		if (lockedItemForVideo != null)
		{
			lockedItemForVideo.transform.Find("Lock").gameObject.SetActive(false);
			PlayerPrefs.SetInt(lockedItemForVideo.name, 1);
			PlayerPrefs.Save();
			SoundManager.Instance.Play_ItemUnlocked();
		}
	}

	public void PermissionGrantedForCamera()
	{
		WebCamTexture webCamTexture = new WebCamTexture();
		cameraView.gameObject.SetActive(true);
		cameraView.texture = webCamTexture;
		webCamTexture.Play();
	}

	public void PermissionGrantedForStorage()
	{
		galleryPopup.SetActive(true);
	}

	//The host's empty activity closed, so the fake loading raised by the pause is removed
	public void EmptyActivityClosed()
	{
		FakeLoading.Instance.ActivateFakeLoading(false);
	}
}
