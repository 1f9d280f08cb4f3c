using UnityEngine;

public class S13_PhotoMatching : DiaryModule
{
	//reference to this script
	private static S13_PhotoMatching instance;
	public static S13_PhotoMatching Instance
	{
		get
		{
			//this variable checks if it has not been initialized, do so.
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(S13_PhotoMatching)) as S13_PhotoMatching;
			}

			return instance;
		}
	}

	public GameObject matchResult;
	public Animator calculatingAnimator;

	//The clip's end (PhotoMatchingCalculatingDone) stops the calculating sound
	public void Calculate()
	{
		SoundManager.Instance.Play_Calculating();
		calculatingAnimator.Play("Calculating");
	}

	public void CalculateDone()
	{
		matchResult.SetActive(true);
		SoundManager.Instance.Stop_Calculating();
	}

	void Start()
	{
		GlobalVariables.currentModule = "PhotoMatching";
		EscapeButtonManager.Instance.ResetLocations();
	}
}
