using UnityEngine;
using System.Collections;

public class S10_Quiz : MonoBehaviour
{
	//reference to this script
	private static S10_Quiz instance;
	public static S10_Quiz Instance
	{
		get
		{
			//this variable checks if it has not been initialized, do so.
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(S10_Quiz)) as S10_Quiz;
			}

			return instance;
		}
	}

	public CanvasGroup quizPopup;

	public void CloseQuizInterfacePopup(float delay)
	{
		StartCoroutine(FadeOutQuizPopup(delay));
	}

	//After the delay the quiz popup fades to 0, then it is hidden and the fake loading removed
	IEnumerator FadeOutQuizPopup(float delay)
	{
		yield return new WaitForSeconds(delay);

		while (quizPopup.alpha > 0)
		{
			quizPopup.alpha = Mathf.MoveTowards(quizPopup.alpha, 0, Time.deltaTime * 2.0f);
			yield return null;
		}
		quizPopup.gameObject.SetActive(false);
		FakeLoading.Instance.ActivateFakeLoading(false);
	}

	void Start()
	{
		GlobalVariables.currentModule = "Quiz";
		EscapeButtonManager.Instance.ResetLocations();
	}
}
