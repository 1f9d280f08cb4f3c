using UnityEngine;

/// <summary>
/// The scene change: the panel covers the screen with "TransitionON", whose event loads the Loading
/// scene; once the interstitial step is finished the scene asked for in GlobalVariables.sceneToLoad
/// loads and "TransitionOFF" uncovers it. The object survives scene loads.
/// </summary>
public class Transition : MonoBehaviour
{
	//reference to this script
	private static Transition instance;
	public static Transition Instance
	{
		get
		{
			//this variable checks if it has not been initialized, do so.
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(Transition)) as Transition;
			}

			return instance;
		}
	}

	public static bool canPlayInterstitial = false;
	public static bool interstitialFinished = false;
	//True while no transition plays
	public static bool allowTransition = true;

	public GameObject panel;
	public Animator transitionAnimator;

	private string lastSceneToLoad;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	void OnEnable()
	{
		UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnLevelLoaded;
	}

	void OnDisable()
	{
		UnityEngine.SceneManagement.SceneManager.sceneLoaded -= OnLevelLoaded;
	}

	//Setting GlobalVariables.sceneToLoad starts the scene change when no transition plays yet
	void Update()
	{
		if (allowTransition && GlobalVariables.sceneToLoad != lastSceneToLoad)
		{
			lastSceneToLoad = GlobalVariables.sceneToLoad;
			if (!string.IsNullOrEmpty(lastSceneToLoad))
			{
				PlayTransition();
			}
		}
	}

	public void PlayTransition()
	{
		allowTransition = false;
		interstitialFinished = false;
		panel.SetActive(true);
		transitionAnimator.Play("TransitionON");
	}

	public void CheckTransitionRemoval()
	{
		//Only while the Loading scene is still showing
		if (interstitialFinished && FindObjectOfType(typeof(Loading)) != null)
		{
			Application.LoadLevel(GlobalVariables.sceneToLoad);
		}
	}

	//The scene that was asked for is loaded, so the panel is uncovered and the next change is allowed
	void OnLevelLoaded(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode mode)
	{
		if (!allowTransition && interstitialFinished && FindObjectOfType(typeof(Loading)) == null)
		{
			transitionAnimator.Play("TransitionOFF");
			canPlayInterstitial = false;
			allowTransition = true;
			GlobalVariables.sceneToLoad = null;
			lastSceneToLoad = null;
		}
	}
}
