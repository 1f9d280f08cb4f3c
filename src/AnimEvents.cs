/*
 * Hooks with no arguments that play child animations, show or hide objects, play sounds, load a
 * scene, or forward to the menu, diary, zodiac and photo-matching singletons. Each method is
 * self-contained and keeps no state between calls, apart from the delayed call that
 * CheckForNewModulesNotification queues.
 */
using UnityEngine;

public class AnimEvents : MonoBehaviour
{
	
	private void PageFlip()
	{
		// Children are found by path relative to this object. If a child is renamed, Find returns
		// null and the GetComponent or SetActive call that follows throws.
		transform.Find("DiaryTop").GetComponent<Animator>().Play("DiaryPageFlip");
		
		transform.Find("CategoriesHolder").gameObject.SetActive(true);
		transform.Find("ButtonsHolder").gameObject.SetActive(true);
	}

	private void AllowPageTurning()
	{
		// Page turning is re-enabled first, then the diary animator is toggled off through the
		// menu.
		S0_MainMenu.Instance.allowPageTurning = true;
		S0_MainMenu.Instance.ToggleDiaryAnimator(false);
	}

	private void TurnOffParentObject()
	{
		// Deactivating the parent hides this object as well, including its own Animator.
		this.transform.parent.gameObject.SetActive(false);
	}

	private void TurnOffDiaryObject()
	{
		S5_FriendshipDiary.Instance.TurnOffDiary();
	}

	private void DisableObject()
	{
		this.gameObject.SetActive(false);
	}

	private void Play_ItemUnlocked()
	{
		SoundManager.Instance.Play_ItemUnlocked();
	}

	private void Play_PageTurning()
	{
		SoundManager.Instance.Play_PageTurning();
	}

	private void FadeInCategories()
	{
		transform.Find("CategoriesHolder").GetComponent<Animator>().Play("CategoriesFadeIn");
		
		if (!GlobalVariables.removeAdsBought)
		{
			// The native ad under the categories holder loads after 0.25 seconds, and only while
			// ad removal has not been bought.
			transform.Find("CategoriesHolder/8_More Apps/NativeAdHolder").GetComponent<FacebookNativeAd>().LoadAdWithDelay(0.25f);
		}
	}
	private void ZodiacFadeInSecondPages()
	{
		S7_ZodiacMatch.Instance.StartFadeInSecondPages();
		SoundManager.Instance.Stop_Calculating();
		SoundManager.Instance.Play_CalculateWin();
	}

	private void ZodiacCalculateWinSound()
	{
		SoundManager.Instance.Stop_Calculating();
		SoundManager.Instance.Play_CalculateWin();
	}

	public void ClosePopup()
	{
		GetComponent<Animator>().Play("PopupClose");
		SoundManager.Instance.Play_ButtonClick();
	}

	private void CheckForNewModulesNotification()
	{
		// Invoke looks up the target by its name string, so renaming
		// CheckForNewModulesNotificationAfterDelay makes this call find nothing. The 0.25 second
		// delay follows scaled time.
		Invoke("CheckForNewModulesNotificationAfterDelay", 0.25f);
	}

	private void CheckForNewModulesNotificationAfterDelay()
	{
		S0_MainMenu.Instance.CheckForNewModulesNotification();
	}

	private void PhotoMatchingCalculatingDone()
	{
		S13_PhotoMatching.Instance.CalculateDone();
	}

	private void TransitionONfinished()
	{
		// The scene is loaded by the name "Loading", so a scene with that name must be available
		// to load.
		Application.LoadLevel("Loading");
	}

	private void TransitionOFFfinished()
	{
		this.transform.parent.gameObject.SetActive(false);
	}

	
}
