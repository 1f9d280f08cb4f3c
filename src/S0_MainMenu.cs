using UnityEngine;
using System.Collections;

public class S0_MainMenu : DiaryModule
{
	//reference to this script
	private static S0_MainMenu instance;
	public static S0_MainMenu Instance
	{
		get
		{
			//this variable checks if it has not been initialized, do so.
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(S0_MainMenu)) as S0_MainMenu;
			}

			return instance;
		}
	}

	//Set when coming back from a module, so the diary opens at once without the key
	public static bool diaryPrepared = false;

	public bool allowPageTurning = false;
	public bool keyDragging = false;
	public bool keyAutoMove = false;
	public bool cannotClickOnKeyAnymore = false;

	public Transform key;
	public Transform keyLock;
	public Animator diaryAnimator;
	public CanvasGroup playHint;
	public GameObject newModulesBadge;
	public GameObject newModulesBadge2;

	void Start()
	{
		GlobalVariables.currentModule = "MainMenu";
		EscapeButtonManager.Instance.ResetLocations();

		if (diaryPrepared)
		{
			OpenDiary();
		}
	}

	//Until LockUnlock docks it, a tapped key moves to the lock by itself
	void Update()
	{
		if (keyAutoMove)
		{
			key.position = Vector3.MoveTowards(key.position, keyLock.position, Time.deltaTime * 1000.0f);
		}
	}

	//The key's Button
	public void KeyClicked()
	{
		if (!cannotClickOnKeyAnymore)
		{
			keyAutoMove = true;
		}
	}

	//The key's event trigger, when a drag on the key begins and ends
	public void KeyDragStarted()
	{
		if (!cannotClickOnKeyAnymore)
		{
			keyDragging = true;
		}
	}

	public void KeyDragEnded()
	{
		keyDragging = false;
	}

	public void ToggleDiaryAnimator(bool status)
	{
		diaryAnimator.enabled = status;
	}

	//The clip's events (PageFlip, AllowPageTurning, FadeInCategories...) go to the diary's AnimEvents
	public void OpenDiary()
	{
		ToggleDiaryAnimator(true);
		diaryAnimator.Play("DiaryOpen");
	}

	public IEnumerator FadeOutPlay()
	{
		while (playHint.alpha > 0)
		{
			playHint.alpha = Mathf.MoveTowards(playHint.alpha, 0, Time.deltaTime * 2.0f);
			yield return null;
		}
		playHint.gameObject.SetActive(false);
	}

	public void ClosePopup(string popupName)
	{
		transform.Find("PopUps/" + popupName).GetComponent<Animator>().Play("PopupClose");
	}

	public void CheckForNewModulesNotification()
	{
		newModulesBadge.SetActive(GlobalVariables.newModulesNotification);
		newModulesBadge2.SetActive(GlobalVariables.newModulesNotification2);
	}
}
