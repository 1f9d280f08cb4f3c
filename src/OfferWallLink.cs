/*
 * Opens the linked app, rewriting any link that has a query string into a market details URI.
 */
using UnityEngine;

public class OfferWallLink : MonoBehaviour {

	[SerializeField]
	public string  appLink;
	
	public void GetApp(){
		string linkPackage = appLink.Contains("?") ? "market://details?"+appLink.Split('?')[1] : string.Empty;

		Debug.Log(linkPackage);
		
		if(!string.IsNullOrEmpty(linkPackage)){
			Application.OpenURL(linkPackage);
		}
		else{
			Application.OpenURL(appLink);
		}
	}

}
