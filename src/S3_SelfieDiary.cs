using UnityEngine;

public class S3_SelfieDiary : DiaryModule
{
	//reference to this script
	private static S3_SelfieDiary instance;
	public static S3_SelfieDiary Instance
	{
		get
		{
			//this variable checks if it has not been initialized, do so.
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(S3_SelfieDiary)) as S3_SelfieDiary;
			}

			return instance;
		}
	}

	void Start()
	{
		GlobalVariables.currentModule = "SelfieDiary";
		EscapeButtonManager.Instance.ResetLocations();
	}
}
