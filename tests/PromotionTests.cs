/*
 * Tests the cross-promotion and native-ad code against the PromoServer that GameTest runs behind
 * http_proxy. Download starts the game and pumps frames until both the offer wall and the
 * interstitial report they are initialized. Tests then load the main menu and check four things:
 * that downloaded names, icons, pictures and store links reach the popups; that a failed download
 * leaves the scene's own pictures in place; that the More Apps icon cycles; and how
 * FacebookNativeAd behaves. For native ads, the ads are queued with NativeAd.QueueAd, then loaded,
 * shown, refreshed, replaced by the dual ad or cancelled.
 */
using System;
using System.Linq;
using AudienceNetwork;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PromotionTests : GameTest
{
    const string wall = "Canvas/PopUps/PopUpCrossPromotionOfferWall";
    const string list = wall + "/AnimationHolder/Body/ContentHolder/ContentBg/ScrollView";
    const string picture = "Canvas/PopUps/PopUpInterstitial/AnimationHolder/Body/ContentHolder/InterstitialPicture";
    const string adHolder = "Canvas/Diary/CategoriesHolder/8_More Apps/NativeAdHolder";

    /// <summary>
    /// The loop is capped at 500 frames, so a download that never finishes ends the loop, and the
    /// assertions after it fail instead of hanging the run.
    /// </summary>
    static void Download()
    {
        Start();
        for (int i = 0; i < 500 && !(CrossPromotion.offerwallInitialized && CrossPromotion.interstitialInitialized); i++) EngineHost.Frame();
    }

    [Fact]
    public void DownloadFillsTheListsWithoutThisAppAndTheInterstitialPictures()
    {
        Download();
        Assert.True(CrossPromotion.internetOn && CrossPromotion.hasData && CrossPromotion.hasDataInterstitial);
        // The offer wall list must hold exactly these three names, in this order.
        Assert.Equal(new[] { "Sample Puzzle", "Sample Cooking", "Sample Garden" }, CrossPromotion.ListGamesOfferWall.Select(g => g.appName));
        // Every downloaded icon must have been decoded into a texture 2 pixels wide.
        Assert.All(CrossPromotion.ListGamesOfferWall, g => Assert.Equal(2, g.appIcon.width));
        Assert.Equal(2, CrossPromotion.ListGamesInterstitial.Count);
        EngineHost.Load("S0_MainMenu");
        // The start interstitial shows entry 0, and the exit interstitial switches the same
        // RawImage to entry 1 and sets that entry's store link on it.
        CrossPromotion.Instance.InitializeStartInterstitial();
        Assert.Same(CrossPromotion.ListGamesInterstitial[0].appInterstitial, Get<RawImage>(picture).texture);
        CrossPromotion.Instance.InitializeExitInterstitial();
        Assert.Same(CrossPromotion.ListGamesInterstitial[1].appInterstitial, Get<RawImage>(picture).texture);
        Assert.Equal(CrossPromotion.ListGamesInterstitial[1].appLink, Get<InterstitialLink>(picture).appLink);
    }

    [Fact]
    public void WithoutTheServerTheOfflinePathRunsAndTheSceneKeepsItsOwnPictures()
    {
        // The proxy now points at port 9 instead of PromoServer, so the promotion requests cannot
        // reach the server.
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:9");
        Download();
        Assert.False(CrossPromotion.hasData || CrossPromotion.hasDataInterstitial);
        Assert.Empty(CrossPromotion.ListGamesOfferWall);
        EngineHost.Load("S0_MainMenu");
        // With no downloaded data, InitializeStartInterstitial must leave the texture the scene
        // already had.
        Texture before = Get<RawImage>(picture).texture;
        CrossPromotion.Instance.InitializeStartInterstitial();
        Assert.Same(before, Get<RawImage>(picture).texture);
        // Without downloads, the More Apps icon cycles through its own listOfIcons: it shows index
        // 0, moves to 1 after 3 s, and is back at 0 after another 3 s.
        Obj("Canvas/Diary/ButtonsHolder").SetActive(true);
        EngineHost.Frame();
        OfferWallIconChanger changer = Get<OfferWallIconChanger>("Canvas/Diary/ButtonsHolder/ButtonMoreApps/Icon");
        Assert.Same(changer.listOfIcons[0], changer.GetComponent<RawImage>().texture);
        EngineHost.Play(3);
        Assert.Same(changer.listOfIcons[1], changer.GetComponent<RawImage>().texture);
        EngineHost.Play(3);
        Assert.Same(changer.listOfIcons[0], changer.GetComponent<RawImage>().texture);
    }

    [Fact]
    public void OfferWallReplacesDownloadedAppsCyclesIconsAndLinksToTheStore()
    {
        Download();
        EngineHost.Load("S0_MainMenu");
        Obj(wall).SetActive(true);
        // 0.2 s gives the opened wall time to fill its scroll view.
        EngineHost.Play(0.2f);
        Transform items = Obj(list).transform;
        // Four rows are expected: the three downloaded apps plus a fourth whose link carries the
        // id com.example.sample.two.
        Assert.Equal(4, items.childCount);
        for (int i = 0; i < 3; i++)
        {
            Assert.Equal(CrossPromotion.ListGamesOfferWall[i].appName, items.GetChild(i).Find("TextBG/Name").GetComponent<Text>().text);
            Assert.Same(CrossPromotion.ListGamesOfferWall[i].appIcon, items.GetChild(i).Find("IconMask/Icon").GetComponent<RawImage>().texture);
        }
        Assert.Equal("com.example.sample.two", items.GetChild(3).GetComponent<OfferWallLink>().appLink.Split('=')[1]);
        // A vertical normalized position of 1 means the list is scrolled to its top.
        Assert.Equal(1f, Get<ScrollRect>(wall + "/AnimationHolder/Body/ContentHolder/ContentBg").verticalNormalizedPosition);
        for (int i = 0; i < 3; i++)
        {
            items.GetChild(i).Find("Button").GetComponent<Button>().onClick.Invoke();
            Assert.Equal("market://details?id=" + CrossPromotion.ListGamesOfferWall[i].appLink.Split('=')[1], Application.openedURLs.Last());
        }

        Obj("Canvas/Diary/ButtonsHolder").SetActive(true);
        EngineHost.Frame();
        RawImage icon = Get<RawImage>("Canvas/Diary/ButtonsHolder/ButtonMoreApps/Icon");
        // With downloads present, the icon cycles through the downloaded app icons instead,
        // advancing to the second one after 3 s.
        Assert.Same(CrossPromotion.ListGamesOfferWall[0].appIcon, icon.texture);
        EngineHost.Play(3);
        Assert.Same(CrossPromotion.ListGamesOfferWall[1].appIcon, icon.texture);

        Obj("Canvas/PopUps/PopUpInterstitial").SetActive(true);
        CrossPromotion.Instance.InitializeStartInterstitial();
        // GetApp opens the store page of the first interstitial app and closes the popup within
        // 0.4 s.
        Get<InterstitialLink>(picture).GetApp();
        Assert.Equal("market://details?id=com.example.sample.puzzle", Application.openedURLs.Last());
        EngineHost.Play(0.4f);
        Assert.False(Obj("Canvas/PopUps/PopUpInterstitial").activeSelf);
    }

    /// <summary>
    /// Activates CategoriesHolder in the main menu and returns the FacebookNativeAd on the More
    /// Apps holder.
    /// </summary>
    static FacebookNativeAd NativeAdView()
    {
        Start("S0_MainMenu");
        Obj("Canvas/Diary/CategoriesHolder").SetActive(true);
        return Get<FacebookNativeAd>(adHolder);
    }

    [Fact]
    public void NativeAdLoadsItsPlacementShowsItAndRefreshes()
    {
        FacebookNativeAd ad = NativeAdView();
        // The ad is queued before LoadAd, so after 0.1 s the first child view shows its title,
        // call-to-action text and icon sprite.
        NativeAd.QueueAd("Sample ad", "Play", "icon.png", "cover.png", "choices.png");
        ad.LoadAd();
        EngineHost.Play(0.1f);
        Assert.Equal("Sample ad", ad.title.text);
        Assert.Equal("Play", ad.callToAction.text);
        Assert.True(ad.transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal("icon.png", ad.iconImage.sprite.name);
        NativeAd first = Get<AdChoices>(adHolder + "/AdView/AdChoices").nativeAd;
        Assert.Equal("native_more_apps", first.PlacementId);
        // After 15 s a refresh hides the view, and the earlier NativeAd now converts to false.
        EngineHost.Play(15);
        Assert.False(ad.transform.GetChild(0).gameObject.activeSelf);
        Assert.False(first, "the refresh releases the ad it replaces");
    }

    [Fact]
    public void FailedNativeAdFallsBackToTheDualAd()
    {
        // No ad is queued, so the load fails. With dualAd set, the second child is shown instead,
        // with the default title and "Install" as its call-to-action.
        FacebookNativeAd ad = NativeAdView();
        ad.dualAd = true;
        ad.dualAdDefaultTitle = "Our app";
        ad.LoadAd();
        EngineHost.Frame();
        Assert.False(ad.transform.GetChild(0).gameObject.activeSelf);
        Assert.True(ad.transform.GetChild(1).gameObject.activeSelf);
        Assert.Equal("Our app", ad.title.text);
        Assert.Equal("Install", ad.callToAction.text);
        // RemoveAdCompletly deactivates both the holder and the dual ad view.
        ad.RemoveAdCompletly();
        Assert.False(ad.gameObject.activeSelf || ad.transform.GetChild(1).gameObject.activeSelf);
    }

    [Fact]
    public void CancelledNativeAdDropsItsLoadAndStopsRefreshing()
    {
        FacebookNativeAd ad = NativeAdView();
        NativeAd.QueueAd("Sample ad", "Play", "icon.png", "cover.png", "choices.png");
        ad.LoadAd();
        // Cancelling straight after LoadAd means the queued ad never reaches the view, even 16 s
        // later, which is past the 15 s refresh seen in the test above.
        ad.CancelAndDisable();
        EngineHost.Play(16);
        Assert.Equal("", ad.title.text);
        Assert.False(ad.transform.GetChild(0).gameObject.activeSelf);
        // The ad queued later is still waiting after another 16 s, which shows no refresh has
        // taken it from the queue.
        NativeAd.QueueAd("Later ad", "Play", "icon.png", "cover.png", "choices.png");
        EngineHost.Play(16);
        Assert.Single(NativeAd.queuedAds);
        // With ads removed, LoadAd also leaves the queue untouched.
        GlobalVariables.removeAdsBought = true;
        ad.LoadAd();
        EngineHost.Frame();
        Assert.Single(NativeAd.queuedAds);
    }
}
