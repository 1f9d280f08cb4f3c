/*
 * Fills a grid-layout scroll list with copies of a template item for the offer wall, and lets
 * other code add items at the top or bottom and scroll smoothly. When the offer-wall object is
 * enabled, it removes children whose link matches the current data. A delayed call then creates
 * one item per entry, resizes the content and passes the canvas to the offer wall.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class DynamicScrollView : MonoBehaviour
{

	private int noOfItems;
	public GameObject item;
	public GridLayoutGroup gridLayout;
	public RectTransform scrollContent;
	public ScrollRect scrollRect;
	private bool offerWallObject;
	/// <summary>
	/// Set after the first qualifying enable, so the list is built only once per instance.
	/// </summary>
	private bool offerWallSet;

	void Awake ()
	{
		if(this.gameObject.name.Contains("OfferWall")){
			offerWallObject = true;
		}
	}

	void OnEnable(){
		if (offerWallObject && !offerWallSet && CrossPromotion.hasData) {
			noOfItems = CrossPromotion.ListGamesOfferWall.Count;
			
			if (noOfItems > 0) {
				ClearOldElement ();
				// Invoke finds the method by its string name, so renaming InitializeList silently
				// stops the list being built.
				Invoke ("InitializeList", 0.1f);
			}
			offerWallSet = true;
		}
	}

	void SetOfferWall(){
		CrossPromotion.Instance.InitializeOfferWall (GameObject.Find ("Canvas").transform);
	}

	/// <summary>
	/// Destroys all elements in offerwall which were installed.
	/// </summary>
	private void ClearOldElement ()
	{
		for (int i = 0; i < gridLayout.transform.childCount; i++) {
			bool destroyElement = false;
			for (int j = 0; j < noOfItems; j++) {
				string listLink = CrossPromotion.ListGamesOfferWall[j].appLink, itemLink = gridLayout.transform.GetChild(i).gameObject.GetComponent<OfferWallLink>().appLink;
				// Compares only the text after the first '?'; with no '?', IndexOf gives -1, so
				// the whole string is used. Example: "x?id=a" becomes "id=a".
				if(listLink.Substring(listLink.IndexOf('?') + 1).Contains(itemLink.Substring(itemLink.IndexOf('?') + 1))){
					destroyElement = true;
					break;
				}
			}
			if(destroyElement){
				// Destroy takes effect at frame end, so childCount and the indices stay stable for
				// the rest of this loop.
				Destroy (gridLayout.transform.GetChild(i).gameObject);
			}
		}
		SetContentHeight ();
	}

	/// <summary>
	/// Resets content height
	/// </summary>
	public void SetContentHeight(){
		// Example: 3 children, cell height 100 and spacing 10 give 300 + 20 + 50 = 370.
		float totalHeight = gridLayout.transform.childCount * gridLayout.cellSize.y + (gridLayout.transform.childCount - 1) * gridLayout.spacing.y + 50;
		scrollContent.sizeDelta = new Vector2 (gridLayout.gameObject.GetComponent<RectTransform>().sizeDelta.x, totalHeight);
	}
	
	/// <summary>
	/// Initializes new offerwall elements, if there's data
	/// </summary>
	private void InitializeList(){
		if(CrossPromotion.hasData && CrossPromotion.internetOn){
			// Each new item is moved to the front, so with 3 entries the grid starts TabButton3,
			// TabButton2, TabButton1.
			for (int i=0; i<noOfItems; i++) {
				InitializeNewItem("TabButton"+(i+1));
			}		
		}
		SetContentHeight();
		SetOfferWall();
	}


	private void InitializeNewItem(string name){
		GameObject newItem = GameObject.Instantiate(item);
		newItem.name = name;
		newItem.transform.SetParent(gridLayout.transform);
		// SetParent keeps the world transform, so depth and scale are reset to sit flat in the
		// grid.
		newItem.transform.localPosition = new Vector3(newItem.transform.localPosition.x, newItem.transform.localPosition.y,0);
		newItem.transform.localScale = Vector3.one;
		newItem.SetActive(true);
		newItem.transform.SetAsFirstSibling();
	}

	private IEnumerator MoveTowardsTarget(float time, float from, float target)
	{
		float f = 0f;
		// A time of 0.2 gives a rate of 5, so f reaches 1 after about 0.2 seconds; Mathf.Lerp
		// clamps f, so the last frame lands on target.
		float rate = 1f / time;
		while (f < 1f)
		{
			f += rate * Time.deltaTime;
			scrollRect.verticalNormalizedPosition = Mathf.Lerp(from, target, f);
			yield return 0;
		}
	}

	/// <summary>
	/// Used on editor view, to renew list from top
	/// </summary>
	public void AddNewElement(){
		InitializeNewItem(string.Empty+(gridLayout.transform.childCount+1));
		SetContentHeight();
		// A normalized position of 0 is the bottom of the scroll area and 1 is the top.
		StartCoroutine(MoveTowardsTarget(0.2f, scrollRect.verticalNormalizedPosition, 0));
	}

	/// <summary>
	/// Used to renew list from bottom
	/// </summary>
	/// <param name="name">name of new element set by editor</param>
	public void AddNewElementWithName(string name){
		InitializeNewItemOnBottom(name+(gridLayout.transform.childCount+1));
		SetContentHeight();
		StartCoroutine(MoveTowardsTarget(0.2f, scrollRect.verticalNormalizedPosition, 1));
	}

	private void InitializeNewItemOnBottom(string name){
		GameObject newItem = GameObject.Instantiate(item);
		newItem.name = name;
		newItem.transform.SetParent(gridLayout.transform);
		newItem.transform.localPosition = new Vector3(newItem.transform.localPosition.x, newItem.transform.localPosition.y, 0);
		newItem.transform.localScale = Vector3.one;
		newItem.SetActive(true);
		newItem.transform.SetAsLastSibling();
	}

	/// <summary>
	/// Scroll list smoothly up or down
	/// </summary>
	/// <param name="direction">positive value for top, negative for bottom</param>
	public void ScrollList(int direction){
		StartCoroutine(MoveTowardsTarget(0.2f, scrollRect.verticalNormalizedPosition, direction));
	}
}
