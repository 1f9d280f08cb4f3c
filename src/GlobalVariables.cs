using UnityEngine;

/// <summary>
/// Holds the flags shared between scenes as statics, loaded from PlayerPrefs once in Awake; the
/// object survives scene loads.
/// </summary>
public class GlobalVariables : MonoBehaviour {

    //used to hold the instance
    private static GlobalVariables instance;
    //function that can be used to instantiate from outside.
    public static GlobalVariables Instance
    {
        get
        {
            //this variable checks if it has not been initialized, do so.
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(GlobalVariables)) as GlobalVariables;
            }

            return instance;
        }
    }
    
    //booleans that can be used if the application is monetized like when implementing ads at the banner area
    public static bool smallPackBought = false;
    public static bool mediumPackBought = false;
    public static bool largePackBought = false;
    public static bool removeAdsBought = false;
    public static bool unlockAllBought = false;
    public static bool specialOfferBought = false;

    //use this if the CMS banner is linked into your unity project
    public static bool showZenvirixBanner = false;

    //Use this if you are going to implement any ads at the banner spot
    public static float realBannerHeight;
    public static bool interstitialHasShown = false;

    //Optimization variable
    public static bool reduceComponents = true;

    //Used to detect how many times this application has been started
    private int appStartedNumber;

    //These three script are used to count how much time is remaining in seconds, only if the user changes the special category item phase, like when implementing,
    // a love calculator like this one.
    public static int remainingTimeLoveCalculator = 0;
    public static int remainingTimeZodiacMatch = 0;
    public static int remainingTimeSecurityCheck = 0;

    //Use these variables, if there is a need to change the interval time to wait for each updating phase.
    public static int timeToWaitLoveCalculator = 1800;
    public static int timeToWaitZodiacMatch = 1800;
    public static int timeToWaitSecurityCheck = 60;

    //We need these boolean variables to know which phase switcher is gonna be transferred to the timer countdown.
    public static bool shouldTickForLoveCalculator = false;
    public static bool shouldTickForZodiacMatch = false;
    public static bool shouldTickForSecurityCheck = false;

    //Variables needed in case there are special sections with texts that updates every time interval.
    public static int timeToWaitQuotes = 1800;
    public static bool shouldTickForQuotesMotivation = false;
    public static bool shouldTickForQuotesLove = false;
    public static bool shouldTickForQuotesLife = false;
    public static bool shouldTickForQuotesFunny = false;

    public static float upperDragLimit;
    public static float lowerDragLimit;

    public static int unlockedExtraSlots = 0;

    //This variable tells us from were the user is coming
    public static string currentModule = string.Empty;

    //This boolean states if the user is suppose to see the interstitial the very first time, valid only for the "Security check" module
    public static bool dontShowInterstitialFirstTime = true;

    //We use this boolean for the "Quiz" only in order to hide the banners, because the quizzing in boolean will not reset if the game is closed
    public static bool allowBannerShowing = true;

    //Every time a key is selected this variable will be changed
    public static int selectedKeyIndex = -1;

    public static bool securityChecked = false;

    //There are certain notications, that we need to implement inside this application, these boolean variable will give us a pointer to which button we need to hold the notifications in our buttons.
    public static bool securityCheckNotification = false;
    public static bool newModulesNotification = true; //this one is initialized with true to alert to the user that these module buttons actors were updated
    public static bool newModulesNotification2 = true;

    //Used when needed to rank this application in the playstore
    public static string applicationID = "com.Personal.Love.Life.Diary.App";

    //Used to load a specific scene from a webpage, used by the CMS
    public static string sceneToLoad;

    void Awake()
    {

        //This code will make this scene component not be destroyed whenever a new scene is loaded.
        DontDestroyOnLoad(gameObject);
        
        //This is a workaround for the buttons not to be dragged from their intial position when switching to another
        upperDragLimit = 4.7f;
        lowerDragLimit = -10f;

        //Check how many times the application has been started!
        if (PlayerPrefs.HasKey("appStartedNumber"))
        {
            appStartedNumber = PlayerPrefs.GetInt("appStartedNumber");
        }
        else
        {
            appStartedNumber = 0;
        }
        // The first launch stores 1, so appStartedNumber of 2 or more means the app ran before.
        appStartedNumber++;
        PlayerPrefs.SetInt("appStartedNumber", appStartedNumber);

        //Setup the vlaues that are used between scenes.
        if (PlayerPrefs.HasKey("UnlockedExtraSlots")) {
            unlockedExtraSlots = PlayerPrefs.GetInt("UnlockedExtraSlots");
        } else {
            // Missing keys are written as 0 so that later launches take the HasKey branch.
            PlayerPrefs.SetInt("UnlockedExtraSlots", 0);
            PlayerPrefs.Save();
        }

        if (PlayerPrefs.HasKey("RemoveAdsBought"))
        {
            // Only the stored value 1 counts as bought; any other value reads as not bought.
            if (PlayerPrefs.GetInt("RemoveAdsBought") == 1)
            {
                removeAdsBought = true;
                showZenvirixBanner = false;
                //When ads are removed, the CMS banner is turned off as well
                //In case remove ad was bought earlier, the indicator will start off
            }
            else
            {
                removeAdsBought = false;
            }
        }
        else
        {
            PlayerPrefs.SetInt("RemoveAdsBought", 0);
            PlayerPrefs.Save();
        }

        if (PlayerPrefs.HasKey("UnlockAllBought"))
        {
            if (PlayerPrefs.GetInt("UnlockAllBought") == 1)
            {
                unlockAllBought = true;
            }
            else
            {
                unlockAllBought = false;
            }
        }
        else
        {
            PlayerPrefs.SetInt("UnlockAllBought", 0);
            PlayerPrefs.Save();
        }


        if (PlayerPrefs.HasKey("SpecialOfferBought"))
        {
            if (PlayerPrefs.GetInt("SpecialOfferBought") == 1)
            {
                specialOfferBought = true;
                // Runs after UnlockedExtraSlots was read, so a bought special offer always
                // overrides it with -1000 and forces unlockAllBought on.
                unlockAllBought = true;  //SPECIAL OFFER will unlock all the items as well.
                unlockedExtraSlots = -1000;
            }
            else
            {
                specialOfferBought = false;
            }
        }
        else
        {
            PlayerPrefs.SetInt("SpecialOfferBought", 0);
            PlayerPrefs.Save();
        }

        if (PlayerPrefs.HasKey("SmallPackBought"))
        {
            if (PlayerPrefs.GetInt("SmallPackBought") == 1)
            {
                smallPackBought = true;
            }
            else
            {
                smallPackBought = false;
            }
        }
        else
        {
            PlayerPrefs.SetInt("SmallPackBought", 0);
            PlayerPrefs.Save();
        }

        if (PlayerPrefs.HasKey("MediumPackBought"))
        {
            if (PlayerPrefs.GetInt("MediumPackBought") == 1)
            {
                mediumPackBought = true;
            }
            else
            {
                mediumPackBought = false;
            }
        }
        else
        {
            PlayerPrefs.SetInt("MediumPackBought", 0);
            PlayerPrefs.Save();
        }

        if (PlayerPrefs.HasKey("LargePackBought"))
        {
            if (PlayerPrefs.GetInt("LargePackBought") == 1)
            {
                largePackBought = true;
            }
            else
            {
                largePackBought = false;
            }
        }
        else
        {
            PlayerPrefs.SetInt("LargePackBought", 0);
            PlayerPrefs.Save();
        }

        //Set up the key selected
        if (PlayerPrefs.HasKey("SelKey"))
        {
            selectedKeyIndex = PlayerPrefs.GetInt("SelKey");
        }

        //Setup the notification system.
        if (PlayerPrefs.HasKey("SecurityCheckNotif"))
        {
            securityCheckNotification = true;
            
            if (PlayerPrefs.HasKey("NewModulesNotif"))
            {
                newModulesNotification = true;
            }
            else
            {
                newModulesNotification = false;
            }
        }
        else {

            //If there is not such key in the playerprefs,we need to what to set for security check,because there is a moment when appStartedNumber == 2
            if (appStartedNumber >= 2) {
                // On a later launch with the key missing, the notifications stay off and nothing
                // is written, so this branch repeats on every launch.
                securityCheckNotification = false;
                newModulesNotification = false;
            }
            //If the variables are missing, and the number of times the application was started is not bigger than 1 , we would assume that the application is started for the first time, so we would give the notification nicon to the security check
            else
            {
                securityCheckNotification = true;
                newModulesNotification = true;
                PlayerPrefs.SetInt("SecurityCheckNotif", 1);
                PlayerPrefs.SetInt("NewModulesNotif", 1);
                PlayerPrefs.Save();
            }
            
            
        }

        // Checked separately from the block above; on a first launch it also turns on the other
        // two notifications and writes their keys again.
        if (PlayerPrefs.HasKey("NewModulesNotif2"))
        {
            newModulesNotification2 = true;
        }
        else
        {

            //If there is not such key in the playerprefs,we need to what to set for security check,because there is a moment when appStartedNumber == 2
            if (appStartedNumber >= 2)
            {
                newModulesNotification2 = false;
            }
            //If the variables are missing, and the number of times the application was started is not bigger than 1 , we would assume that the application is started for the first time, so we would give the notification nicon to the security check
            else
            {
                newModulesNotification2 = true;
                securityCheckNotification = true;
                newModulesNotification = true;
                PlayerPrefs.SetInt("SecurityCheckNotif", 1);
                PlayerPrefs.SetInt("NewModulesNotif", 1);
                PlayerPrefs.SetInt("NewModulesNotif2", 1);
                PlayerPrefs.Save();
            }


        }

    }

	void OnApplicationQuit() {
		TimerTick.Instance.SaveParameters ();
	}

	void OnApplicationPause(bool status) {
		// Saved only when pausing outside the timer scene, as floats under short keys, so readers
		// must use GetFloat.
		if (status && Application.loadedLevel != TimerTick.timerScene) {
			PlayerPrefs.SetFloat ("RTLC", remainingTimeLoveCalculator);
			PlayerPrefs.SetFloat ("RTZM", remainingTimeZodiacMatch);
			PlayerPrefs.SetFloat ("RTSC", remainingTimeSecurityCheck);
			PlayerPrefs.Save ();
		}
	}

	//If we wanna disable the log about the time needed to spend on one page in the FPS
	public void DisableLog() {

		// Turns off all logging through Debug for the whole app, not only the page timing log.
		Debug.logger.logEnabled = false;

	}
}
