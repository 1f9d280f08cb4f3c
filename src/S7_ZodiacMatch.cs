using UnityEngine;

public class S7_ZodiacMatch : DiaryModule
{
	//reference to this script
	private static S7_ZodiacMatch instance;
	public static S7_ZodiacMatch Instance
	{
		get
		{
			//this variable checks if it has not been initialized, do so.
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(S7_ZodiacMatch)) as S7_ZodiacMatch;
			}

			return instance;
		}
	}

	public GameObject secondPages;
	public Animator calculatingAnimator;

	//The clip's end (ZodiacFadeInSecondPages) stops the calculating sound
	public void Calculate()
	{
		SoundManager.Instance.Play_Calculating();
		calculatingAnimator.Play("Calculating");
	}

	public void StartFadeInSecondPages()
	{
		secondPages.SetActive(true);
		secondPages.GetComponent<Animator>().Play("SecondPagesFadeIn");
	}

	void Start()
	{
		GlobalVariables.currentModule = "ZodiacMatch";
		EscapeButtonManager.Instance.ResetLocations();
	}
}
