using UnityEngine;

public class S5_FriendshipDiary : DiaryModule
{
	//reference to this script
	private static S5_FriendshipDiary instance;
	public static S5_FriendshipDiary Instance
	{
		get
		{
			//this variable checks if it has not been initialized, do so.
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(S5_FriendshipDiary)) as S5_FriendshipDiary;
			}

			return instance;
		}
	}

	public GameObject diaryView;

	//The clip's end (TurnOffDiaryObject) turns the diary off
	public void CloseDiary()
	{
		diaryView.GetComponent<Animator>().Play("DiaryClose");
	}

	public void TurnOffDiary()
	{
		diaryView.SetActive(false);
	}

	void Start()
	{
		GlobalVariables.currentModule = "FriendshipDiary";
		EscapeButtonManager.Instance.ResetLocations();
	}
}
