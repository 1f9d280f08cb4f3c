// The scene builders: each creates what its scene file would hold (objects, components, fields, clips).
using System.Reflection;
using AudienceNetwork;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Replaced by Canvas() each time a scene is built. Txt reads it, so every builder must call
    /// Canvas() before its first Txt.
    /// </summary>
    static Font font;

    public static void RegisterAll()
    {
        EngineHost.RegisterScene("Intro", Intro);
        EngineHost.RegisterScene("_Splash", () => Canvas());
        EngineHost.RegisterScene("Loading", Loading);
        EngineHost.RegisterScene("S0_MainMenu", MainMenu);
        EngineHost.RegisterScene("S1_DiaryDesign", () => Module<S1_DiaryDesign>());
        EngineHost.RegisterScene("S2_MyDiary", MyDiary);
        EngineHost.RegisterScene("S3_SelfieDiary", () => Module<S3_SelfieDiary>());
        EngineHost.RegisterScene("S4_DreamDiary", () => Module<S4_DreamDiary>());
        EngineHost.RegisterScene("S5_FriendshipDiary", FriendshipDiary);
        EngineHost.RegisterScene("S6_LoveCalculator", () => Module<S6_LoveCalculator>());
        EngineHost.RegisterScene("S7_ZodiacMatch", ZodiacMatch);
        EngineHost.RegisterScene("S9_Memories", () => Module<S9_Memories>());
        EngineHost.RegisterScene("S10_Quiz", Quiz);
        EngineHost.RegisterScene("S12_CrystalBall", CrystalBall);
        EngineHost.RegisterScene("S13_PhotoMatching", PhotoMatching);
        EngineHost.RegisterScene("S15_Quotes", () => Module<S15_Quotes>());
        EngineHost.RegisterScene("zzzzTest", Test);
        EngineHost.RegisterScene("InfiniteScroll", InfiniteScroll);
        // This scene holds only the camera and a Canvas that carries IntroLoading.
        EngineHost.RegisterScene("IntroLoading", () => Canvas().AddComponent<IntroLoading>());
    }

    /// <summary>
    /// Walks the slash-separated path, reusing an existing child with the same name or creating it
    /// with SetParent(parent, false) so local values are kept. Node(c, "PopUps/TextDialogPopup1")
    /// and then Node(c, "PopUps/GalleryPopup") therefore share one PopUps. With a null parent, the
    /// first part is never looked up and becomes a new root object on every call.
    /// </summary>
    public static GameObject Node(Transform parent, string path)
    {
        foreach (string part in path.Split('/'))
        {
            Transform child = parent == null ? null : parent.Find(part);
            if (child == null)
            {
                child = new GameObject(part).transform;
                if (parent != null) child.SetParent(parent, false);
            }
            parent = child;
        }
        return parent.gameObject;
    }

    /// <summary>
    /// Adds a new component on every call, even when the node already exists.
    /// </summary>
    static T Add<T>(Transform parent, string path) where T : Component { return Node(parent, path).AddComponent<T>(); }
    /// <summary>
    /// Deactivates the object and returns it, so a call can wrap a creation.
    /// </summary>
    static GameObject Off(GameObject g) { g.SetActive(false); return g; }
    static Sprite Sprite(string name) { return new Sprite { name = name }; }
    static Texture2D Tex(string name, int w = 64, int h = 64) { return new Texture2D(w, h) { name = name }; }

    static Text Txt(Transform parent, string path, string text = "")
    {
        Text t = Add<Text>(parent, path);
        t.text = text;
        t.font = font;
        return t;
    }

    /// <summary>
    /// Every button also gets an Image. A null click leaves it with no listener, as the ad's
    /// call-to-action button has.
    /// </summary>
    static Button Btn(Transform parent, string path, UnityEngine.Events.UnityAction click)
    {
        Button b = Add<Button>(parent, path);
        b.gameObject.AddComponent<Image>();
        if (click != null) b.onClick.AddListener(click);
        return b;
    }

    /// <summary>
    /// Reuses an existing Animator, so repeated calls collect several states on one object, as
    /// PopupOpen and PopupClose do on a popup. Each event is a (time, name) pair.
    /// </summary>
    static Animator Clip(GameObject g, string state, float length, params (float, string)[] events)
    {
        Animator a = g.GetComponent<Animator>() ?? g.AddComponent<Animator>();
        a.SetClip(state, length, events);
        return a;
    }

    /// <summary>
    /// Sets the local position and size, then adds the collider. The cast throws if the transform
    /// is not a RectTransform.
    /// </summary>
    static BoxCollider2D Box(GameObject g, float x, float y, float w, float h)
    {
        g.transform.localPosition = new Vector3(x, y, 0);
        ((RectTransform)g.transform).sizeDelta = new Vector2(w, h);
        return g.AddComponent<BoxCollider2D>();
    }

    /// <summary>
    /// Resets the shared font and adds a camera tagged MainCamera at z = -10. It returns a new root
    /// Canvas object, and each builder calls it once.
    /// </summary>
    static GameObject Canvas()
    {
        font = new Font("Arial");
        GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" };
        cam.AddComponent<Camera>();
        cam.transform.localPosition = new Vector3(0, 0, -10);
        return new GameObject("Canvas");
    }

    /// <summary>
    /// The popup starts hidden. PopupClose sends DisableObject at its 0.3 s end, and the AnimEvents
    /// on the same object receives it.
    /// </summary>
    static GameObject Popup(Transform parent, string path)
    {
        GameObject p = Off(Node(parent, path));
        Clip(p, "PopupOpen", 0.3f);
        Clip(p, "PopupClose", 0.3f, (0.3f, "DisableObject"));
        p.AddComponent<AnimEvents>();
        return p;
    }

    static void Dialog(Transform canvas)
    {
        // DiaryModule.SlotsBought and EscapeButtonManager find this popup and its Header/Text and
        // Body/Text by these exact names under PopUps, so renaming any of them breaks those
        // lookups.
        GameObject dialog = Popup(canvas, "PopUps/TextDialogPopup1");
        Txt(dialog.transform, "AnimationHolder/Header/Text");
        Txt(dialog.transform, "AnimationHolder/Body/Text");
        // The OK button closes the popup through the AnimEvents added by Popup.
        Btn(dialog.transform, "AnimationHolder/ButtonOK", dialog.GetComponent<AnimEvents>().ClosePopup);
    }

    /// <summary>
    /// With a null parent, the item becomes a new root object, which is how the offer wall's
    /// template is made. Its button calls the link's GetApp.
    /// </summary>
    static GameObject OfferItem(Transform parent, string name, string link)
    {
        GameObject item = Node(parent, name);
        OfferWallLink l = item.AddComponent<OfferWallLink>();
        l.appLink = link;
        Btn(item.transform, "Button", l.GetApp);
        Add<RawImage>(item.transform, "IconMask/Icon").texture = Tex(name + "Icon");
        Txt(item.transform, "TextBG/Name", name);
        return item;
    }

    static void OfferWall(Transform canvas)
    {
        // EscapeButtonManager hides the wall by finding PopUpCrossPromotionOfferWall under PopUps,
        // so this path must stay.
        GameObject wall = Off(Node(canvas, "PopUps/PopUpCrossPromotionOfferWall"));
        Txt(wall.transform, "AnimationHolder/Body/Header/Text");
        GameObject bg = Node(wall.transform, "AnimationHolder/Body/ContentHolder/ContentBg");
        GameObject list = Node(bg.transform, "ScrollView");
        DynamicScrollView view = wall.AddComponent<DynamicScrollView>();
        view.scrollRect = bg.AddComponent<ScrollRect>();
        view.gridLayout = list.AddComponent<GridLayoutGroup>();
        view.scrollContent = (RectTransform)list.transform;
        // The template item is a hidden root object that the scroll view refers to. The two items
        // below are placed directly in the list.
        view.item = Off(OfferItem(null, "OfferWallItem", "https://play.google.com/store/apps/details?id=com.example.sample.item"));
        OfferItem(list.transform, "TabButton1", "https://play.google.com/store/apps/details?id=com.example.sample.puzzle");
        OfferItem(list.transform, "TabButton2", "https://play.google.com/store/apps/details?id=com.example.sample.two");
    }

    /// <summary>
    /// The module component sits on the Canvas itself, so module.transform.Find("PopUps/...")
    /// reaches the dialog that SlotsBought opens. Every module scene gets that dialog. Only types
    /// deriving from DiaryModule also get the item, camera view and gallery popup, which is why
    /// S10_Quiz gets only the dialog.
    /// </summary>
    static T Module<T>() where T : Component
    {
        GameObject canvas = Canvas();
        T module = canvas.AddComponent<T>();
        Dialog(canvas.transform);
        if (module is DiaryModule m)
        {
            m.lockedItemForVideo = Node(canvas.transform, "Items/Item1");
            // UnlockedSingleItem hides this Lock child and saves a PlayerPrefs flag under the
            // item's name, Item1.
            Add<Image>(m.lockedItemForVideo.transform, "Lock");
            m.cameraView = Add<RawImage>(canvas.transform, "CameraView");
            // The camera view stays hidden until PermissionGrantedForCamera activates it.
            Off(m.cameraView.gameObject);
            m.galleryPopup = Popup(canvas.transform, "PopUps/GalleryPopup");
        }
        return module;
    }

    static void Intro()
    {
        // Canvas runs first so that font is already set when it is handed to LanguageManager and
        // used by the loading text.
        GameObject canvas = Canvas();
        new GameObject("GlobalVariables").AddComponent<GlobalVariables>();
        LanguageManager lm = new GameObject("LanguageManager").AddComponent<LanguageManager>();
        lm.normalFont = font;
        lm.titlesFont = new Font("Titles");
        lm.universalFont = new Font("Universal");
        lm.contentFont = new Font("Content");
        new GameObject("ZenvirixCMS").AddComponent<ZenvirixCMS>();
        new GameObject("CrossPromotion").AddComponent<CrossPromotion>();
        GameObject fake = new GameObject("FakeLoading");
        fake.AddComponent<FakeLoading>();
        GameObject fakePopup = Off(Node(fake.transform, "FakeLoadingPopup"));
        Add<Image>(fakePopup.transform, "Background");
        Txt(fakePopup.transform, "Text", "Loading...");
        SoundManager sound = new GameObject("SoundManager").AddComponent<SoundManager>();
        GameObject s = sound.gameObject;
        // Seven separate AudioSources on one object, one for each sound field.
        sound.buttonClick = s.AddComponent<AudioSource>();
        sound.itemUnlocked = s.AddComponent<AudioSource>();
        sound.itemPlaced = s.AddComponent<AudioSource>();
        sound.locked = s.AddComponent<AudioSource>();
        sound.pageTurning = s.AddComponent<AudioSource>();
        sound.calculateWin = s.AddComponent<AudioSource>();
        sound.calculating = s.AddComponent<AudioSource>();
        Transition transition = new GameObject("Transition").AddComponent<Transition>();
        // The transition panel starts hidden. Its AnimationHolder carries AnimEvents to receive
        // TransitionONfinished and TransitionOFFfinished at the 0.5 s end of each clip.
        transition.panel = Off(Node(transition.transform, "TransitionPanel"));
        transition.panel.AddComponent<Image>();
        GameObject holder = Node(transition.panel.transform, "AnimationHolder");
        holder.AddComponent<AnimEvents>();
        transition.transitionAnimator = Clip(holder, "TransitionON", 0.5f, (0.5f, "TransitionONfinished"));
        Clip(holder, "TransitionOFF", 0.5f, (0.5f, "TransitionOFFfinished"));
        new GameObject("TimerTick").AddComponent<TimerTick>();
        new GameObject("EscapeButtonManager").AddComponent<EscapeButtonManager>();
        new GameObject("----- Managers -----").AddComponent<DecorationInHierarchy>().icon = Tex("DecorationInHierarchy");
        StartInterstitialIntro intro = canvas.AddComponent<StartInterstitialIntro>();
        intro.progressBar = Add<Image>(canvas.transform, "ProgressBarBg/ProgressBar");
        // The progress bar starts empty, and the black background starts disabled.
        intro.progressBar.fillAmount = 0;
        intro.blackBg = Add<Image>(canvas.transform, "BlackBg");
        intro.blackBg.color = Color.black;
        intro.blackBg.enabled = false;
    }

    static void Loading()
    {
        Txt(Canvas().transform, "Text", "Loading...");
        new GameObject("Loading").AddComponent<Loading>();
    }

    static void MainMenu()
    {
        S0_MainMenu menu = Module<S0_MainMenu>();
        Transform c = menu.transform;
        GameObject diary = Node(c, "Diary");
        diary.AddComponent<AnimEvents>();
        // S0_MainMenu.OpenDiary plays DiaryOpen. Its events fire in order over 1.2 s: turning is
        // allowed only at the end, after the categories fade in at 0.8 s and the badges are
        // checked at 0.9 s.
        menu.diaryAnimator = Clip(diary, "DiaryOpen", 1.2f, (0.1f, "Play_PageTurning"), (0.4f, "PageFlip"), (0.8f, "FadeInCategories"),
            (0.9f, "CheckForNewModulesNotification"), (1.2f, "AllowPageTurning"));
        Clip(Node(diary.transform, "DiaryTop"), "DiaryPageFlip", 0.5f);
        // The categories start hidden until the FadeInCategories event.
        Transform categories = Off(Node(diary.transform, "CategoriesHolder")).transform;
        Clip(categories.gameObject, "CategoriesFadeIn", 0.5f);
        string[] names = { "1_DiaryDesign", "2_MyDiary", "3_SelfieDiary", "4_DreamDiary", "5_FriendshipDiary", "6_LoveCalculator", "7_ZodiacMatch" };
        // Substring(2) drops the digit and underscore, so "1_DiaryDesign" shows as "DiaryDesign".
        // This holds only while every prefix is one digit.
        foreach (string n in names) Txt(categories, n + "/Text", n.Substring(2));
        // Both badges start hidden. CheckForNewModulesNotification then shows each one according
        // to its GlobalVariables flag.
        menu.newModulesBadge = Off(Add<Image>(categories, "1_DiaryDesign/NewBadge").gameObject);
        menu.newModulesBadge2 = Off(Add<Image>(categories, "7_ZodiacMatch/NewBadge").gameObject);
        FacebookNativeAd ad = Add<FacebookNativeAd>(categories, "8_More Apps/NativeAdHolder");
        ad.gameObject.AddComponent<CanvasRenderer>();
        ad.placementID = "native_more_apps";
        Transform view = Off(Node(ad.transform, "AdView")).transform;
        Off(Node(ad.transform, "DualAd"));
        ad.title = Txt(view, "Title");
        ad.hasCoverImage = true;
        ad.coverImage = Add<Image>(view, "Cover");
        ad.iconImage = Add<Image>(view, "Icon");
        ad.callToActionButton = Btn(view, "CallToAction", null);
        ad.callToAction = Txt(view, "CallToAction/Text");
        // adChoices is a non-public instance field, so it is set by reflection. If GetField finds
        // no such field, SetValue is called on null and throws.
        typeof(FacebookNativeAd).GetField("adChoices", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(ad, Add<AdChoices>(view, "AdChoices"));
        Transform buttons = Off(Node(diary.transform, "ButtonsHolder")).transform;
        OfferWallIconChanger changer = Add<OfferWallIconChanger>(buttons, "ButtonMoreApps/Icon");
        changer.gameObject.AddComponent<RawImage>();
        changer.listOfIcons = new Texture[] { Tex("OfflineIcon1"), Tex("OfflineIcon2") };
        Transform lockHolder = Node(c, "LockHolder").transform;
        lockHolder.gameObject.AddComponent<CanvasGroup>();
        // The lock is a 60 × 60 box at the holder's origin. It is the target that
        // S0_MainMenu.Update moves the key toward.
        menu.keyLock = Box(Node(lockHolder, "Lock"), 0, 0, 60, 60).transform;
        menu.keyLock.gameObject.AddComponent<LockUnlock>();
        Node(lockHolder, "Lock/KeyHole").transform.localPosition = new Vector3(0, -20, 0);
        // Clicking the key sets keyAutoMove. With the canvas at the origin and unit scale, the
        // 400-unit gap closes at 1000 units per second in about 0.4 s.
        GameObject key = Btn(c, "Key", menu.KeyClicked).gameObject;
        menu.key = key.transform;
        key.AddComponent<CanvasGroup>();
        key.transform.localPosition = new Vector3(0, -400, 0);
        Clip(Node(key.transform, "ObjUp"), "RotateKey", 0.5f).transform.localPosition = new Vector3(0, 50, 0);
        Box(Node(key.transform, "KeyTop"), 0, 50, 40, 40).tag = "KeyTop";
        menu.playHint = Add<CanvasGroup>(c, "PlayHint");
        Txt(menu.playHint.transform, "Text", "Play");
        GameObject interstitial = Popup(c, "PopUps/PopUpInterstitial");
        InterstitialLink link = Add<InterstitialLink>(interstitial.transform, "AnimationHolder/Body/ContentHolder/InterstitialPicture");
        link.gameObject.AddComponent<RawImage>();
        link.startInterstitial = Tex("StartInterstitial", 1280, 720);
        link.exitInterstitial = Tex("ExitInterstitial", 1280, 720);
        link.startInterstitialLink = "https://play.google.com/store/apps/details?id=com.example.sample.start";
        link.exitInterstitialLink = "https://play.google.com/store/apps/details?id=com.example.sample.exit";
        // The picture's link starts as the start interstitial's link.
        link.appLink = link.startInterstitialLink;
        link.gameObject.AddComponent<Button>().onClick.AddListener(link.GetApp);
        OfferWall(c);
    }

    static void MyDiary()
    {
        S2_MyDiary diary = Module<S2_MyDiary>();
        Transform c = diary.transform;
        // Each loop pass declares its own sticker, so each button's closure picks up its own
        // object. The x position 200 × i − 200 gives 0 and 200. PickUpSticker records the sibling
        // index, which is 0 for Sticker1 and 1 for Sticker2.
        for (int i = 1; i <= 2; i++)
        {
            GameObject sticker = Node(c, "Stickers/Sticker" + i);
            sticker.tag = "Sticker";
            Box(sticker, 200 * i - 200, -400, 80, 80);
            // Node finds the sticker already made above, so the Button and Image land on that same
            // object.
            Btn(c, "Stickers/Sticker" + i, () => diary.PickUpSticker(sticker)).GetComponent<Image>().sprite = Sprite(sticker.name);
        }
        foreach (string slot in new[] { "Entry/Slot1", "Entry/Slot2" })
        {
            // Slot1 sits at x = 0 and Slot2 at x = 200. The second Node call on the same path
            // returns the same object.
            Box(Node(c, slot), slot.EndsWith("1") ? 0 : 200, 0, 100, 100).gameObject.AddComponent<EntrySlotForSticker>();
            Node(c, slot).AddComponent<Image>().sprite = Sprite("EmptySlot");
        }
        Add<Image>(c, "Entry/ImageRef").sprite = Sprite("EmptySlot");
        Node(c, "Entry/ImageRef").transform.localPosition = new Vector3(0, 300, 0);
    }

    static void FriendshipDiary()
    {
        S5_FriendshipDiary m = Module<S5_FriendshipDiary>();
        m.diaryView = Node(m.transform, "DiaryView");
        m.diaryView.AddComponent<AnimEvents>();
        // DiaryClose sends TurnOffDiaryObject at its 0.5 s end to the AnimEvents on the diary
        // view.
        Clip(m.diaryView, "DiaryClose", 0.5f, (0.5f, "TurnOffDiaryObject"));
        Btn(m.diaryView.transform, "ButtonClose", m.CloseDiary);
    }

    /// <summary>The calculating clip, whose end sends doneEvent, and the button that starts it.</summary>
    static Animator Calculating(Transform canvas, string doneEvent, UnityEngine.Events.UnityAction calculate)
    {
        // A 2 s clip that sends doneEvent at its end. The button only starts it, and the module
        // reacts to the event.
        Btn(canvas, "ButtonCalculate", calculate);
        GameObject calc = Node(canvas, "Calculating");
        calc.AddComponent<AnimEvents>();
        return Clip(calc, "Calculating", 2f, (2f, doneEvent));
    }

    static void ZodiacMatch()
    {
        S7_ZodiacMatch m = Module<S7_ZodiacMatch>();
        // The second pages stay hidden until the ZodiacFadeInSecondPages event at the end of the
        // calculating clip.
        m.secondPages = Off(Node(m.transform, "SecondPages"));
        Clip(m.secondPages, "SecondPagesFadeIn", 0.5f);
        m.calculatingAnimator = Calculating(m.transform, "ZodiacFadeInSecondPages", m.Calculate);
    }

    static void PhotoMatching()
    {
        S13_PhotoMatching m = Module<S13_PhotoMatching>();
        // The result stays hidden until S13_PhotoMatching.CalculateDone activates it.
        m.matchResult = Off(Node(m.transform, "MatchResult"));
        Txt(m.matchResult.transform, "Text", "100%");
        m.calculatingAnimator = Calculating(m.transform, "PhotoMatchingCalculatingDone", m.Calculate);
    }

    static void Quiz()
    {
        S10_Quiz m = Module<S10_Quiz>();
        // FadeOutQuizPopup fades this CanvasGroup's alpha to 0 and then hides it.
        m.quizPopup = Add<CanvasGroup>(m.transform, "PopUps/QuizInterfacePopup");
    }

    static void CrystalBall()
    {
        S12_CrystalBall m = Module<S12_CrystalBall>();
        Transform c = m.transform;
        m.crystalBallObject = Node(c, "CrystalBall");
        m.crystalBallObject.AddComponent<Image>();
        m.answerText = Add<TextMeshProUGUI>(c, "CrystalBall/AnswerHolder/AnswerText");
        // Both clips land on AnswerHolder's single Animator.
        Clip(m.answerText.transform.parent.gameObject, "AnswerTextArrival", 1f);
        Clip(m.answerText.transform.parent.gameObject, "AnswerTextDeparting", 1f);
        m.inputField = Add<InputField>(c, "InputField");
        m.inputField.gameObject.AddComponent<Image>();
        Txt(m.inputField.transform, "Placeholder");
        Txt(m.inputField.transform, "Text");
        m.glow = Add<ParticleSystem>(c, "CrystalBall/Glow");
        m.central = Add<ParticleSystem>(c, "CrystalBall/Central");
        m.smoke = Add<ParticleSystem>(c, "CrystalBall/Smoke");
        // All three particle objects start hidden.
        Off(m.glow.gameObject); Off(m.central.gameObject); Off(m.smoke.gameObject);
        Add<Image>(Btn(c, "ButtonsBottom/ButtonAsk", m.ButtonAskQuestionClicked).transform, "Icon");
        Txt(c, "ButtonsBottom/ButtonAsk/Text");
        Button again = Btn(c, "ButtonsBottom/ButtonTryAgain", m.ButtonTryAgainClicked);
        Txt(again.transform, "Text", "Try again");
        // The try-again button starts hidden.
        Off(again.gameObject);
        Btn(c, "ButtonsBottom/ButtonMoreApps", m.OpenMoreApps);
        Txt(c, "ButtonsBottom/ButtonMoreApps/Text");
        Btn(c, "ButtonsBottom/ButtonBack", m.BackToMenu);
        OfferWall(c);
    }

    static void Test()
    {
        zzzzTest t = Canvas().AddComponent<zzzzTest>();
        t.image1 = Node(t.transform, "Image1");
        t.image1.AddComponent<RawImage>();
        t.image2 = Node(t.transform, "Image2");
        t.image2.AddComponent<RawImage>().texture = Tex("Photo", 400, 300);
        ((RectTransform)t.image2.transform).sizeDelta = new Vector2(400, 300);
    }

    static void InfiniteScroll()
    {
        GameObject mask = Node(Canvas().transform, "Mask");
        ((RectTransform)mask.transform).sizeDelta = new Vector2(300, 560);
        // With 100-tall cells and 10 spacing, each row steps 110 units.
        GridLayoutGroup grid = Add<GridLayoutGroup>(mask.transform, "Content");
        grid.cellSize = new Vector2(200, 100);
        grid.spacing = new Vector2(0, 10);
        for (int i = 0; i < 5; i++)
        {
            GameObject item = Node(grid.transform, "Button" + (i + 1));
            // The y value 220 − 110 × i gives 220, 110, 0, −110 and −220. The five items span 540
            // units centred on 0, inside the 560-tall mask.
            item.transform.localPosition = new Vector3(0, 220 - 110 * i, 0);
            ((RectTransform)item.transform).sizeDelta = grid.cellSize;
            item.AddComponent<Image>();
            item.AddComponent<InfiniteScrollItem>();
            Txt(item.transform, "Text", "Item " + (i + 1));
        }
    }
}
