using UnityEngine;

public class S1_DiaryDesign : DiaryModule
{
	//reference to this script
	private static S1_DiaryDesign instance;
	public static S1_DiaryDesign Instance
	{
		get
		{
			//this variable checks if it has not been initialized, do so.
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(S1_DiaryDesign)) as S1_DiaryDesign;
			}

			return instance;
		}
	}

	void Start()
	{
		GlobalVariables.currentModule = "DiaryDesign";
		EscapeButtonManager.Instance.ResetLocations();
	}
}
