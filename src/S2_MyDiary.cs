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

	//A sticker's Button picks it up; its place among the stickers is its index in the icons folder
	public void PickUpSticker(GameObject sticker)
	{
		selectedSticker = sticker;
		indexOfDraggableObject = sticker.transform.GetSiblingIndex();
	}

	void Start()
	{
		GlobalVariables.currentModule = "MyDiary";
		EscapeButtonManager.Instance.ResetLocations();
	}
}
