/*
 * Loads the interface strings for one language from an XML text resource and exposes them as
 * static string fields that any script can read. Awake restores the saved language code from
 * PlayerPrefs, or saves the default when none is stored, then calls ChangeLanguage. ChangeLanguage
 * fills the interfaceContent list from the resource and saves the choice. It then lets
 * SetInterfaceWords copy each entry into its static field by position, and picks the matching font
 * into currentFont. The object survives scene loads, and the static fields keep the last loaded
 * language until ChangeLanguage runs again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

public class LanguageManager : MonoBehaviour
{
	/// <summary>
	/// Language code used to build the resource name; "en" is kept only when PlayerPrefs holds no
	/// saved choice.
	/// </summary>
	public static string selectedLanguage = "en";

	/// <summary>
	/// Text of each child element of the loaded XML, in document order; SetInterfaceWords reads it
	/// by position, so it is rebuilt on each language change.
	/// </summary>
	List<string> interfaceContent;

	/// <summary>
	/// Each field takes the entry at its position in the resource, in the order listed here; a
	/// resource whose elements are out of that order shifts every later word.
	/// </summary>
	public static string diaryDesign,myDiary,friendshipDiary,loveMeter,selfieDiary,dreamDiary,zodiacMatch,tapToWrite,moreApps,writeATitleForDiary,tapToTakeAPhoto,oneOf10Entries,whatDidYouDoToday,tripToTheZoo,funAtSchoolWithBFF,sleepover,firstDayOfSchool,picnic,myNewPet,aNewTaste,hugeCrush,birthdayParty,atTheBeach,addNewFriend,enterNameForYourFriend,enterYourAnswer,done,yourData,firstName,lastName,birthDate,theirData,calculate,tryAgain,openGallery,takeAPicture,addNewDream,activateBrush,lockedUntil,yourSign,theirSign,shop,buy10slots,buy50slots,buy100slots,oneExtraSlot,free,removeAds,restorePurchases,unlockAll,unlimitedSlots,buyNowFor399,newSlots,congratulations,extraSlotsUnlockedIn,OK,videoIsNotAvailableAtTheMoment,videoNotAvailable,getFreeApps,selectYourKeyToUnlockDiary,confirm,correctKey,areYouSureYouWantToExit,yes,no,rate,specialOffer,wrongKeyWaitAndTryAgain,unlimitedEntries,howWouldYouRateOurGame,noThanks,later,goToDiaryDesignToChooseTheSecretKey,newFeature,inAppProblem,thisInAppPurchaseInNotAvailable,kissMeter,memories,quiz,requestAFeature,language,anExtraSlotUnlockedIn,recentEntry,drawSomething,matchResults,addNewMemory,entries,whatFeatureWouldYouLikeToSee,enterYourEmailAddress,send,emailProblem,checkEmailAddressAndTryAgain,emailSent,thanksForYourFeedback,thereWasAProblemPleaseTryAgainLater,tapAnyWhereToClose,setDate,cancel,calculating,aries,taurus,gemini,cancer,leo,virgo,libra,scorpio,sagittarius,capricorn,aquarius,pisces,newFeatures,crystalBall,photoMatching,predictionOfLife,quotes,enterYourQuestion,ask,yourPhoto,theirPhoto,photoReady,setYourDateOfBirth,selectQuoteCategory,motivation,love,life,funny,quote;

	public Font normalFont,titlesFont,universalFont,contentFont;
	/// <summary>
	/// Font chosen for the current language: normalFont for en, de, es and pt, universalFont for ru
	/// and tr.
	/// </summary>
	public static Font currentFont;

	/// <summary>
	/// Maps each supported two-letter code to a culture name, for example "pt" to "pt-PT"; it is
	/// filled in Awake only after the first ChangeLanguage call returns.
	/// </summary>
	public static Dictionary<string,string> cultureInfo;
	private static LanguageManager instance;
	public static LanguageManager Instance
	{
		get
		{
			// Searches the loaded scenes whenever no instance is cached yet, so the getter yields
			// null until a LanguageManager exists.
			if(instance == null)
			{
				instance = FindObjectOfType(typeof(LanguageManager)) as LanguageManager;
			}
			return instance;
		}
	}
	void Awake()
	{
		// Keeps this object and its loaded words alive across scene changes.
		DontDestroyOnLoad(gameObject);
		interfaceContent = new List<string>();
		// First run stores the default code so later runs read it back; later runs restore the
		// last language passed to ChangeLanguage.
		if(PlayerPrefs.HasKey("SelectedLanguage"))
		{
			selectedLanguage = PlayerPrefs.GetString("SelectedLanguage");
		}
		else
		{
			PlayerPrefs.SetString("SelectedLanguage", selectedLanguage);
			PlayerPrefs.Save();
		}
		ChangeLanguage(selectedLanguage);

		cultureInfo = new Dictionary<string,string>();

		cultureInfo.Add("en","en-US");
		cultureInfo.Add("de","de-DE");
		cultureInfo.Add("es","es-ES");
		cultureInfo.Add("pt","pt-PT");
		cultureInfo.Add("ru","ru-RU");
		cultureInfo.Add("tr","tr-TR");
	}

	/// <summary>
	/// Throws if no TextAsset named IngameText_ plus the code exists under Resources, since the
	/// failed load's null is used at once; an unknown code that does load keeps the previous
	/// currentFont because the switch has no default.
	/// </summary>
	public void ChangeLanguage(string newLanguage)
	{
		// Cleared first so the new language's entries start again at index 0.
		interfaceContent.Clear();

		selectedLanguage = newLanguage;
		TextAsset interfaceTextResource = (TextAsset)Resources.Load("IngameText_"+ selectedLanguage);
		// Only the root's direct children are taken, and each child's Value includes the text of
		// any nested elements; for example, the 57th child becomes videoIsNotAvailableAtTheMoment
		// at index 56.
		XElement xml = XElement.Parse( interfaceTextResource.text );
		IEnumerable<XElement> textsElements = xml.Elements();
		for(int i = 0; i < textsElements.Count(); i++)
		{
			interfaceContent.Add(textsElements.ElementAt(i).Value);
		}

		// Saved only after the resource parsed, so a failed load leaves the stored choice
		// unchanged.
		PlayerPrefs.SetString("SelectedLanguage", selectedLanguage);
		PlayerPrefs.Save();

		// Must follow the loop, as it reads the freshly filled list.
		SetInterfaceWords();

		switch(newLanguage)
		{
		case "en":
			currentFont = normalFont;
			break;
		case "de":
			currentFont = normalFont;
			break;
		case "es":
			currentFont = normalFont;
			break;
		case "pt":
			currentFont = normalFont;
			break;
		case "ru":
			currentFont = universalFont;
			break;
		case "tr":
			currentFont = universalFont;
			break;
		}
	}

	/// <summary>
	/// Needs at least 128 entries in interfaceContent, indices 0 to 127; a shorter resource throws
	/// ArgumentOutOfRangeException partway, leaving earlier fields on the new language and later
	/// ones on the old.
	/// </summary>
	public void SetInterfaceWords()
	{
		diaryDesign = interfaceContent[0];
		myDiary = interfaceContent[1];
		friendshipDiary = interfaceContent[2];
		loveMeter = interfaceContent[3];
		selfieDiary = interfaceContent[4];
		dreamDiary = interfaceContent[5];
		zodiacMatch = interfaceContent[6];
		tapToWrite = interfaceContent[7];
		moreApps = interfaceContent[8];
		writeATitleForDiary = interfaceContent[9];
		tapToTakeAPhoto = interfaceContent[10];
		oneOf10Entries = interfaceContent[11];
		whatDidYouDoToday = interfaceContent[12];
		tripToTheZoo = interfaceContent[13];
		funAtSchoolWithBFF = interfaceContent[14];
		sleepover = interfaceContent[15];
		firstDayOfSchool = interfaceContent[16];
		picnic = interfaceContent[17];
		myNewPet = interfaceContent[18];
		aNewTaste = interfaceContent[19];
		hugeCrush = interfaceContent[20];
		birthdayParty = interfaceContent[21];
		atTheBeach = interfaceContent[22];
		addNewFriend = interfaceContent[23];
		enterNameForYourFriend = interfaceContent[24];
		enterYourAnswer = interfaceContent[25];
		done = interfaceContent[26];
		yourData = interfaceContent[27];
		firstName = interfaceContent[28];
		lastName = interfaceContent[29];
		birthDate = interfaceContent[30];
		theirData = interfaceContent[31];
		calculate = interfaceContent[32];
		tryAgain = interfaceContent[33];
		openGallery = interfaceContent[34];
		takeAPicture = interfaceContent[35];
		addNewDream = interfaceContent[36];
		activateBrush = interfaceContent[37];
		lockedUntil = interfaceContent[38];
		yourSign = interfaceContent[39];
		theirSign = interfaceContent[40];
		shop = interfaceContent[41];
		buy10slots = interfaceContent[42];
		buy50slots = interfaceContent[43];
		buy100slots = interfaceContent[44];
		oneExtraSlot = interfaceContent[45];
		free = interfaceContent[46];
		removeAds = interfaceContent[47];
		restorePurchases = interfaceContent[48];
		unlockAll = interfaceContent[49];
		unlimitedSlots = interfaceContent[50];
		buyNowFor399 = interfaceContent[51];
		newSlots = interfaceContent[52];
		congratulations = interfaceContent[53];
		extraSlotsUnlockedIn = interfaceContent[54];
		OK = interfaceContent[55];
		videoIsNotAvailableAtTheMoment = interfaceContent[56];
		videoNotAvailable = interfaceContent[57];
		getFreeApps = interfaceContent[58];
		selectYourKeyToUnlockDiary = interfaceContent[59];
		confirm = interfaceContent[60];
		correctKey = interfaceContent[61];
		areYouSureYouWantToExit = interfaceContent[62];
		yes = interfaceContent[63];
		no = interfaceContent[64];
		rate = interfaceContent[65];
		specialOffer = interfaceContent[66];
		wrongKeyWaitAndTryAgain = interfaceContent[67];
		unlimitedEntries = interfaceContent[68];
		howWouldYouRateOurGame = interfaceContent[69];
		noThanks = interfaceContent[70];
		later = interfaceContent[71];
		goToDiaryDesignToChooseTheSecretKey = interfaceContent[72];
		newFeature = interfaceContent[73];
		inAppProblem = interfaceContent[74];
		thisInAppPurchaseInNotAvailable = interfaceContent[75];
		kissMeter = interfaceContent[76];
		memories = interfaceContent[77];
		quiz = interfaceContent[78];
		requestAFeature = interfaceContent[79];
		language = interfaceContent[80];
		anExtraSlotUnlockedIn = interfaceContent[81];
		recentEntry = interfaceContent[82];
		drawSomething = interfaceContent[83];
		matchResults = interfaceContent[84];
		addNewMemory = interfaceContent[85];
		entries = interfaceContent[86];
		whatFeatureWouldYouLikeToSee = interfaceContent[87];
		enterYourEmailAddress = interfaceContent[88];
		send = interfaceContent[89];
		emailProblem = interfaceContent[90];
		checkEmailAddressAndTryAgain = interfaceContent[91];
		emailSent = interfaceContent[92];
		thanksForYourFeedback = interfaceContent[93];
		thereWasAProblemPleaseTryAgainLater = interfaceContent[94];
		tapAnyWhereToClose = interfaceContent[95];
		setDate = interfaceContent[96];
		cancel = interfaceContent[97];
		calculating = interfaceContent[98];
		aries = interfaceContent[99];
		taurus = interfaceContent[100];
		gemini = interfaceContent[101];
		cancer = interfaceContent[102];
		leo = interfaceContent[103];
		virgo = interfaceContent[104];
		libra = interfaceContent[105];
		scorpio = interfaceContent[106];
		sagittarius = interfaceContent[107];
		capricorn = interfaceContent[108];
		aquarius = interfaceContent[109];
		pisces = interfaceContent[110];
		newFeatures = interfaceContent[111];
		crystalBall = interfaceContent[112];
		photoMatching = interfaceContent[113];
		predictionOfLife = interfaceContent[114];
		quotes = interfaceContent[115];
		enterYourQuestion = interfaceContent[116];
		ask = interfaceContent[117];
		yourPhoto = interfaceContent[118];
		theirPhoto = interfaceContent[119];
		photoReady = interfaceContent[120];
		setYourDateOfBirth = interfaceContent[121];
		selectQuoteCategory = interfaceContent[122];
		motivation = interfaceContent[123];
		love = interfaceContent[124];
		life = interfaceContent[125];
		funny = interfaceContent[126];
		quote = interfaceContent[127];
	}
}
