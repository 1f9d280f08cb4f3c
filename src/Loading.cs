/*
 * Either asks for an interstitial check or, when interstitials are off, marks them finished and
 * loads the pending scene.
 */
using UnityEngine;

public class Loading : MonoBehaviour
{
	void Start()
	{
		if(Transition.canPlayInterstitial)
		{
			ZenvirixCMS.Instance.IsInterstitialAvailable(2);
		}
		else
		{
			Transition.interstitialFinished = true;
			LoadScene();
		}
	}

	void LoadScene()
	{
		Application.LoadLevel(GlobalVariables.sceneToLoad);
	}
}
