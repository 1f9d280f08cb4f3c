using UnityEngine;

public class S6_LoveCalculator : DiaryModule
{
	//reference to this script
	private static S6_LoveCalculator instance;
	public static S6_LoveCalculator Instance
	{
		get
		{
			//this variable checks if it has not been initialized, do so.
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(S6_LoveCalculator)) as S6_LoveCalculator;
			}

			return instance;
		}
	}

	void Start()
	{
		GlobalVariables.currentModule = "LoveCalculator";
		EscapeButtonManager.Instance.ResetLocations();
	}
}
