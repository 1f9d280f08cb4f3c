using UnityEngine;

public class S4_DreamDiary : DiaryModule
{
	//reference to this script
	private static S4_DreamDiary instance;
	public static S4_DreamDiary Instance
	{
		get
		{
			//this variable checks if it has not been initialized, do so.
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(S4_DreamDiary)) as S4_DreamDiary;
			}

			return instance;
		}
	}

	void Start()
	{
		GlobalVariables.currentModule = "DreamDiary";
		EscapeButtonManager.Instance.ResetLocations();
	}
}
