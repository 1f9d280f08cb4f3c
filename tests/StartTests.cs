/*
 * Tests that the app's start-up sets language, saved purchase and notification state, timer
 * saving, intro and interstitial loading, and the fake loading popup from PlayerPrefs, scenes and
 * host messages. Each test arranges PlayerPrefs, calls the shared Start (optionally naming a
 * scene), then drives time, pauses and messages through EngineHost and checks globals, prefs,
 * scene objects and the recorded AndroidJavaObject calls. Tests that set no key expect
 * first-launch results, so they rely on an empty preference store.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests : GameTest
{
    /// <summary>
    /// Reads Resources/IngameText_&lt;code&gt;.xml beside the test binary and returns each child
    /// element's text in document order, so an index here is the word's position in that file.
    /// </summary>
    static string[] Words(string code) => XElement.Load(Path.Combine(System.AppContext.BaseDirectory, "Resources", "IngameText_" + code + ".xml")).Elements().Select(e => e.Value).ToArray();

    [Fact]
    public void SavedLanguageLoadsItsWordsAndFontAndEachCodeCanBeChosen()
    {
        PlayerPrefs.SetString("SelectedLanguage", "ru");
        Start();
        LanguageManager manager = LanguageManager.Instance;
        // Index 0 of the Russian file is the diaryDesign text, and Russian uses the universal
        // font.
        Assert.Equal(Words("ru")[0], LanguageManager.diaryDesign);
        Assert.Same(manager.universalFont, LanguageManager.currentFont);
        foreach (string code in new[] { "en", "de", "es", "pt", "ru", "tr" })
        {
            manager.ChangeLanguage(code);
            string[] words = Words(code);
            // Every language file holds exactly 128 entries, so index 127 is the last one.
            Assert.Equal(128, words.Length);
            Assert.Equal(words[127], LanguageManager.quote);
            Assert.Equal(words[53], LanguageManager.congratulations);
            // Only Russian and Turkish switch to the universal font; the other four use the normal
            // font.
            Assert.Same(code == "ru" || code == "tr" ? manager.universalFont : manager.normalFont, LanguageManager.currentFont);
            // ChangeLanguage saves the chosen code, so the last choice is what the next start
            // reads.
            Assert.Equal(code, PlayerPrefs.GetString("SelectedLanguage"));
        }
    }

    [Fact]
    public void DefaultLanguageIsEnglishAndIsSaved()
    {
        Start();
        Assert.Equal("en", PlayerPrefs.GetString("SelectedLanguage"));
        // With no saved language, English is chosen and its entry 116 becomes the question prompt.
        Assert.Equal(Words("en")[116], LanguageManager.enterYourQuestion);
        Assert.Same(LanguageManager.Instance.normalFont, LanguageManager.currentFont);
    }

    [Fact]
    public void SavedStateIsReadAndAppStartsAreCounted()
    {
        PlayerPrefs.SetInt("appStartedNumber", 4);
        PlayerPrefs.SetInt("UnlockedExtraSlots", 5);
        PlayerPrefs.SetInt("RemoveAdsBought", 1);
        // A value of 2 reads as false, so only 1 counts as bought.
        PlayerPrefs.SetInt("UnlockAllBought", 2);
        PlayerPrefs.SetInt("MediumPackBought", 1);
        PlayerPrefs.SetInt("SelKey", 3);
        PlayerPrefs.SetInt("SecurityCheckNotif", 1);
        Start();
        // Each start adds one to the saved count: 4 becomes 5.
        Assert.Equal(5, PlayerPrefs.GetInt("appStartedNumber"));
        Assert.Equal(5, GlobalVariables.unlockedExtraSlots);
        Assert.True(GlobalVariables.removeAdsBought);
        Assert.False(GlobalVariables.unlockAllBought);
        Assert.True(GlobalVariables.mediumPackBought);
        Assert.False(GlobalVariables.smallPackBought);
        Assert.Equal(3, GlobalVariables.selectedKeyIndex);
        Assert.True(GlobalVariables.securityCheckNotification);
        // This is not a first launch, so the missing notification keys read as off.
        Assert.False(GlobalVariables.newModulesNotification);
        Assert.False(GlobalVariables.newModulesNotification2);
    }

    [Fact]
    public void FirstLaunchWritesDefaultsAndTurnsNotificationsOn()
    {
        Start();
        // With no saved count this is the first launch: the count becomes 1, purchase keys get
        // default values, and all three notifications are switched on and saved.
        Assert.Equal(1, PlayerPrefs.GetInt("appStartedNumber"));
        Assert.True(PlayerPrefs.HasKey("LargePackBought"));
        Assert.True(GlobalVariables.securityCheckNotification && GlobalVariables.newModulesNotification && GlobalVariables.newModulesNotification2);
        Assert.Equal(1, PlayerPrefs.GetInt("NewModulesNotif2"));
    }

    [Fact]
    public void LaterLaunchWithoutNotificationKeysKeepsThemOff()
    {
        // A count of 1 means an earlier launch, so the notification keys stay unset and off.
        PlayerPrefs.SetInt("appStartedNumber", 1);
        Start();
        Assert.False(GlobalVariables.securityCheckNotification || GlobalVariables.newModulesNotification || GlobalVariables.newModulesNotification2);
        Assert.False(PlayerPrefs.HasKey("SecurityCheckNotif"));
    }

    [Fact]
    public void SpecialOfferOverridesSavedSlotsAndUnlocksAll()
    {
        PlayerPrefs.SetInt("UnlockedExtraSlots", 7);
        PlayerPrefs.SetInt("SpecialOfferBought", 1);
        Start();
        // The special offer replaces the saved 7 slots with -1000 and also marks everything
        // unlocked.
        Assert.Equal(-1000, GlobalVariables.unlockedExtraSlots);
        Assert.True(GlobalVariables.unlockAllBought && GlobalVariables.specialOfferBought);
    }

    [Fact]
    public void PauseOutsideTheTimerSceneAndQuitSaveTheRemainingTimes()
    {
        PlayerPrefs.SetFloat("RTZM", 30);
        Start();
        Assert.Equal(30, GlobalVariables.remainingTimeZodiacMatch);
        GlobalVariables.shouldTickForZodiacMatch = true;
        GlobalVariables.remainingTimeLoveCalculator = 90;
        // Pausing in the start scene writes no love calculator time; after S6_LoveCalculator is
        // loaded, the same pause saves its 90 seconds.
        EngineHost.Pause(true);
        Assert.False(PlayerPrefs.HasKey("RTLC"));
        EngineHost.Load("S6_LoveCalculator");
        EngineHost.Pause(true);
        Assert.Equal(90f, PlayerPrefs.GetFloat("RTLC"));
        EngineHost.Play(3);
        EngineHost.Quit();
        // The zodiac timer ticked for the 3 played seconds, so quitting saves 30 - 3 = 27.
        Assert.Equal(27f, PlayerPrefs.GetFloat("RTZM"));
    }

    [Fact]
    public void IntroLoadingLoadsTheSplashAfterTwoSeconds()
    {
        Start("IntroLoading");
        // The splash scene, level 1, loads once two seconds pass: still present at 1.9 s, gone at
        // 2.1 s.
        EngineHost.Play(1.9f);
        Assert.NotNull(Object.FindObjectOfType<IntroLoading>());
        EngineHost.Play(0.2f);
        Assert.Null(Object.FindObjectOfType<IntroLoading>());
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void StartInterstitialBarFillsOverEightSecondsThenArmsFakeLoadingAndLoadsSplash()
    {
        Start();
        Image bar = Get<Image>("Canvas/ProgressBarBg/ProgressBar");
        EngineHost.Play(4.2f);
        // The bar fills over eight seconds, so 4.2 s gives about 4.2 / 8 = 0.525.
        Assert.InRange(bar.fillAmount, 0.45f, 0.55f);
        EngineHost.Play(4.2f);
        // At 8.4 s the bar is done: fake loading is armed, the host hears AppStartFinished, and
        // level 1 loads.
        Assert.True(FakeLoading.showFakeLoading);
        Assert.Contains("AppStartFinished", AndroidJavaObject.calls);
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void LoadedStartInterstitialSpeedsUpIsShownAndItsCloseLoadsSplash()
    {
        Start();
        EngineHost.Play(1);
        // The ad-loaded message at 1 s speeds the bar up so it is full by 2.3 s; the message text
        // "5" is passed on to the show call.
        EngineHost.SendMessage("ZenvirixCMS", "HandleOnAdLoaded", "5");
        EngineHost.Play(1.3f);
        Assert.Equal(1f, Get<Image>("Canvas/ProgressBarBg/ProgressBar").fillAmount);
        Assert.True(Get<Image>("Canvas/BlackBg").enabled);
        Assert.Contains("ShowStartInterstitial 5", AndroidJavaObject.calls);
        Assert.True(ZenvirixCMS.startInterstitialShown);
        // While the interstitial is showing the start scene stays; only the ad-closed message, one
        // frame later, loads the splash.
        Assert.Equal(0, Application.loadedLevel);
        EngineHost.SendMessage("ZenvirixCMS", "HandleOnAdClosed", "");
        EngineHost.Frame();
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void FailedStartInterstitialSpeedsUpAndLoadsSplash()
    {
        Start();
        EngineHost.Play(0.5f);
        EngineHost.SendMessage("ZenvirixCMS", "HandleOnAdFailedToLoad", "");
        EngineHost.Play(1.2f);
        // A load failure at 0.5 s speeds the bar up so the splash loads by 1.7 s, well before
        // eight seconds, with no show call.
        Assert.Equal(1, Application.loadedLevel);
        Assert.DoesNotContain(AndroidJavaObject.calls, c => c.StartsWith("ShowStartInterstitial"));
    }

    [Fact]
    public void FakeLoadingShowsOnPauseAndGoesAfterEightSecondsOrByTheHost()
    {
        Start("_Splash");
        GameObject popup = Obj("FakeLoading/FakeLoadingPopup");
        EngineHost.Pause(true);
        // A pause shows the popup only once fake loading is armed.
        Assert.False(popup.activeSelf);
        FakeLoading.showFakeLoading = true;
        EngineHost.Pause(true);
        Assert.True(popup.activeSelf);
        Assert.Contains("CMSLoadingStarted", AndroidJavaObject.calls);
        EngineHost.Play(7.9f);
        Assert.True(popup.activeSelf);
        EngineHost.Play(0.2f);
        // The popup hides on its own after eight seconds and tells the host.
        Assert.False(popup.activeSelf);
        Assert.Contains("CMSLoadingHidden", AndroidJavaObject.calls);

        EngineHost.Pause(true);
        // The flag stays armed, so each pause shows the popup again; an empty callback hides it at
        // once.
        EngineHost.SendMessage("ZenvirixCMS", "HideFakeLoadingCallback", "");
        Assert.False(popup.activeSelf);
        EngineHost.Pause(true);
        // A callback of "3" hides the popup after three seconds instead: visible at 2.9 s, hidden
        // at 3.1 s.
        EngineHost.SendMessage("ZenvirixCMS", "HideFakeLoadingCallback", "3");
        EngineHost.Play(2.9f);
        Assert.True(popup.activeSelf);
        EngineHost.Play(0.2f);
        Assert.False(popup.activeSelf);
    }
}
