using UnityEngine;
using UnityEngine.UI;
using AudienceNetwork;
using System.Collections;

/// <summary>
/// Drives one native ad view. Child 0 holds the live ad and, for a dual ad, child 1 holds the
/// fallback, so every show, hide and cancel method depends on that child order.
/// </summary>
[RequireComponent(typeof(CanvasRenderer))]
[RequireComponent(typeof(RectTransform))]
public class FacebookNativeAd : MonoBehaviour
{

    //Each module will have its reference in here, in order to hide these ads from the other modules when required
    public static bool showMainScreen = true;
    public static bool showCategories = true;
    public static bool showMyDiary = true;
    public static bool showSelfieDiary = true;
    public static bool showDreamDiary = true;
    public static bool showFriendshipDiary = true;
    public static bool showLoveCalculator = true;
    public static bool showZodiacMatch = true;
    /// <summary>
    /// Shared by every instance: LoadAd sets it true, CancelLoading sets it false, and a load that
    /// completes while it is false is dropped.
    /// </summary>
    public static bool showAnyAd = true;

    //Options
    private NativeAd nativeAd;
    public string placementID;

    //Text:
    [Header("Text:")]
    public Text title;

    //Images:
    [Header("Images:")]
    public bool hasCoverImage;
    public Image coverImage;
    public Image iconImage;

    //Buttons:
    [Header("Buttons:")]
    public Text callToAction;
    public Button callToActionButton;

    [Header("")]
    public Sprite dualAdDefaultIcon;
    public Sprite dualAdDefaultCover;
    public string dualAdDefaultTitle;

    //AdChoices
    [Header("Ad Choices:")]
    [SerializeField]
    AdChoices adChoices;

    //We need a dual ad in the congratulation banner, so there is a need to create a variable, so there wont be any error invoking variables we did not create.
    public bool dualAd = false;
    public bool isVisible = false;
    public bool loadOnAwake = false;


    void Awake()
    {

        Debug.Log("Native ad ready to load.");

        if (loadOnAwake)
        {
            LoadAd();
        }

    }

    /// <summary>
    /// Runs on every GUI event, so sprites are copied again until the image coroutines fill them
    /// in; a null image keeps the previous sprite.
    /// </summary>
    void OnGUI()
    {

        if (hasCoverImage && nativeAd != null)
        {
            if (nativeAd.CoverImage != null)
            {
                    coverImage.sprite = nativeAd.CoverImage;
            }
        }

        if (nativeAd != null)
        {
            if (nativeAd.IconImage != null)
            {
                    iconImage.sprite = nativeAd.IconImage;
            }
        }

        if (nativeAd != null)
        {
            if (nativeAd.AdChoicesImage != null)
            {
                adChoices.SetNativeAd(nativeAd);
            }
        }

    }

    void OnDestroy()
    {

        if (nativeAd)
        {
            nativeAd.Dispose();
        }
        Debug.Log("NativeAdTest was destroyed!");

    }

    public void LoadAd()
    {

        // Set before the purchase check so that a load after CancelLoading lets its callbacks
        // through again.
        showAnyAd = true;

        if (GlobalVariables.removeAdsBought) {
            return;
        }

        // The refresh replaces the previous ad, so that one is released first.
        if (this.nativeAd)
        {
            this.nativeAd.Dispose();
        }
        NativeAd nativeAd = new NativeAd(placementID);
        this.nativeAd = nativeAd;

        nativeAd.RegisterGameObjectForImpression(gameObject, new Button[] { callToActionButton });

        nativeAd.NativeAdDidLoad = delegate
        {

            // A request can finish after CancelLoading while the scene is being left; returning
            // here keeps it from touching that UI.
            if(!showAnyAd) {
                return;
            }

            // Coroutines cannot start on an inactive object, so the images are fetched only while
            // the view is active in the hierarchy.
            if( gameObject.activeInHierarchy )
            {

                StartCoroutine(nativeAd.LoadIconImage(nativeAd.IconImageURL));
                StartCoroutine(nativeAd.LoadCoverImage(nativeAd.CoverImageURL));
                StartCoroutine(nativeAd.LoadAdChoicesImage(nativeAd.AdChoicesImageURL));

                title.text = nativeAd.Title;
                callToAction.text = nativeAd.CallToAction;
                
                ShowNativeAd();

            }
        };

        nativeAd.NativeAdDidFailWithError = delegate (string error)
        {
            Debug.Log("Native ad failed to load with error: " + error);

            HideNativeAd();

        };

        nativeAd.NativeAdWillLogImpression = delegate
        {
            Debug.Log("Native ad logged impression.");
        };

        nativeAd.NativeAdDidClick = delegate
        {
            Debug.Log("Native ad clicked.");
        };


        //Change this in order to change the frequency to reload a new native ad.
        if (!GlobalVariables.removeAdsBought) {
            nativeAd.LoadAd();
            // Each call schedules the next one, so a new ad is requested every 15 seconds until
            // CancelLoading runs or removal is bought.
            Invoke("LoadAd", 15f);
        }
    }

