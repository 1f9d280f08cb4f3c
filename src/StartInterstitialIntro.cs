/*
 * Runs a startup progress bar, then shows the start interstitial or moves on to the splash scene.
 * A coroutine fills the bar from elapsed time, or by a fixed per-frame step after SpeedUp;
 * HandleStartInterstitial then branches on ZenvirixCMS.adLoaded.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class StartInterstitialIntro : MonoBehaviour
{
	public static float timeout = 8.0f;
	public static float normalStep;
	public static float speedupStep;
	public static float step;
	public Image progressBar;
	public Image blackBg;

	private bool stopTimer = false;
	private bool speedUp = false;
	private bool interstitialCalled = false;

	private static StartInterstitialIntro instance;

	/// <summary>
	/// Finds the scene's instance on first access and caches it.
	/// </summary>
	public static StartInterstitialIntro Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType(typeof(StartInterstitialIntro)) as StartInterstitialIntro;
			}
			return instance;
		}
	}

	void Start() {
		speedupStep = 0.017f;
		StartCoroutine("StartProgressBar");
	}

	IEnumerator StartProgressBar() {
		yield return new WaitForSeconds (0.2f);

		float currentTime = Time.time;
		while (Time.time - currentTime <= timeout && !stopTimer) {
			if (!speedUp) {
				// Fill is elapsed time over timeout, e.g. 4 s of the default 8 gives 0.5.
				step = (Time.time - currentTime) / timeout;
				progressBar.fillAmount = step;
			} else {
				// After SpeedUp the bar grows by speedupStep each frame, so from 0.5 it needs
				// about 30 frames to fill.
				progressBar.fillAmount += step;
			}

			if (progressBar.fillAmount == 1.0f) {
				stopTimer = true;
			}

			yield return null;
		}
		// Forces a full bar even when the loop ended by timeout.
		progressBar.fillAmount = 1.0f;
		HandleStartInterstitial();
	}

	public void SpeedUp() {
		speedUp = true;
		step = speedupStep;
	}

	void HandleStartInterstitial() {
		if(ZenvirixCMS.Instance.adLoaded) {
			interstitialCalled = true;
			blackBg.enabled = true;
			ZenvirixCMS.Instance.ShowStartInterstitial(ZenvirixCMS.START_INTERSTITIAL_ID);
		} else {
			ZenvirixCMS.Instance.CMSLoadingHidden();
			EnableFakeLoadingAndLoadSplash();
		}
	}

	public void EnableFakeLoadingAndLoadSplash() {
		FakeLoading.showFakeLoading = true;
		ZenvirixCMS.Instance.AppStartFinished();
		ZenvirixCMS.Instance.CMSLoadingHidden();
		Application.LoadLevel ("_Splash");
	}

	void OnApplicationPause(bool status) {
		// On resume, an ad that loaded but was never shown is marked as not loaded.
		if(!status && ZenvirixCMS.Instance.adLoaded && !interstitialCalled) {
			ZenvirixCMS.Instance.adLoaded = false;
		}
	}

}
