using UnityEngine;

public class S9_Memories : DiaryModule
{
	//reference to this script
	private static S9_Memories instance;
	public static S9_Memories Instance
	{
		get
		{
			//this variable checks if it has not been initialized, do so.
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(S9_Memories)) as S9_Memories;
			}

			return instance;
		}
	}

	void Start()
	{
		GlobalVariables.currentModule = "Memories";
		EscapeButtonManager.Instance.ResetLocations();
	}
}
