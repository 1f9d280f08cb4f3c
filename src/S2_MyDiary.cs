using UnityEngine;

public class S2_MyDiary : DiaryModule
{
	//reference to this script
	private static S2_MyDiary instance;
	public static S2_MyDiary Instance
	{
		get
		{
			//this variable checks if it has not been initialized, do so.
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(S2_MyDiary)) as S2_MyDiary;
			}

			return instance;
		}
	}

	//Read by the entry slots when a sticker is dropped on them
	public int indexOfDraggableObject = -1;
	public GameObject selectedSticker;

	void Start()
	{
		GlobalVariables.currentModule = "MyDiary";
		EscapeButtonManager.Instance.ResetLocations();
	}
}
