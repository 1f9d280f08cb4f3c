/*
 * Bridges the Unity game and the Android activity for ads, server values and runtime permissions.
 * Outgoing requests all follow one pattern: fetch the current activity through UnityPlayer and
 * call a named Java method with string arguments, logging any exception instead of throwing.
 * Replies come back later as one-string callbacks, mostly "status#ID" pairs split on '#'. The
 * callbacks decide what happens next by that ID and by GlobalVariables.currentModule: they show
 * the ad, unlock an item or slot, open a popup, or end a transition. Shared state lives in static
 * flags here and in GlobalVariables, so the order in which replies arrive decides the banner and
 * layout flags.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// One persistent object meant to be reached through Instance. The private string-taking methods
/// have no callers in this class; they are entry points for the native side.
/// </summary>
public class ZenvirixCMS : MonoBehaviour 
{
	/// <summary>
	/// Together with fieldID, this holds the pair that GetValueFromServerByButton sends. Only the
	/// two ByButton setters fill them. ReturnedValueFromServer declares locals with the same names,
	/// so it never touches these fields.
	/// </summary>
	string optionID;
	string fieldID;
	public static bool CMSinitialized = false;
	private static ZenvirixCMS instance;
	public static ZenvirixCMS Instance
	{
		get
		{
			// Lazy lookup: returns null if no ZenvirixCMS exists in the loaded scenes, so callers
			// must not run before one is created.
			if(instance == null)
			{
				instance = FindObjectOfType(typeof(ZenvirixCMS)) as ZenvirixCMS;
			}
			
			return instance;
		}
	}
	
	public static bool cameraGranted = true;
	
	//banner zastavice
	public static bool bannerReady = false;
	
	/// <summary>
	/// Set by ShowStartInterstitial before the bridge call, so it is true even when that call
	/// fails.
	/// </summary>
	public static bool startInterstitialShown = false;
	/// <summary>
	/// Both this flag and START_INTERSTITIAL_ID are written by SetStartInterstitialAvailability.
	/// START_INTERSTITIAL_ID is also written by HandleOnAdLoaded.
	/// </summary>
	public static bool startInterstitialReady = false;
	
	/// <summary>
	/// Stays -1 until a positive ID arrives. A later non-positive reply leaves the last good ID in
	/// place.
	/// </summary>
	public static int START_INTERSTITIAL_ID = -1;
	
	/// <summary>
	/// Set only in HandleOnAdLoaded and never cleared in this class. A failed load leaves it false.
	/// </summary>
	public bool adLoaded;
	
	
	/// <summary>
	/// The fixed GameObject name gives native code a stable target to address by name, the way
	/// Unity's UnitySendMessage works. DontDestroyOnLoad keeps that target alive through scene
	/// loads, so replies that arrive mid-transition still find it.
	/// </summary>
	void Awake() {
		
		// Set the name of the script object
		gameObject.name = this.GetType().Name;
		
		// Keep this unity object alive between scenes
		DontDestroyOnLoad(gameObject);
	}
	
	void Start () {
		
	}
	
	/// <summary>
	/// Only logs. CMSinitialized is not changed here, so that flag does not reflect this reply.
	/// </summary>
	void OnCMSReady(string msg)
	{
		switch(msg) 
		{
		case "true":
			Debug.Log("CMS je inicijalizovan :)");
			break;
		case "false":
			Debug.Log("Doslo je do greske, CMS jos uvek nije inicijalizovan!");
			break;
		default:
			Debug.Log("GRESKA. Lose prosledjena poruka f-ji OnCMSReady");
			break;
		}
	}
	
	void ShowMessage(string msg) {
		Debug.Log("showMessage "+msg);
	}
	
	/*
	 * Metoda ReturnedValueFromServer se poziva iz Native dela, tj. iz JavaScripte
	 * Na parametar msg se prosledjuju 3 vrednosti, gde je svaka od njih odvojena
	 * sa "#", tako da nakon splita niza karaktera, mozemo da dobijemo tri odvojena string-a.
	 * Prva vrednost predstavlja editabilnu vrednost, druga vrednost predstavlja optionID, i trecu vrednost
	 * fieldID. 
	 */
	void ReturnedValueFromServer(string msg)
	{
		// Expects exactly value#option#field, for example "abc#10#83". Fewer than three parts
		// throws IndexOutOfRangeException when indexing.
		string[] string_array = msg.Split('#');
		
		string editableValue = string_array[0];
		string optionID = string_array[1];
		string fieldID = string_array[2];
		
		// Only option "10" with field "83" is recognised, and even that pair is just logged. Every
		// other combination logs an error.
		switch(optionID) 
		{
		case "10":
			switch(fieldID)
			{
			case "83":
				Debug.Log("Procitana vrednost sa servera je: "+editableValue+" , za optionID: "+optionID+" , za fieldID: "+fieldID);
				break;
			default:
				Debug.Log("GRESKA. Lose prosledjena field_ID f-ji ReturnedValueFromServer iz Native dela");
				break;
			}
			break;
		default:
			Debug.Log("GRESKA. Lose prosledjena option_ID f-ji ReturnedValueFromServer iz Native dela");
			break;
		}
	}
	
	
	
	
	void BannerStatus(string message)
	{
		switch(message)
		{
		case "Ready":
			// Only the first Ready acts. Nothing in this class sets bannerReady back to false, so
			// a repeated Ready is ignored and does not show the banner again.
			if(!bannerReady)
			{
				Debug.Log("BANNER READY");
				bannerReady = true;
				// Players who bought ad removal never get ShowBanner, so their layout keeps its full
				// size, as in NotReady.
				if(GlobalVariables.removeAdsBought == false)
				{
					if(GlobalVariables.allowBannerShowing == true)
						ShowBanner(1);
				}
				GlobalVariables.showZenvirixBanner = false;
				// Worked case: with ads not bought the value is true, so components shrink to make
				// room for the banner. With ads bought it is false and the layout keeps full size.
				GlobalVariables.reduceComponents = !GlobalVariables.removeAdsBought;
			}
			break;
		case "NotReady":
			// When no banner can load, showZenvirixBanner presumably switches to the game's own
			// placeholder; with ads removed, layout goes back to full size.
			if(GlobalVariables.removeAdsBought == false)
			{
				GlobalVariables.showZenvirixBanner = true;
				GlobalVariables.reduceComponents = true;
			}
			else
			{
				GlobalVariables.reduceComponents = false;
				GlobalVariables.showZenvirixBanner = false;
			}
			Debug.Log("BANNER UNAVAILABLE");
			break;
		default:
			Debug.Log("GRESKA. Lose prosledjena poruka f-ji BannerStatus");
			break;
		}
	}
	void BannerAvailable(string empty)
	{
		// Skipped on build index 0 and for players who removed ads. In those cases neither the
		// placeholder flag nor the banner is touched.
		if(Application.loadedLevel != 0 && GlobalVariables.removeAdsBought == false)
		{
			Debug.Log("AVAJILABL DOBAAAR");
			
			GlobalVariables.showZenvirixBanner = false;
			if(GlobalVariables.allowBannerShowing == true)
				ShowBanner(1);
		}
	}
	void BannerUnavailable(string empty)
	{
		// Mirror of BannerAvailable. Under the same conditions it turns the placeholder flag on
		// and asks Java to hide the banner.
		if(Application.loadedLevel != 0 && GlobalVariables.removeAdsBought == false)
		{
			Debug.Log("---- UNAVAJILABL DOBAAAR");
			
			GlobalVariables.showZenvirixBanner = true;
			
			HideBanner();
		}
		
		
	}
	
	/*
	 * This method is called after banner is successfully shown and returns back
	 * banner height in order to be used for resizing objects
	 */
	public void BannerShowned(string msg)
	{
		// The host writes the height with a decimal point whatever the locale; a non-number throws.
		GlobalVariables.realBannerHeight = float.Parse(msg, System.Globalization.CultureInfo.InvariantCulture);
		
		// A banner that has actually been shown with a height makes the placeholder unnecessary,
		// so the flag is cleared after the height is stored.
		GlobalVariables.showZenvirixBanner = false;
		
    }
	
		
	
	void VideoRewardStatus(string fullMessage)
	{
		// Payload is status#ID, for example "Reward#7" gives message "Reward" and ID "7". Without
		// a '#' the second index throws.
		string[] string_array = fullMessage.Split('#');
		
		string message = string_array[0];
		string ID = string_array[1];
		
		// ID 4 unlocks a single item on the current screen, and ID 7 grants one extra slot. Any
		// other ID is only logged.
		switch(ID)
		{
		case "4":
			switch(message) 
			{
			case "Ready":
				Debug.Log("VIDEO IS READY ID "+ID);
				// Ready starts playback right away with the same ID. Asking
				// IsVideoRewardAvailable(4) therefore leads straight to the video once the reply
				// says Ready.
				ShowVideoReward(4);
				break;
			case "NotReady":
				Debug.Log("VIDEO IS NOT READY ID "+ID);
				// Looks up the popup by name under the PopUps object. If either object is missing
				// from the loaded scene, the chain throws a NullReferenceException.
				Transform videoNotAvailablePopup = GameObject.Find("PopUps").transform.Find("TextDialogPopup1");
				videoNotAvailablePopup.Find("AnimationHolder/Header/Text").GetComponent<Text>().text = LanguageManager.videoNotAvailable;
				videoNotAvailablePopup.Find("AnimationHolder/Body/Text").GetComponent<Text>().text = LanguageManager.videoIsNotAvailableAtTheMoment;
				videoNotAvailablePopup.gameObject.SetActive(true);
				videoNotAvailablePopup.GetComponent<Animator>().Play("PopupOpen");
				// The current location is saved into previousLocation before being overwritten, so
				// the escape handling can return from the custom popup to where the player was.
				EscapeButtonManager.Instance.previousLocation = EscapeButtonManager.Instance.currentLocation;
				EscapeButtonManager.Instance.currentLocation = EscapeButtonManager.LocationType.CustomPopup;
				SoundManager.Instance.Play_Locked();
				break;
			case "Started":
				Debug.Log("VIDEO AD STARTED");
				break;
			case "Ended":
				Debug.Log("VIDEO AD ENDED");
				break;
			case "Reward":
				Debug.Log("CE DOBIJES REWARD");
				// Modules without a case here, for example FriendshipDiary, get no unlock at all,
				// and nothing is logged for them.
				switch(GlobalVariables.currentModule)
				{
				case "MainMenu": 		
					S0_MainMenu.Instance.UnlockedSingleItem (); 		break;
				case "DiaryDesign": 	
					S1_DiaryDesign.Instance.UnlockedSingleItem (); 		break;
				case "MyDiary": 		
					S2_MyDiary.Instance.UnlockedSingleItem(); 			break;
				case "SelfieDiary": 	
					S3_SelfieDiary.Instance.UnlockedSingleItem(); 		break;
				case "DreamDiary": 		
					S4_DreamDiary.Instance.UnlockedSingleItem(); 		break;
				case "Quotes": 			
					S15_Quotes.Instance.UnlockedSingleItem(); 			break;
				}
				break;
			default:
				Debug.Log("Losa poruka prosledjena VideoADAlert-u za ID: "+ID);
				break;
			}
			break;
		case "7":
			switch(message) 
			{
			case "Ready":
				Debug.Log("VIDEO IS READY ID "+ID);
				ShowVideoReward(7);
				break;
			case "NotReady":
				Debug.Log("VIDEO IS NOT READY ID "+ID);
				Transform videoNotAvailablePopup = GameObject.Find("PopUps").transform.Find("TextDialogPopup1");
				videoNotAvailablePopup.Find("AnimationHolder/Header/Text").GetComponent<Text>().text = LanguageManager.videoNotAvailable;
				videoNotAvailablePopup.Find("AnimationHolder/Body/Text").GetComponent<Text>().text = LanguageManager.videoIsNotAvailableAtTheMoment;
				videoNotAvailablePopup.gameObject.SetActive(true);
				videoNotAvailablePopup.GetComponent<Animator>().Play("PopupOpen");
				EscapeButtonManager.Instance.previousLocation = EscapeButtonManager.Instance.currentLocation;
				EscapeButtonManager.Instance.currentLocation = EscapeButtonManager.LocationType.CustomPopup;
				SoundManager.Instance.Play_Locked();
				break;
			case "Started":
				Debug.Log("VIDEO AD STARTED");
				break;
			case "Ended":
				Debug.Log("VIDEO AD ENDED");
				break;
			// On reward, the slot counter goes up only for a listed module, but the value is
			// written to PlayerPrefs in every case.
			case "Reward":
				Debug.Log("CE DOBIJES REWARD");
				switch(GlobalVariables.currentModule)
				{
				case "MainMenu":
					// The counter rises before SlotsBought runs, so that call can read the new
					// count.
					GlobalVariables.unlockedExtraSlots++; 
					S0_MainMenu.Instance.SlotsBought(1); 		break;
				case "DiaryDesign":
					GlobalVariables.unlockedExtraSlots++; 
					S1_DiaryDesign.Instance.SlotsBought(1); 	break;
				case "MyDiary": 
					GlobalVariables.unlockedExtraSlots++; 
					S2_MyDiary.Instance.SlotsBought(1); 		break;
				case "SelfieDiary": 
					GlobalVariables.unlockedExtraSlots++; 
					S3_SelfieDiary.Instance.SlotsBought(1); 	break;
				case "DreamDiary": 	
					GlobalVariables.unlockedExtraSlots++; 
					S4_DreamDiary.Instance.SlotsBought(1); 		break;
				case "FriendshipDiary": 
					GlobalVariables.unlockedExtraSlots++; 
					S5_FriendshipDiary.Instance.SlotsBought(1); break;
				case "LoveCalculator": 	
					GlobalVariables.unlockedExtraSlots++; 
					S6_LoveCalculator.Instance.SlotsBought(1); 	break;
				case "ZodiacMatch": 	
					GlobalVariables.unlockedExtraSlots++; 
					S7_ZodiacMatch.Instance.SlotsBought(1); 	break;
				case "Memories": 		
					GlobalVariables.unlockedExtraSlots++; 
					S9_Memories.Instance.SlotsBought(1); 		break;
				}
				
				// Save forces the new count to disk at once instead of waiting for a normal quit.
				// This way a reward survives the app being killed.
				PlayerPrefs.SetInt("UnlockedExtraSlots", GlobalVariables.unlockedExtraSlots);
				PlayerPrefs.Save();
				
				break;
			default:
				Debug.Log("Losa poruka prosledjena VideoADAlert-u za ID: "+ID);
				break;
			}
			break;
		default:
			Debug.Log("Lose prosledjen ID "+ID+" VideoADAlert-u");
			break;
		}
	}
	
	
	void ADstatus(string fullMessage)
	{
		// Same status#ID format as the other callbacks, but this handler only logs and starts
		// nothing.
		string[] string_array = fullMessage.Split('#');
		
		string message = string_array[0];
		string ID = string_array[1];
		
		switch(message)
		{
		case "Ready":
			Debug.Log("Reklama sa ID: "+ID+" je spremna");
			break;
		case "NotReady":
			Debug.Log("Reklama sa ID: "+ID+" nije spremna");
			break;
		default:
			Debug.Log("GRESKA. Lose prosledjena poruka f-ji ADstatus");
			break;
		}
	}
	
	
	void InterstitialStatus(string fullMessage)
	{
		string[] string_array = fullMessage.Split('#');
		
		string message = string_array[0];
		string ID = string_array[1];
		
		// ID 3 is tied to the quiz flow and ID 2 to scene transitions. Any other ID falls through
		// the switch silently, without a log line.
		switch (ID)
		{
		case "3":
			switch (message)
			{
			case "Ready":
				ShowInterstitial (3);
				break;
			// Without an ad, the fake loading is switched off straight away, and on the Quiz
			// screen the quiz popup is closed as well.
			case "NotReady":
				FakeLoading.Instance.ActivateFakeLoading (false);
					//FAKE LOADING se gasi u S10_Quiz iz CloseQuizInterfacePopup kad fade anim stigne do 0
				if (GlobalVariables.currentModule == "Quiz")
					S10_Quiz.Instance.CloseQuizInterfacePopup (0);
				break;
			
			default:
				Debug.Log ("GRESKA. Lose prosledjena poruka f-ji InterstitialStatus");
				break;
			}
			break;
		case "2":
			switch (message)
			{
			case "Ready":
				ShowInterstitial (2);
				break;
			// NotReady and Finished take the same path. Either way the transition is told the
			// interstitial is done, so it can be removed whether or not an ad played.
			case "NotReady":
				Transition.interstitialFinished = true;
				Transition.Instance.CheckTransitionRemoval ();
				break;
			case "Finished":
				Transition.interstitialFinished = true;
				Transition.Instance.CheckTransitionRemoval ();
				break;
			default:
				Debug.Log ("GRESKA. Lose prosledjena poruka f-ji InterstitialStatus");
				break;
			}
			break;
		}
	}
	
	void StickeeStatus(string fullMessage)
	{
		string[] string_array = fullMessage.Split('#');
		
		string message = string_array[0];
		string ID = string_array[1];
		
		
		switch(message)
		{
		case "Ready":
			Debug.Log("StickeeAd sa ID-jem: "+ID+" je dostupan");
			// int.Parse throws FormatException on a non-numeric ID, and this happens before any ad
			// request is made.
			ShowStickeeAds(int.Parse(ID));
			break;
		case "NotReady":
			Debug.Log("StickeeAd sa ID-jem: "+ID+" nije dostupan");
			break;
		default:
			Debug.Log("GRESKA. Lose prosledjena poruka f-ji InterstitialStatus");
			break;
		}
	}
	
	/*
	 * Metoda CurrentTime se poziva iz Native dela (konkretno iz JavaScript-e) i 
	 * nakon sto se pozove ovaj deo koda (GetCurrentTimeFromServer() u CMSwrapper-u)
	 */
	void CurrentTime(string date)
	{
		Debug.Log("Trenutno vreme na serveru je: "+date);
	}
	
	
	//Pitamo da li je baner spreman za prikazivanje
	public void IsBannerAvailable(int ID) 
	{
		// This try/catch pattern repeats in every outgoing method below. The using blocks release
		// the JNI references on exit. Any exception, including running where no Android Java VM
		// exists, is caught and only logged, so callers never see a failure.
		try
		{
			using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					// Call returns nothing to C#. Arguments cross as strings, for example ID 1
					// becomes "1".
					jo.Call("IsBannerAvailable", ID.ToString());
				}
			}
		}
		catch
		{
			Debug.Log("Error Contacting Android! upravo ovde");
		}
	}
	
	// Prikazuje banner reklamu u okviru aplikacije (Treba prikazati bar 30s nakon pocetka igranja)
	public void ShowBanner(int ID) 
	{
		try
		{
			using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					jo.Call("ShowBanner", ID.ToString());
				}
			}
		}
		catch
		{
			Debug.Log("Error Contacting Android!");
		}
	}
	
	// Sakriva banner reklamu
	public void HideBanner() 
	{
		try
		{
			using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					jo.Call("HideBanner");
				}
			}
		}
		catch
		{
			Debug.Log("Error Contacting Android!");
		}
	}
	
	// Da li je interstitial ad dostupna 
	public void IsInterstitialAvailable(int ID) 
	{
		try
		{
			using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					jo.Call("IsInterstitialAvailable", ID.ToString());
				}
			}
		}
		catch
		{
			Debug.Log("Error Contacting Android!");
		}
	}
	
	// Prikazuje interstitial pop up
	public void ShowInterstitial(int ID) 
	{
		try
		{
			using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					jo.Call("ShowInterstitial", ID.ToString());
				}
			}
		}
		catch
		{
			Debug.Log("Error Contacting Android!");
		}
	}
	
	
	// Prikazuje interstitial pop up
	public void ShowStartInterstitial(int ID) 
	{
		startInterstitialShown = true;
		try
		{
			using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					jo.Call("ShowStartInterstitial", ID.ToString());
				}
			}
		}
		catch
		{
			Debug.Log("Error Contacting Android!");
		}
	}
	
	/// <summary>
	/// Same bridge as ShowInterstitial but for the exit placement. Unlike ShowStartInterstitial, it
	/// sets no flag here.
	/// </summary>
	public void ShowExitInterstitial(int ID) 
	{
		try
		{
			using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					jo.Call("ShowExitInterstitial", ID.ToString());
				}
			}
		}
		catch
		{
			Debug.Log("Error Contacting Android!");
		}
	}
	
	
	//Pitamo da li postoji dostupna video reward reklama
	public void IsVideoRewardAvailable(int ID) 
	{
		try
		{
			using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					jo.Call("IsVideoRewardAvailable", ID.ToString());
				}
			}
		}
		catch
		{
			Debug.Log("Error Contacting Android!");
		}
	}
	
	//Pozivamo startovanje prikazivanja video reward reklame
	public void ShowVideoReward(int ID) 
	{
		try
		{
			using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					jo.Call("ShowVideoReward", ID.ToString());
				}
			}
		}
		catch
		{
			Debug.Log("Error Contacting Android!");
		}
	}
	
	
	/*
	 * Pokusaj medijacije
	 */
	public void ShowStickeeAds(int ID)
	{
		try
		{
			using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					jo.Call("ShowStickeeAds", ID.ToString());
				}
			}
		}
		catch
		{
			Debug.Log("Error Contacting Android!");
		}
	}
	
	public void HideStickeeAds(int ID)
	{
		try
		{
			using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					jo.Call("HideStickeeAds", ID.ToString());
				}
			}
		}
		catch
		{
			Debug.Log("Error Contacting Android!");
		}
	}
	
	public void IsStickeeAdsAvailable(int ID)
	{
		try
		{
			using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					jo.Call("IsStickeeAdsAvailable", ID.ToString());
				}
			}
		}
		catch
		{
			Debug.Log("Error Contacting Android!");
		}
	}
	
	// Uzimanje trenutnog datuma sa servera
	public void GetCurrentTimeFromServer() {
		try
		{
			using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					jo.Call("GetCurrentTimeFromServer");
				}
			}
		}
		catch
		{
			Debug.Log("Error Contacting Android!");
		}
	}
	
	// Uzimanje vrednosti sa servera koristeci multi-value
	public void GetValueFromServer(int serverOptionID, int serverFieldID) {
		try
		{
			using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					// The Java method name is lower-case "getValueFromServer", unlike most others
					// in this class, and both server-value methods call it. Both IDs are sent as
					// decimal strings.
					jo.Call("getValueFromServer", serverOptionID.ToString(), serverFieldID.ToString());
				}
			}
		}
		catch
		{
			Debug.Log("Error Contacting Android!");
		}
	}
	
	// Uzimanje vrednosti sa servera koristeci multi-value (samo specificna funkcija za DR pokusaj) 
	public void GetValueFromServerByButton() {
		try
		{
			using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					// If neither ByButton setter has run, optionID or fieldID is null. ToString
					// then throws inside the try, and only the error log appears.
					jo.Call("getValueFromServer", optionID.ToString(), fieldID.ToString());
				}
			}
		}
		catch
		{
			Debug.Log("Error Contacting Android!");
		}
	}
	
	// Setovanje optionID vrednosti za DR test 1
	public void SetOptionIDByButton(int option_ID)
	{
		// Stores the ID as text, for example 10 becomes "10", ready for
		// GetValueFromServerByButton.
		optionID = option_ID.ToString();
	}
	
	// Setovanje fieldID vrednosti za DR test 1
	public void SetFieldIDByButton(int field_ID)
	{
		fieldID = field_ID.ToString();
	}
	
	/*
	 * This function is called in order to check a ADstatus 
	 * with specified ID before is shown
	 */
	public void IsADreadyForActionForID(int ID)
	{
		try
		{
			using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					jo.Call("IsADreadyForActionForID", ID.ToString());
				}
			}
		}
		catch
		{
			Debug.Log("Error Contacting Android!");
		}
	}
	
	/*
	 * Pregled i trazenje dopustanja od korisnika 
	 */
	//Provera trenutnog stanja dopusnosti
	public void CheckForPermission(string permission)
	{
		try
		{
			using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					jo.Call("CheckPermission", permission);
				}
			}
		}
		catch
		{
			Debug.Log("Error Contacting Android!");
		}
	}
	
	//Poziv generickog alerta za dopustenje upotrebe kamere
	public void CheckAndRequestPermission(string permission)
	{
		try
		{
			using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					jo.Call("CheckAndRequestPermission", permission);
				}
			}
		}
		catch
		{
			Debug.Log("Error Contacting Android!");
		}
	}
	
	//Metoda koja se poziva iz native dela koda kao callback funkcija, u sustini zove se pri svakoj potrebi za istom
	public void OnPermissionStatus(string message)
	{
		// Expects status#permission, for example "GRANTED#CAMERA". Splitting twice gives the same
		// array, and a message with no '#' throws on index 1.
		string status = message.Split('#')[0];
		string permission = message.Split('#')[1];
		// A granted permission is routed to the screen named by currentModule. Unlisted screens,
		// and permission names other than CAMERA and STORAGE, are ignored.
		if (status == "GRANTED")
		{
			switch(permission)
			{
				case "CAMERA":
					switch (GlobalVariables.currentModule)
					{
					case "DiaryDesign":
						S1_DiaryDesign.Instance.PermissionGrantedForCamera();
						break;
					case "SelfieDiary":
						S3_SelfieDiary.Instance.PermissionGrantedForCamera();
						break;
					case "FriendshipDiary":
						S5_FriendshipDiary.Instance.PermissionGrantedForCamera();
						break;
					case "PhotoMatching":
						S13_PhotoMatching.Instance.PermissionGrantedForCamera();
						break;
					}
					break;
				case "STORAGE":
					Debug.Log ("OK STORAGE");
					switch (GlobalVariables.currentModule) 
					{
					case "SelfieDiary":
						S3_SelfieDiary.Instance.PermissionGrantedForStorage();
						break;
					case "PhotoMatching":
						S13_PhotoMatching.Instance.PermissionGrantedForStorage();
						break;
					}
					break;
				default:
					break;
			}
		}
		else if(status == "DENIED")
		{
			// A denied CAMERA permission is requested again only on the four camera screens. A
			// denied STORAGE permission is requested again whatever the current screen is.
			switch(permission)
			{
			case "CAMERA":
				switch (GlobalVariables.currentModule)
				{
				case "DiaryDesign":
					CheckAndRequestPermission("CAMERA");
					break;
				case "SelfieDiary":
					CheckAndRequestPermission("CAMERA");
					break;
				case "FriendshipDiary":
					CheckAndRequestPermission("CAMERA");
					break;
				case "PhotoMatching":
					CheckAndRequestPermission("CAMERA");
					break;
				}
				break;
			case "STORAGE":
				Debug.Log ("DENIED STORAGE");
				//pitati ponovo dopustenje
				CheckAndRequestPermission("STORAGE");
				break;
			}		
		}
	}
	
	//metoda koja se poziva callback (iz android) za momenat izlaska iz empty activity
	public void ClosedEmptyActivity(string message)
	{
		// The message text is not read. Only currentModule picks which screen is notified, and
		// other screens are ignored.
		switch(GlobalVariables.currentModule)
		{
		case "DiaryDesign":
			S1_DiaryDesign.Instance.EmptyActivityClosed ();
			break;
		case "SelfieDiary":
			S3_SelfieDiary.Instance.EmptyActivityClosed ();
			break;
		case "FriendshipDiary":
			S5_FriendshipDiary.Instance.EmptyActivityClosed ();
			break;
		case "PhotoMatching":
			S13_PhotoMatching.Instance.EmptyActivityClosed ();
			break;
		}
	}
	
	
	
	
	public void CMSLoadingStarted()
	{
		try
		{
			using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					jo.Call("CMSLoadingStarted");
				}
			}
		}
		catch
		{
			Debug.Log("Error Contacting Android!");
		}
	}
	
	public void CMSLoadingHidden()
	{
		try
		{
			using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					jo.Call("CMSLoadingHidden");
				}
			}
		}
		catch
		{
			Debug.Log("Error Contacting Android!");
		}
	}
	
	public void HideFakeLoadingCallback(string message)
	{
		Debug.Log ("!! -- STA SE DESAVA OVDE");
		// The raw callback string goes to FakeLoading unchanged, so any parsing of it happens
		// there.
		FakeLoading.Instance.SetShowFakeLoading (message);
	}
	
	
	//START INTERSTITIAL METODE
	public void SetStartInterstitialAvailability(string message)
	{
		// Worked case: "5" stores ID 5 and sets the ready flag. "0" or "-1" only clears the flag.
		// A non-numeric message throws FormatException.
		if (int.Parse(message) > 0)
		{
			START_INTERSTITIAL_ID = int.Parse(message);
			startInterstitialReady = true;
		}
		else
		{
			startInterstitialReady = false;
		}
	}
	
	public void StartInterstitialBeforeSplashFinished()
	{
		try
		{
			using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					jo.Call("StartInterstitialBeforeSplashFinished");
				}
			}
		}
		catch
		{
			Debug.Log("Error Contacting Android!");
		}
	}
	
	
	
	
	//START INTRESTITIAL NA SAMOM POCETKU (INTRODUCTION SE OVDE BRISE RUCNO)
	public void HandleOnAdLoaded(string message)
	{
		// int.Parse runs first, so a non-numeric message throws before adLoaded is set or the
		// intro is sped up.
		START_INTERSTITIAL_ID = int.Parse (message);
		adLoaded = true;
		StartInterstitialIntro.Instance.SpeedUp();
	}
	// treba paziti na metode (dole pri kraju) unutar ovih callback metoda
	public void HandleOnAdFailedToLoad(string message)
	{
		// The intro speeds up on failure too, so startup never waits for an ad that will not come.
		// adLoaded stays false in this case.
		StartInterstitialIntro.Instance.SpeedUp();
	}
	public void HandleOnAdClosed(string message)
	{
		// Closing the start ad hands over to the intro, which turns on fake loading and loads the
		// splash scene.
		StartInterstitialIntro.Instance.EnableFakeLoadingAndLoadSplash ();
	}
	
	
	
	/// <summary>
	/// Plain bridge call with no arguments. It sets no local state, unlike ShowStartInterstitial.
	/// </summary>
	public void AppStartFinished()
	{
		try
		{
			using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					jo.Call("AppStartFinished");
				}
			}
		}
		catch
		{
			Debug.Log("Error Contacting Android!");
		}
	}
}
