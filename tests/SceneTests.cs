/*
 * Exercises the scene scripts through their public methods, button clicks and SendMessage events.
 * EngineHost.Frame and EngineHost.Play advance time, and the tests then check animator states,
 * active objects, sounds and recorded host calls. Some tests follow a flow across several scenes
 * with EngineHost.Load. These flows include going back to the menu, unlocking the diary with the
 * key, the module calculations and the back key. Others cover single pieces of behaviour: infinite
 * scroll recycling, sticker slots, the crystal ball's question cycle, screen cropping and the
 * hierarchy gizmo.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SceneTests : GameTest
{
    /// <summary>
    /// Returns to the menu from S12_CrystalBall and pumps frames until an S0_MainMenu exists. The
    /// loop is capped at 200 frames, so a failed transition ends the loop instead of hanging.
    /// </summary>
    static void MenuFromCrystalBall()
    {
        Start("S12_CrystalBall");
        Get<S12_CrystalBall>("Canvas").BackToMenu();
        for (int i = 0; i < 200 && !Object.FindObjectOfType<S0_MainMenu>(); i++) EngineHost.Frame();
    }

    [Fact]
    public void BackToMenuPlaysTheTransitionAsksForTheInterstitialAndOpensTheMenu()
    {
        MenuFromCrystalBall();
        // With ads allowed, the way back asks the host for interstitial 2, and the transition
        // panel is left in its TransitionOFF state.
        Assert.Contains("IsInterstitialAvailable 2", AndroidJavaObject.calls);
        Assert.NotNull(Object.FindObjectOfType<S0_MainMenu>());
        Assert.Equal("TransitionOFF", Get<Animator>("Transition/TransitionPanel/AnimationHolder").state);
        EngineHost.Play(0.6f);
        Assert.False(Obj("Transition/TransitionPanel").activeSelf);
        Assert.Equal("DiaryOpen", Get<Animator>("Canvas/Diary").state);
        Assert.True(Transition.allowTransition);
        // Page turning stays off while the diary opens and is allowed 1.3 s later, once the diary
        // animator has been disabled.
        Assert.False(S0_MainMenu.Instance.allowPageTurning);
        EngineHost.Play(1.3f);
        Assert.True(S0_MainMenu.Instance.allowPageTurning);
        Assert.False(Get<Animator>("Canvas/Diary").enabled);
    }

    [Fact]
    public void WithAdsRemovedBackToMenuStillGoesThroughLoadingWithoutAnInterstitial()
    {
        // The flag is set before Start, so the whole trip back runs with ads removed and no
        // interstitial request is made.
        GlobalVariables.removeAdsBought = true;
        MenuFromCrystalBall();
        Assert.NotNull(Object.FindObjectOfType<S0_MainMenu>());
        Assert.DoesNotContain("IsInterstitialAvailable 2", AndroidJavaObject.calls);
        // A second trip back from a freshly loaded crystal ball scene reaches the menu within 1 s
        // of play.
        EngineHost.Load("S12_CrystalBall");
        EngineHost.Frame();
        Get<S12_CrystalBall>("Canvas").BackToMenu();
        EngineHost.Play(1);
        Assert.NotNull(Object.FindObjectOfType<S0_MainMenu>());
    }

    [Fact]
    public void ItemsLeavingTheMaskAreRecycledToTheOtherEnd()
    {
        Start("InfiniteScroll");
        Transform content = Obj("Canvas/Mask/Content").transform;
        // Reads the anchored positions of the first five children of Content.
        Vector2[] Positions() => Enumerable.Range(0, 5).Select(i => ((RectTransform)content.GetChild(i)).anchoredPosition).ToArray();
        Vector2[] atRest = Positions();
        // One frame with the content at rest must move nothing.
        EngineHost.Frame();
        Assert.Equal(atRest, Positions());
        // Moving Content up by 120 moves the first child to y -330, and leaves the other four
        // where they were.
        content.localPosition = new Vector3(0, 120, 0);
        EngineHost.Frame();
        Assert.Equal(new Vector2(0, -330), Positions()[0]);
        Assert.Equal(atRest.Skip(1), Positions().Skip(1));
        // Moving Content back to -10 returns every child to its resting position.
        content.localPosition = new Vector3(0, -10, 0);
        EngineHost.Frame();
        Assert.Equal(atRest, Positions());
        EngineHost.Load("InfiniteScroll");
        content = Obj("Canvas/Mask/Content").transform;
        // On a fresh load, moving down by 120 puts the fifth child at y 330. The same frame sets
        // the first child's colour back to white, so the black colour set just before is replaced.
        content.localPosition = new Vector3(0, -120, 0);
        content.GetChild(0).GetComponent<Image>().color = Color.black;
        EngineHost.Frame();
        Assert.Equal(new Vector2(0, 330), Positions()[4]);
        Assert.Equal(Color.white, content.GetChild(0).GetComponent<Image>().color);
        content.localPosition = new Vector3(0, 10, 0);
        EngineHost.Frame();
        Assert.Equal(atRest, Positions());
    }

    [Fact]
    public void PickedStickerDroppedOnASlotFillsItAndClearingRestoresTheSlot()
    {
        Start("S2_MyDiary");
        EntrySlotForSticker slot = Get<EntrySlotForSticker>("Canvas/Entry/Slot1");
        // Slot1 takes its cleared sprite from ImageRef, here renamed "Blank". Slot2, cleared
        // beforehand, shows "EmptySlot" instead.
        Get<Image>("Canvas/Entry/ImageRef").sprite = new Sprite { name = "Blank" };
        Get<EntrySlotForSticker>("Canvas/Entry/Slot2").ClearSticker();
        Assert.Equal("EmptySlot", Get<Image>("Canvas/Entry/Slot2").sprite.name);
        // Both stickers are dropped on the same slot, so the second replaces the first. Each time,
        // indexOfSticker takes the sticker's sibling index, the sticker is hidden, and the
        // selection is cleared.
        foreach (string name in new[] { "Sticker2", "Sticker1" })
        {
            GameObject sticker = Obj("Canvas/Stickers/" + name);
            sticker.GetComponent<Button>().onClick.Invoke();
            Assert.Same(sticker, S2_MyDiary.Instance.selectedSticker);
            sticker.transform.position = slot.transform.position;
            EngineHost.Frame();
            Assert.Equal(name, slot.GetComponent<Image>().sprite.name);
            Assert.Equal(sticker.transform.GetSiblingIndex(), slot.indexOfSticker);
            Assert.False(sticker.activeSelf);
            Assert.Null(S2_MyDiary.Instance.selectedSticker);
        }
        Assert.True(SoundManager.Instance.itemPlaced.isPlaying);
        slot.ClearSticker();
        // Clearing the slot resets indexOfSticker to -1 and restores the ImageRef sprite.
        Assert.Equal(-1, slot.indexOfSticker);
        Assert.Equal("Blank", slot.GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void TappedOrDraggedKeyDocksInTheLockAndOpensTheDiary()
    {
        Start("S0_MainMenu");
        GameObject key = Obj("Canvas/Key");
        // The key position at which KeyTop sits on the lock: the lock's position minus KeyTop's
        // offset inside the key.
        Vector3 onLock = Obj("Canvas/LockHolder/Lock").transform.position - Obj("Canvas/Key/KeyTop").transform.localPosition;
        EngineHost.SendMessage("Canvas", "KeyDragStarted");
        // The drag ends before the key is moved onto the lock, so even after 2 s the key must
        // still respond.
        EngineHost.SendMessage("Canvas", "KeyDragEnded");
        key.transform.position = onLock;
        EngineHost.Play(2);
        Assert.False(S0_MainMenu.Instance.cannotClickOnKeyAnymore);
        key.transform.position = new Vector3(0, -400, 0);
        EngineHost.Frame();
        // During a drag, one frame with the key on the lock ends the drag and starts RotateKey.
        // After 2.5 s the key has docked at the keyhole, the lock has faded to alpha 0, the hint
        // is hidden and the diary is open.
        EngineHost.SendMessage("Canvas", "KeyDragStarted");
        key.transform.position = onLock;
        EngineHost.Frame();
        Assert.False(S0_MainMenu.Instance.keyDragging);
        Assert.Equal("RotateKey", Get<Animator>("Canvas/Key/ObjUp").state);
        EngineHost.Play(2.5f);
        Assert.Equal(Obj("Canvas/LockHolder/Lock/KeyHole").transform.position, Obj("Canvas/Key/ObjUp").transform.position);
        Assert.Equal(0f, Get<CanvasGroup>("Canvas/LockHolder").alpha);
        Assert.False(Obj("Canvas/PlayHint").activeSelf);
        Assert.Equal("DiaryOpen", Get<Animator>("Canvas/Diary").state);

        EngineHost.Load("S0_MainMenu");
        // The tap path: a single click opens the diary within 5 s. A second click and a new drag
        // start then leave keyAutoMove and keyDragging both false.
        Get<Button>("Canvas/Key").onClick.Invoke();
        EngineHost.Play(5);
        Assert.Equal("DiaryOpen", Get<Animator>("Canvas/Diary").state);
        Assert.True(Obj("Canvas/Diary/CategoriesHolder").activeSelf);
        Get<Button>("Canvas/Key").onClick.Invoke();
        EngineHost.SendMessage("Canvas", "KeyDragStarted");
        Assert.False(S0_MainMenu.Instance.keyAutoMove || S0_MainMenu.Instance.keyDragging);
    }

    [Fact]
    public void DiaryOpeningEventsFlipThePageAndShowCategoriesAndBadges()
    {
        Start("S0_MainMenu");
        // With this flag cleared, the ZodiacMatch category shows no New badge, while DiaryDesign
        // still shows one.
        GlobalVariables.newModulesNotification2 = false;
        S0_MainMenu.Instance.OpenDiary();
        EngineHost.Play(1.3f);
        Assert.Equal("DiaryPageFlip", Get<Animator>("Canvas/Diary/DiaryTop").state);
        Assert.True(Obj("Canvas/Diary/ButtonsHolder").activeSelf);
        Assert.Equal("CategoriesFadeIn", Get<Animator>("Canvas/Diary/CategoriesHolder").state);
        Assert.True(SoundManager.Instance.pageTurning.isPlaying);
        Assert.True(Obj("Canvas/Diary/CategoriesHolder/1_DiaryDesign/NewBadge").activeSelf);
        Assert.False(Obj("Canvas/Diary/CategoriesHolder/7_ZodiacMatch/NewBadge").activeSelf);
        Assert.True(S0_MainMenu.Instance.allowPageTurning);
    }

    [Fact]
    public void ModuleAnimationEventsReachTheirModules()
    {
        Start("S7_ZodiacMatch");
        // In each module the calculate button starts the calculating sound. After 2.1 s the result
        // is showing and that sound has stopped. In ZodiacMatch the win sound is also playing.
        Get<Button>("Canvas/ButtonCalculate").onClick.Invoke();
        Assert.True(SoundManager.Instance.calculating.isPlaying);
        EngineHost.Play(2.1f);
        Assert.True(Obj("Canvas/SecondPages").activeSelf);
        Assert.Equal("SecondPagesFadeIn", Get<Animator>("Canvas/SecondPages").state);
        Assert.False(SoundManager.Instance.calculating.isPlaying);
        Assert.True(SoundManager.Instance.calculateWin.isPlaying);
        EngineHost.Load("S13_PhotoMatching");
        Get<Button>("Canvas/ButtonCalculate").onClick.Invoke();
        Assert.True(SoundManager.Instance.calculating.isPlaying);
        EngineHost.Play(2.1f);
        Assert.True(Obj("Canvas/MatchResult").activeSelf);
        Assert.False(SoundManager.Instance.calculating.isPlaying);
        EngineHost.Load("S5_FriendshipDiary");
        // Closing the friendship diary view deactivates it within 0.6 s.
        Get<Button>("Canvas/DiaryView/ButtonClose").onClick.Invoke();
        EngineHost.Play(0.6f);
        Assert.False(Obj("Canvas/DiaryView").activeSelf);
    }

    [Fact]
    public void CrystalBallAnswersAQuestionAndCanBeAskedAgain()
    {
        Start("S12_CrystalBall");
        S12_CrystalBall ball = Get<S12_CrystalBall>("Canvas");
        // Asking with an empty field marks the field red, keeps Ask interactable and puts the
        // localized prompt in the placeholder.
        ball.ButtonAskQuestionClicked();
        Assert.Equal(Color.red, Get<Image>("Canvas/InputField").color);
        Assert.True(Get<Button>("Canvas/ButtonsBottom/ButtonAsk").interactable);
        Assert.Equal(LanguageManager.enterYourQuestion, Get<Text>("Canvas/InputField/Placeholder").text);
        ball.inputField.text = "Will it rain?";
        ball.ButtonAskQuestionClicked();
        Assert.Equal(Color.white, ball.inputField.GetComponent<Image>().color);
        Assert.True(ball.glow.gameObject.activeSelf);
        EngineHost.Play(3.1f);
        // The answer shown after 3.1 s must be one of the element values of CrystalBall_en.xml,
        // which is read from the test's base directory.
        string[] answers = System.Xml.Linq.XElement.Load(System.IO.Path.Combine(System.AppContext.BaseDirectory, "Resources/CrystalBall/CrystalBall_en.xml")).Elements().Select(e => e.Value).ToArray();
        Assert.Contains(Get<TextMeshProUGUI>("Canvas/CrystalBall/AnswerHolder/AnswerText").text, answers);
        Assert.Equal("AnswerTextArrival", Get<Animator>("Canvas/CrystalBall/AnswerHolder").state);
        Assert.False(Obj("Canvas/ButtonsBottom/ButtonTryAgain").activeSelf);
        EngineHost.Play(1.5f);
        Assert.True(Obj("Canvas/ButtonsBottom/ButtonTryAgain").activeSelf);
        // Try Again becomes available 1.5 s after the answer arrives. Pressing it empties and
        // re-enables the input, sends the answer out and hides the smoke.
        ball.ButtonTryAgainClicked();
        Assert.Equal("", ball.inputField.text);
        Assert.True(ball.inputField.interactable && Get<Button>("Canvas/ButtonsBottom/ButtonAsk").interactable);
        Assert.Equal("AnswerTextDeparting", Get<Animator>("Canvas/CrystalBall/AnswerHolder").state);
        Assert.False(ball.smoke.gameObject.activeSelf);
    }

    [Fact]
    public void BackKeyClosesTheOfferWallAndPopups()
    {
        Start("S12_CrystalBall");
        Get<S12_CrystalBall>("Canvas").OpenMoreApps();
        Assert.True(Obj("Canvas/PopUps/PopUpCrossPromotionOfferWall").activeSelf);
        // The back key closes the offer wall within one frame, and the escape location returns to
        // Scene.
        EngineHost.PressBack();
        EngineHost.Frame();
        Assert.False(Obj("Canvas/PopUps/PopUpCrossPromotionOfferWall").activeSelf);
        Assert.Equal(EscapeButtonManager.LocationType.Scene, EscapeButtonManager.Instance.currentLocation);
        // "NotReady#7" is sent before the second back press. After 0.4 s the text dialog popup is
        // closed and the location is Scene again.
        EngineHost.SendMessage("ZenvirixCMS", "VideoRewardStatus", "NotReady#7");
        EngineHost.PressBack();
        EngineHost.Play(0.4f);
        Assert.False(Obj("Canvas/PopUps/TextDialogPopup1").activeSelf);
        Assert.Equal(EscapeButtonManager.LocationType.Scene, EscapeButtonManager.Instance.currentLocation);
    }

    [Fact]
    public void ScreenCropCopiesTheImageRegionIntoANewTexture()
    {
        Start("zzzzTest");
        // DoneEditing puts a new 400 by 300 texture into Image1 within 0.1 s, with updateCount 1.
        // The test checks here that no engine errors were logged along the way, as well as in
        // Dispose.
        Get<zzzzTest>("Canvas").DoneEditing();
        EngineHost.Play(0.1f);
        Texture2D cropped = (Texture2D)Get<RawImage>("Canvas/Image1").texture;
        Assert.Equal(400, cropped.width);
        Assert.Equal(300, cropped.height);
        Assert.Equal(1u, cropped.updateCount);
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void HierarchyDecorationDrawsItsIcon()
    {
        Start();
        // The decoration icon must be drawn at the position of the managers object.
        EngineHost.DrawGizmos();
        Assert.Contains(Gizmos.drawnIcons, i => i.name == "DecorationInHierarchy.png" && i.center == Obj("----- Managers -----").transform.position);
    }
}