    //this sould be called whenever we are going to another scene, in order to cancel any requests that would lead to possible crashes.
    public void CancelLoading() {
        showAnyAd = false;
        // Only the pending refresh is stopped; a request already sent still completes and is
        // dropped through showAnyAd.
        CancelInvoke("LoadAd");
    }

    //We need to create these functions, because whenever we need to reload any native ads, we cannot transfer the native ad objects between scripts.
    //////////////////////////////////////////////////////////////////////////////////
    public void ShowNativeAd()
    {
        if (!GlobalVariables.removeAdsBought)
        {
            transform.GetChild(0).gameObject.SetActive(true);
            if (dualAd)
            {
                // Only one of the two children shows at a time.
                transform.GetChild(1).gameObject.SetActive(false);
            }
        }
    }
    
    public void HideNativeAd()
    {
        if (!GlobalVariables.removeAdsBought)
        {

            //this is True will take effect in the congratulation banner
            if (dualAd)
            {

                // Clearing the ad images keeps OnGUI from copying them back over the default
                // sprites set below.
                if (nativeAd != null)
                {
                    if (nativeAd.IconImage != null)
                    {
                        nativeAd.IconImage = null;
                    }
                }
                if (nativeAd != null)
                {
                    if (nativeAd.CoverImage != null)
                    {
                        nativeAd.CoverImage = null;
                    }
                }

                iconImage.sprite = dualAdDefaultIcon;
                // A dual ad may have no cover image, so it is checked here; the icon and title
                // must be assigned.
                if (coverImage != null)
                {
                    coverImage.sprite = dualAdDefaultCover;
                }
                title.text = dualAdDefaultTitle;
                callToAction.text = "Install";

                transform.GetChild(1).gameObject.SetActive(true);
            }

            //We need this, in order of the user not to click the ad unintentionaly when the ad fails to load.
            transform.GetChild(0).gameObject.SetActive(false);

        }
    }

    public void LoadAdWithDelay(float delay) {

        if (!GlobalVariables.removeAdsBought) {
            StartCoroutine(LoadAdWithDelayCoroutine(delay));
        }

    }

    IEnumerator LoadAdWithDelayCoroutine(float delay)
    {
        yield return new WaitForSeconds(delay);
        LoadAd();
    }
    
    public void GoToMarket()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.Mani.Pedi.Toenail.Spa.Game.Hand.Care");
    }

    void OnDisable() {
        
    }

    void OnEnable() {
    }

    /// <summary>
    /// Also deactivates this object itself; child 1 is touched only for dual ads.
    /// </summary>
    public void RemoveAdCompletly() {
        CancelLoading();
        transform.GetChild(0).gameObject.SetActive(false);
        if (dualAd)
        {
            transform.GetChild(1).gameObject.SetActive(false);
        }
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Leaves this object active so that LoadAd can run on it again. Child 1 is read whether or not
    /// dualAd is set, so the view needs a second child.
    /// </summary>
    public void CancelAndDisable()
    {
        CancelLoading();
        if (transform.GetChild(0).gameObject.activeSelf)
        {
            transform.GetChild(0).gameObject.SetActive(false);
        }
        if (transform.GetChild(1).gameObject.activeSelf)
        {
            transform.GetChild(1).gameObject.SetActive(false);
        }
    }


}
