/*
 * On Awake the object survives scene loads, checks the connection with a timed request, then
 * downloads the offer-wall XML and each listed icon, then the interstitial XML and its two images.
 * The results fill static lists and flags that other scripts read. A single countdown, reset by
 * SetTimer and decremented in Update, limits each request to timeToWait seconds: every wait loop
 * ends when its request finishes or the countdown reaches zero. On every path the Initialized
 * flags end up true, while hasData and hasDataInterstitial say whether content was parsed. The
 * Initialize methods copy the lists into popups at fixed hierarchy paths.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Xml;
using System.Collections.Generic;
using System;

/// <summary>
/// This class is used to download data for cross promotion.
/// </summary>
public class CrossPromotion : MonoBehaviour
{
	public struct GameOfferWall{
		public string appName;
		public string appLink;
		public Texture appIcon;
	}
	
	public struct GameInterstitial
	{
		public string appLink;
		public Texture appInterstitial;
	}
	
	/// <summary>
	/// These are static so other scripts, such as OfferWallIconChanger, can read them without an
	/// instance, and they keep their values across scene loads.
	/// </summary>
	public static bool internetOn = false;
	public static bool offerwallInitialized = false;
	public static bool interstitialInitialized = false;
	public static bool hasData = false;
	public static bool hasDataInterstitial = false;
	public static List<GameOfferWall> ListGamesOfferWall = new List<GameOfferWall>();
	public static List<GameInterstitial> ListGamesInterstitial = new List<GameInterstitial>();
	
	/// <summary>
	/// Seconds allowed for each single request. Every request restarts the countdown, so the whole
	/// download sequence can take several times this value.
	/// </summary>
	public float timeToWait = 7f;
	/// <summary>
	/// It starts true, so TimerTick does nothing until SetTimer is first called.
	/// </summary>
	bool timerExpired = true;
	private float timerTime;
	private string workAsset;

	private static CrossPromotion instance;

	public static CrossPromotion Instance
	{
		get
		{
			// This falls back to a scene search when another script asks before Awake has assigned
			// the instance.
			if(instance == null) 
			{
				instance = FindObjectOfType(typeof(CrossPromotion)) as CrossPromotion;
			}
			
			return instance;
		}
	}
	
	
	void Awake()
	{
		instance = this;
		transform.name ="CrossPromotion";
		DontDestroyOnLoad(gameObject);
		StartCoroutine(checkInternetConnection());
	}
	
	public void SetTimer ()
	{
		timerExpired = false;
		timerTime = timeToWait;
	}
	
	void TimerTick ()
	{
		// For example, with timeToWait 7 at 60 frames per second, deltaTime is about 0.0167, so
		// the timer expires after about 420 frames.
		if (!timerExpired) {
			if(timerTime > 0.0f)
			{
				timerTime -= Time.deltaTime;
			}
			
			if(timerTime <= 0.0f)
			{
				timerExpired = true;             
			}
		}
	}
	
	void Update()
	{
		TimerTick ();
	}
	
	public IEnumerator checkInternetConnection ()
	{
		SetTimer ();
		
		WWW www = new WWW("https://www.google.com");
		
		// The loop polls once per frame until the request completes or the timer runs out.
		while (!timerExpired && !www.isDone)
			yield return new WaitForEndOfFrame();

		// If the timer expires first, isDone is still false and internetOn stays false, however
		// late the request would have succeeded.
		if(www.isDone && www.error == null){
			internetOn = true;
		}
		else{
			internetOn = false;
		}

		// The two downloads share one timer, so the interstitial's starts after the offer wall's.
		yield return StartCoroutine(GetDataForCrossPromotionOfferWall());
		StartCoroutine(GetDataForCrossPromotionInterstitial());
	}
	
	
	IEnumerator GetDataForCrossPromotionOfferWall (){
		if(internetOn){
			WWW www = new WWW("http://www.promo-content.example/content/CrossPromotionUnity/Lollipop/Android/offerwall.xml");
			
			SetTimer ();
			
			while (!www.isDone && !timerExpired)
				yield return new WaitForEndOfFrame();
			
			// Content is parsed only when the request finished without an error before the timer
			// expired.
			if (www.error == null && www.isDone && !timerExpired) {
				
				workAsset = www.text;
				
				XmlDocument xml = new XmlDocument(); //xml document to work with
				xml.XmlResolver = null;
				xml.LoadXml(workAsset);
				
				XmlNodeList appNodes = xml.SelectNodes("/xml/app");

				foreach(XmlNode node in appNodes){
					// Entries whose link contains this application's ID are skipped.
					if (!node.SelectSingleNode("link").InnerText.Contains(GlobalVariables.applicationID)) {
					GameOfferWall AppForPromotion = new GameOfferWall ();
					AppForPromotion.appName = node.SelectSingleNode("name").InnerText;
					AppForPromotion.appLink = node.SelectSingleNode("link").InnerText;
					string putanja = "http://www.promo-content.example/content/CrossPromotionUnity/Lollipop/Android/icons/" + node.SelectSingleNode("icon").InnerText +".png";
					
					Debug.Log(putanja);
						
					// EscapeUriString escapes characters such as spaces in the icon name, and each
					// icon download gets a fresh timer window.
					WWW iconTex = new WWW(Uri.EscapeUriString(putanja));
					SetTimer ();
					while (!iconTex.isDone && !timerExpired)
						yield return new WaitForEndOfFrame();

					// If an icon fails, the whole app is dropped, so the list holds only apps that
					// have icons and its indexes can differ from the XML order.
					if(iconTex.error != null || !iconTex.isDone || timerExpired || iconTex.texture == null){
						continue;
					}


					AppForPromotion.appIcon = iconTex.texture;
					
					ListGamesOfferWall.Add(AppForPromotion);
					}
				}
				// hasData becomes true even when no app was added to the list.
				offerwallInitialized = true;
				hasData = true;
			}
			else{
				offerwallInitialized = true;
				hasData = false;
			}
		}
		else{
			hasData = false;
			offerwallInitialized = true;
		}
	}
	
	IEnumerator GetDataForCrossPromotionInterstitial (){
		if(internetOn){
			WWW www = new WWW("http://www.promo-content.example/content/CrossPromotionUnity/Lollipop/Android/interstitial.xml");
			
			SetTimer ();
			
			while (!www.isDone && !timerExpired)
				yield return new WaitForEndOfFrame();
			
			if (www.error == null && www.isDone && !timerExpired) {
				
				workAsset = www.text;
				
				XmlDocument xml = new XmlDocument(); //xml document to work with
				xml.XmlResolver = null;
				xml.LoadXml(workAsset);
				
				// Only the first appStart node and the first appExit node are read. If either link
				// contains this application's ID, neither image is downloaded.
				XmlNode appStartNode = xml.SelectSingleNode("xml/appStart");
				XmlNode appExitNode = xml.SelectSingleNode("xml/appExit");
				
				if (appStartNode.SelectSingleNode("link").InnerText.Contains(GlobalVariables.applicationID)){
					hasDataInterstitial = false;
					interstitialInitialized = true;
				}
				else if (appExitNode.SelectSingleNode("link").InnerText.Contains(GlobalVariables.applicationID)){
					hasDataInterstitial = false;
					interstitialInitialized = true;
				}
				else{

					GameInterstitial appStartInterstitial = new GameInterstitial ();
					appStartInterstitial.appLink = appStartNode.SelectSingleNode("link").InnerText;
					
					string putanjaStartInterstitial = "http://www.promo-content.example/content/CrossPromotionUnity/Lollipop/Android/interstitial/Landscape/" + appStartNode.SelectSingleNode("interstitial").InnerText +".png";
					
					WWW interstitialTexStart = new WWW(Uri.EscapeUriString(putanjaStartInterstitial));
					SetTimer ();
					while (!interstitialTexStart.isDone && !timerExpired)
						yield return new WaitForEndOfFrame();
					
					if(interstitialTexStart.error == null && interstitialTexStart.isDone && !timerExpired && interstitialTexStart.texture != null){
						appStartInterstitial.appInterstitial = interstitialTexStart.texture;
						
						// The start entry is added before the exit entry. When both load, index 0
						// is start and index 1 is exit; when only one loads, Count is 1 and the
						// Initialize methods use the built-in fallback textures.
						ListGamesInterstitial.Add(appStartInterstitial);
					}

					GameInterstitial appExitInterstitial = new GameInterstitial ();
					appExitInterstitial.appLink = appExitNode.SelectSingleNode("link").InnerText;
					
					string putanjaExitInterstitial = "http://www.promo-content.example/content/CrossPromotionUnity/Lollipop/Android/interstitial/Landscape/" + appExitNode.SelectSingleNode("interstitial").InnerText +".png";
					
					WWW interstitialTexExit = new WWW(Uri.EscapeUriString(putanjaExitInterstitial));
					SetTimer ();
					while (!interstitialTexExit.isDone && !timerExpired)
						yield return new WaitForEndOfFrame();
					
					if(interstitialTexExit.error == null && interstitialTexExit.isDone && !timerExpired && interstitialTexExit.texture != null){
						appExitInterstitial.appInterstitial = interstitialTexExit.texture;
						
						ListGamesInterstitial.Add(appExitInterstitial);
					}

					interstitialInitialized = true;
					// This is set even if both images failed. In that case Count is 0, so the
					// fallbacks apply.
					hasDataInterstitial = true;
				}
			}
			else{
				hasDataInterstitial = false;
				interstitialInitialized = true;
			}
		}
		else{
			hasDataInterstitial = false;
			interstitialInitialized = true;
		}
	}

	/// <summary>
	/// Fills Offerwall scroll view
	/// </summary>
	/// <param name="obj">transform of main canvas</param>
	public void InitializeOfferWall(Transform obj){
		// Entry i is written into the scroll view's child i, so the view needs at least as many
		// children as the list has entries.
		if(hasData){
			Debug.Log("COUNT: " + ListGamesOfferWall.Count);
			for(int i = 0; i < ListGamesOfferWall.Count; i++){
				obj.Find("PopUps/PopUpCrossPromotionOfferWall/AnimationHolder/Body/ContentHolder/ContentBg/ScrollView").transform.GetChild(i).Find("IconMask/Icon").GetComponent<RawImage>().texture = ListGamesOfferWall[i].appIcon;
				obj.Find("PopUps/PopUpCrossPromotionOfferWall/AnimationHolder/Body/ContentHolder/ContentBg/ScrollView").transform.GetChild(i).Find("TextBG/Name").GetComponent<Text>().text = ListGamesOfferWall[i].appName;
				obj.Find("PopUps/PopUpCrossPromotionOfferWall/AnimationHolder/Body/ContentHolder/ContentBg/ScrollView").transform.GetChild(i).GetComponent<OfferWallLink>().appLink = ListGamesOfferWall[i].appLink;
			}
			// A normalized position of 1 scrolls the view to the top.
			obj.Find("PopUps/PopUpCrossPromotionOfferWall/AnimationHolder/Body/ContentHolder/ContentBg").GetComponent<ScrollRect>().verticalNormalizedPosition = 1;
		}
	}
	
	/// <summary>
	/// Fills Interstitial image
	/// </summary>
	public void InitializeStartInterstitial(){
		if(hasDataInterstitial){
			// Index 0 is used only when both interstitials loaded; otherwise the InterstitialLink
			// component supplies its own start texture and link.
			if(ListGamesInterstitial.Count == 2){
				GameObject.Find("Canvas").transform.Find("PopUps/PopUpInterstitial/AnimationHolder/Body/ContentHolder/InterstitialPicture").GetComponent<RawImage>().texture = ListGamesInterstitial[0].appInterstitial;
				GameObject.Find("Canvas").transform.Find("PopUps/PopUpInterstitial/AnimationHolder/Body/ContentHolder/InterstitialPicture").GetComponent<InterstitialLink>().appLink = ListGamesInterstitial[0].appLink;
			}
			else{
				GameObject.Find("Canvas").transform.Find("PopUps/PopUpInterstitial/AnimationHolder/Body/ContentHolder/InterstitialPicture").GetComponent<RawImage>().texture = GameObject.Find("Canvas").transform.Find("PopUps/PopUpInterstitial/AnimationHolder/Body/ContentHolder/InterstitialPicture").GetComponent<InterstitialLink>().startInterstitial;
				GameObject.Find("Canvas").transform.Find("PopUps/PopUpInterstitial/AnimationHolder/Body/ContentHolder/InterstitialPicture").GetComponent<InterstitialLink>().appLink =  GameObject.Find("Canvas").transform.Find("PopUps/PopUpInterstitial/AnimationHolder/Body/ContentHolder/InterstitialPicture").GetComponent<InterstitialLink>().startInterstitialLink;
			}
		}
	}
	
	/// <summary>
	/// This mirrors InitializeStartInterstitial, using index 1 and the exit fallbacks.
	/// </summary>
	public void InitializeExitInterstitial(){
		if(hasDataInterstitial){
			if(ListGamesInterstitial.Count == 2){
				GameObject.Find("Canvas").transform.Find("PopUps/PopUpInterstitial/AnimationHolder/Body/ContentHolder/InterstitialPicture").GetComponent<RawImage>().texture = ListGamesInterstitial[1].appInterstitial;
				GameObject.Find("Canvas").transform.Find("PopUps/PopUpInterstitial/AnimationHolder/Body/ContentHolder/InterstitialPicture").GetComponent<InterstitialLink>().appLink = ListGamesInterstitial[1].appLink;
			}
			else{
				GameObject.Find("Canvas").transform.Find("PopUps/PopUpInterstitial/AnimationHolder/Body/ContentHolder/InterstitialPicture").GetComponent<RawImage>().texture = GameObject.Find("Canvas").transform.Find("PopUps/PopUpInterstitial/AnimationHolder/Body/ContentHolder/InterstitialPicture").GetComponent<InterstitialLink>().exitInterstitial;
				GameObject.Find("Canvas").transform.Find("PopUps/PopUpInterstitial/AnimationHolder/Body/ContentHolder/InterstitialPicture").GetComponent<InterstitialLink>().appLink =  GameObject.Find("Canvas").transform.Find("PopUps/PopUpInterstitial/AnimationHolder/Body/ContentHolder/InterstitialPicture").GetComponent<InterstitialLink>().exitInterstitialLink;
			}
		}
	}
}
