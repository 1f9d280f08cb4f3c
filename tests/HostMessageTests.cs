/*
 * Drives the game's host-message handlers the way the native side would, by sending named string
 * messages to the ZenvirixCMS object and then checking flags, PlayerPrefs, popups, sounds and the
 * host calls recorded in AndroidJavaObject.calls. Most arguments carry a status or value and an id
 * joined by '#', such as "Ready#3". Some checks happen right after a message, and others only
 * after EngineHost.Frame or EngineHost.Play has advanced the game. Each test builds on the fresh
 * game state that GameTest sets up, and starts from Start, with or without a scene.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HostMessageTests : GameTest
{
    /// <summary>
    /// Sends the message by object name through EngineHost.SendMessage, so it reaches the handler
    /// the same way a native callback would.
    /// </summary>
    static void Send(string method, string argument) { EngineHost.SendMessage("ZenvirixCMS", method, argument); }

    /// <summary>
    /// Returns everything written to Console while the action runs. It does this by swapping
    /// Console.Out for a StringWriter. The finally block puts the original writer back even if the
    /// action throws, so later output does not keep going into a discarded buffer.
    /// </summary>
    static string Log(Action action)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { action(); } finally { Console.SetOut(console); }
        return output.ToString();
    }

    [Fact]
    public void BannerMessagesShowHideAndSizeTheBanner()
    {
        Start();
        Send("BannerStatus", "Ready");
        // The second "Ready" must not show the banner again: Assert.Single needs exactly one
        // "ShowBanner 1" entry.
        Send("BannerStatus", "Ready");
        Assert.Single(AndroidJavaObject.calls, "ShowBanner 1");
        Assert.True(ZenvirixCMS.bannerReady);
        // "BannerAvailable" on its own, before any scene change, adds no further ShowBanner call.
        Send("BannerAvailable", "");
        Assert.Single(AndroidJavaObject.calls, "ShowBanner 1");
        // IsBannerAvailable only takes effect after a frame, which is why EngineHost.Frame runs
        // before the flag is checked.
        ZenvirixCMS.Instance.IsBannerAvailable(1);
        EngineHost.Frame();
        Assert.True(GlobalVariables.showZenvirixBanner);
        // In S9_Memories, "BannerAvailable" clears showZenvirixBanner and shows the banner a
        // second time, so the count of "ShowBanner 1" becomes 2.
        EngineHost.Load("S9_Memories");
        Send("BannerAvailable", "");
        Assert.False(GlobalVariables.showZenvirixBanner);
        Assert.Equal(2, AndroidJavaObject.calls.FindAll(c => c == "ShowBanner 1").Count);
        Send("BannerUnavailable", "");
        Assert.True(GlobalVariables.showZenvirixBanner);
        Assert.Contains("HideBanner", AndroidJavaObject.calls);
        // The argument "50" ends up as the float 50 in realBannerHeight.
        Send("BannerShowned", "50");
        Assert.Equal(50f, GlobalVariables.realBannerHeight);
        Assert.False(GlobalVariables.showZenvirixBanner);
        // Once removeAdsBought is set, "NotReady" must leave both reduceComponents and
        // showZenvirixBanner false.
        GlobalVariables.removeAdsBought = true;
        Send("BannerStatus", "NotReady");
        Assert.False(GlobalVariables.reduceComponents || GlobalVariables.showZenvirixBanner);
    }

    [Theory]
    [InlineData("S0_MainMenu", true)]
    [InlineData("S1_DiaryDesign", true)]
    [InlineData("S2_MyDiary", true)]
    [InlineData("S3_SelfieDiary", true)]
    [InlineData("S4_DreamDiary", true)]
    [InlineData("S5_FriendshipDiary", false)]
    [InlineData("S6_LoveCalculator", false)]
    [InlineData("S7_ZodiacMatch", false)]
    [InlineData("S9_Memories", false)]
    [InlineData("S15_Quotes", true)]
    public void RewardedVideosReachTheOpenModule(string scene, bool unlocksItems)
    {
        Start(scene);
        // "Reward#7" adds one extra slot in every listed scene except S15_Quotes, where
        // UnlockedExtraSlots stays 0 and the popup stays closed.
        Send("VideoRewardStatus", "Reward#7");
        Assert.Equal(scene == "S15_Quotes" ? 0 : 1, PlayerPrefs.GetInt("UnlockedExtraSlots"));
        GameObject popup = Obj("Canvas/PopUps/TextDialogPopup1");
        Assert.Equal(scene != "S15_Quotes", popup.activeSelf);
        if (popup.activeSelf)
        {
            Assert.Equal(LanguageManager.congratulations, Get<Text>("Canvas/PopUps/TextDialogPopup1/AnimationHolder/Header/Text").text);
            // The body text is the slot count, then a space, then the localized word, so one slot
            // gives "1 " + newSlots.
            Assert.Equal("1 " + LanguageManager.newSlots, Get<Text>("Canvas/PopUps/TextDialogPopup1/AnimationHolder/Body/Text").text);
            Assert.True(SoundManager.Instance.itemUnlocked.isPlaying);
        }
        // "Reward#4" unlocks Item1 only in scenes flagged unlocksItems: it hides the lock and
        // stores 1 under "Item1". Elsewhere both stay unchanged.
        Send("VideoRewardStatus", "Reward#4");
        Assert.Equal(unlocksItems, !Obj("Canvas/Items/Item1/Lock").activeSelf);
        Assert.Equal(unlocksItems ? 1 : 0, PlayerPrefs.GetInt("Item1"));
    }

    [Fact]
    public void UnavailableVideoOpensItsPopupAndReadyOneIsShown()
    {
        Start("S4_DreamDiary");
        Send("VideoRewardStatus", "Ready#7");
        Assert.Contains("ShowVideoReward 7", AndroidJavaObject.calls);
        // With no readiness message for id 4, asking for that video opens the not-available dialog
        // after a frame. It also moves the escape location to CustomPopup and plays the locked
        // sound.
        ZenvirixCMS.Instance.IsVideoRewardAvailable(4);
        EngineHost.Frame();
        Assert.True(Obj("Canvas/PopUps/TextDialogPopup1").activeSelf);
        Assert.Equal(LanguageManager.videoIsNotAvailableAtTheMoment, Get<Text>("Canvas/PopUps/TextDialogPopup1/AnimationHolder/Body/Text").text);
        Assert.Equal(EscapeButtonManager.LocationType.CustomPopup, EscapeButtonManager.Instance.currentLocation);
        Assert.True(SoundManager.Instance.locked.isPlaying);
    }

    [Fact]
    public void QuizInterstitialClosesTheQuizPopupWhenNoAdIsReady()
    {
        Start("S10_Quiz");
        Send("InterstitialStatus", "Ready#3");
        Assert.Contains("ShowInterstitial 3", AndroidJavaObject.calls);
        // With fake loading active, asking for interstitial 3 hides the loading popup within one
        // frame, and the quiz popup is gone 0.6 s later.
        FakeLoading.Instance.ActivateFakeLoading(true);
        ZenvirixCMS.Instance.IsInterstitialAvailable(3);
        EngineHost.Frame();
        Assert.False(Obj("FakeLoading/FakeLoadingPopup").activeSelf);
        EngineHost.Play(0.6f);
        Assert.False(Obj("Canvas/PopUps/QuizInterfacePopup").activeSelf);
    }

    [Fact]
    public void FakeLoadingTimeInTheQuizAlsoClosesTheQuizPopup()
    {
        Start("S10_Quiz");
        FakeLoading.Instance.ActivateFakeLoading(true);
        // After "HideFakeLoadingCallback", the loading popup is hidden by 1.1 s while the quiz
        // popup is still open. The quiz popup closes by 1.8 s in total.
        Send("HideFakeLoadingCallback", "1");
        EngineHost.Play(1.1f);
        Assert.False(Obj("FakeLoading/FakeLoadingPopup").activeSelf);
        Assert.True(Obj("Canvas/PopUps/QuizInterfacePopup").activeSelf);
        EngineHost.Play(0.7f);
        Assert.False(Obj("Canvas/PopUps/QuizInterfacePopup").activeSelf);
    }

    [Theory]
    [InlineData("S1_DiaryDesign", false)]
    [InlineData("S3_SelfieDiary", true)]
    [InlineData("S5_FriendshipDiary", false)]
    [InlineData("S13_PhotoMatching", true)]
    public void PermissionAnswersOpenCameraAndGalleryAndDenialAsksAgain(string scene, bool hasGallery)
    {
        Start(scene);
        // The denial triggers a new CheckAndRequestPermission request for CAMERA right away. The
        // camera view and its WebCamTexture start only after the next frame.
        Send("OnPermissionStatus", "DENIED#CAMERA");
        Assert.Contains("CheckAndRequestPermission CAMERA", AndroidJavaObject.calls);
        Assert.False(Obj("Canvas/CameraView").activeSelf);
        EngineHost.Frame();
        Assert.True(Obj("Canvas/CameraView").activeSelf);
        Assert.True(((WebCamTexture)Get<RawImage>("Canvas/CameraView").texture).isPlaying);
        // "GRANTED#STORAGE" opens the gallery popup only in scenes flagged hasGallery.
        Send("OnPermissionStatus", "GRANTED#STORAGE");
        Assert.Equal(hasGallery, Obj("Canvas/PopUps/GalleryPopup").activeSelf);
        FakeLoading.Instance.ActivateFakeLoading(true);
        // "ClosedEmptyActivity" hides the fake loading popup that was activated just before it.
        Send("ClosedEmptyActivity", "");
        Assert.False(Obj("FakeLoading/FakeLoadingPopup").activeSelf);
    }

    [Fact]
    public void OtherHostMessagesAndCalls()
    {
        Start();
        string log = Log(() =>
        {
            Send("OnCMSReady", "true");
            // The value arrives as value#optionID#fieldID. The second message differs only in
            // option id 11, and the test expects that to write a different log line from the
            // first.
            Send("ReturnedValueFromServer", "42#10#83");
            Send("ReturnedValueFromServer", "42#11#83");
            Send("ADstatus", "NotReady#6");
            Send("StickeeStatus", "Ready#5");
            // This call comes before any option or field id has been set through the button
            // methods, and the captured log is expected to contain the error text.
            ZenvirixCMS.Instance.GetValueFromServerByButton();
        });
        Assert.Contains("CMS je inicijalizovan", log);
        Assert.Contains("Procitana vrednost sa servera je: 42 , za optionID: 10 , za fieldID: 83", log);
        Assert.Contains("Lose prosledjena option_ID", log);
        Assert.Contains("Reklama sa ID: 6 nije spremna", log);
        Assert.Contains("ShowStickeeAds 5", AndroidJavaObject.calls);
        Assert.Contains("Error Contacting Android!", log);
        // After both ids are set, the same call reaches the host as "getValueFromServer 10 83".
        ZenvirixCMS.Instance.SetOptionIDByButton(10);
        ZenvirixCMS.Instance.SetFieldIDByButton(83);
        ZenvirixCMS.Instance.GetValueFromServerByButton();
        Assert.Contains("getValueFromServer 10 83", AndroidJavaObject.calls);
        // A non-zero id marks the start interstitial ready and stores that id, while "0" clears
        // readiness.
        Send("SetStartInterstitialAvailability", "4");
        Assert.True(ZenvirixCMS.startInterstitialReady);
        Assert.Equal(4, ZenvirixCMS.START_INTERSTITIAL_ID);
        Send("SetStartInterstitialAvailability", "0");
        Assert.False(ZenvirixCMS.startInterstitialReady);
        ZenvirixCMS.Instance.IsStickeeAdsAvailable(5);
        // The unavailability message is written during the next frame, so the frame itself is
        // wrapped in Log.
        Assert.Contains("StickeeAd sa ID-jem: 5 nije dostupan", Log(EngineHost.Frame));
    }
}
