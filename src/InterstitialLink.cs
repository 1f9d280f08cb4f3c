/*
 * Holds a promoted app's link and interstitial images; GetApp opens the app's store page and then
 * closes the interstitial popup.
 */
using UnityEngine;

public class InterstitialLink : MonoBehaviour {

	public string appLink;
	public Texture startInterstitial;
	public Texture exitInterstitial;
	public string startInterstitialLink;
	public string exitInterstitialLink;
	
	public void GetApp(){
		// Keeps only the text between the first and second '?'; links without '?' open unchanged.
		string linkPackage = appLink.Contains("?") ? "market://details?"+appLink.Split('?')[1] : string.Empty;

		Debug.Log(linkPackage);

		if(!string.IsNullOrEmpty(linkPackage)){
			Application.OpenURL(linkPackage);
		}
		else{
			Application.OpenURL(appLink);
		}
		S0_MainMenu.Instance.ClosePopup("PopUpInterstitial");
	}
}
