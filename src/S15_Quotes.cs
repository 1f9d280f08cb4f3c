using UnityEngine;

public class S15_Quotes : DiaryModule
{
	//reference to this script
	private static S15_Quotes instance;
	public static S15_Quotes Instance
	{
		get
		{
			//this variable checks if it has not been initialized, do so.
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(S15_Quotes)) as S15_Quotes;
			}

			return instance;
		}
	}

	void Start()
	{
		GlobalVariables.currentModule = "Quotes";
		EscapeButtonManager.Instance.ResetLocations();
	}
}
