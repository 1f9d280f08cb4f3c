/*
 * Every timePeriodOfChange seconds the attached RawImage switches to the next icon, wrapping to
 * the first after the last. Downloaded icons are used when they are available, otherwise the
 * listOfIcons array.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class OfferWallIconChanger : MonoBehaviour
{
	private RawImage iconHolder;
	public Texture[] listOfIcons;
	private int currentIconNumber = 0;
	public float timePeriodOfChange = 3f;

	void Start(){
		iconHolder = GetComponent<RawImage> ();
		// The source is chosen once at Start and is not rechecked later.
		if (CrossPromotion.internetOn && CrossPromotion.hasData) {
			StartCoroutine("ChangeIconOnline");		
		}
		else{
			StartCoroutine("ChangeIconOffline");
		}

	}

	IEnumerator ChangeIconOnline(){
		iconHolder.texture = CrossPromotion.ListGamesOfferWall[currentIconNumber].appIcon;
		// With 3 icons the shown index runs 0, 1, 2, 0, and so on.
		if (currentIconNumber < CrossPromotion.ListGamesOfferWall.Count - 1) {
			currentIconNumber++;
		}
		else {
			currentIconNumber = 0;
		}
		
		yield return new WaitForSeconds (timePeriodOfChange);
		// After each wait a new coroutine is started by name instead of looping.
		StartCoroutine("ChangeIconOnline");
	}

	IEnumerator ChangeIconOffline(){
		iconHolder.texture = listOfIcons[currentIconNumber];
		if (currentIconNumber < listOfIcons.Length - 1) {
			currentIconNumber++;
		}
		else {
			currentIconNumber = 0;
		}
		
		yield return new WaitForSeconds (timePeriodOfChange);
		StartCoroutine("ChangeIconOffline");
	}
}
