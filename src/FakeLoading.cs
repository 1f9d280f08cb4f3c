using UnityEngine;

/// <summary>
/// Overlay that survives scene loads and covers the screen when the app resumes. Child 0 is the
/// popup, and its children 0 and 1 are the background and the text.
/// </summary>
public class FakeLoading : MonoBehaviour {

	//reference to this script
	private static FakeLoading instance;
	public static bool showFakeLoading = false;
	public static FakeLoading Instance
	{
		get
		{
			//this variable checks if it has not been initialized, do so.
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(FakeLoading)) as FakeLoading;
			}

			return instance;
		}
	}

	public static int fakeLoadingRemovalTimer = 8;

	void OnEnable()
	{
		UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnLevelLoaded;
	}

	void OnDisable()
	{
		UnityEngine.SceneManagement.SceneManager.sceneLoaded -= OnLevelLoaded;
	}
	//this function will be executed whenever a scene is loaded
	void OnLevelLoaded(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode mode)
	{

		//centralize ad canvas
		if(transform.GetChild(0).GetChild(0).position.z != Camera.main.transform.position.z+1) {
			//Approval background
			Transform approvalBg = transform.GetChild(0).GetChild(0);
			Vector3 approvalBgPosition = new Vector3(0.0f, 0.0f, Camera.main.transform.position.z+1);
			//text
			transform.GetChild(0).GetChild(1).position = approvalBgPosition;
			//background
			approvalBg.position = approvalBgPosition;
		}

	}
	// Use this for initialization
	void Awake() {

		DontDestroyOnLoad(gameObject);

	}

	//This will remove the fake loading the fake loading popup.
	void DisableFakeLoadingPopup()
	{
		transform.GetChild (0).gameObject.SetActive (false);

		ZenvirixCMS.Instance.CMSLoadingHidden ();
	}



	//Whenever a fake loading popup is needed we will execute this function
	void OnApplicationPause(bool status)
	{
		// True means the app is going to the background, so the popup is already up on resume and
		// is removed after fakeLoadingRemovalTimer seconds, 8 by default.
		if (status && showFakeLoading) {
			// Cancelling first keeps only one pending removal when the app is paused repeatedly.
			CancelInvoke ("DisableFakeLoadingPopup");

			transform.GetChild (0).gameObject.SetActive (true);
			Invoke ("DisableFakeLoadingPopup", fakeLoadingRemovalTimer);
			ZenvirixCMS.Instance.CMSLoadingStarted ();
		}
	}

	public void ActivateFakeLoading(bool status) {
		transform.GetChild (0).gameObject.SetActive (status);
	}

	public void SetShowFakeLoading(string message) {


		if ( !showFakeLoading ) {
			showFakeLoading = true;
		}

		//This block will be called whenever a CMS json file is downloaded, but the user is still on the fake loading popup mode
		if ( transform.GetChild (0).gameObject.activeSelf ) {
			CancelInvoke ("DisableFakeLoadingPopup");
			// An empty message hides the popup at once; any other message must parse as seconds,
			// e.g. "3" hides it after 3 s and closes the quiz popup after 3.2 s.
			if (message.Equals (string.Empty)) {
				DisableFakeLoadingPopup ();
			} else {
				Invoke ("DisableFakeLoadingPopup", float.Parse(message, System.Globalization.CultureInfo.InvariantCulture));
				if ( GlobalVariables.currentModule == "Quiz" ) {
					S10_Quiz.Instance.CloseQuizInterfacePopup ( float.Parse(message, System.Globalization.CultureInfo.InvariantCulture) + 0.2f );
				}
			}
		}
	}

}
