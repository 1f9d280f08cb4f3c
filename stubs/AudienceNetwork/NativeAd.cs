// Stand-in for the Audience Network SDK's NativeAd and AdChoices. No ad network is reached: LoadAd
// reports "No fill" on the next frame, unless the host (a test or the start) has queued an ad, which
// the next LoadAd delivers through NativeAdDidLoad.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace AudienceNetwork
{
    public delegate void FBNativeAdBridgeCallback();
    public delegate void FBNativeAdBridgeErrorCallback(string error);

    public sealed class NativeAd : ScriptableObject
    {
        public static readonly Queue<NativeAd> queuedAds = new Queue<NativeAd>();

        public string PlacementId { get; }
        public string Title { get; private set; }
        public string CallToAction { get; private set; }
        public string IconImageURL { get; private set; }
        public string CoverImageURL { get; private set; }
        public string AdChoicesImageURL { get; private set; }
        public Sprite IconImage { get; set; }
        public Sprite CoverImage { get; set; }
        public Sprite AdChoicesImage { get; set; }
        public GameObject registeredObject { get; private set; }

        public FBNativeAdBridgeCallback NativeAdDidLoad;
        public FBNativeAdBridgeErrorCallback NativeAdDidFailWithError;
        public FBNativeAdBridgeCallback NativeAdWillLogImpression;
        public FBNativeAdBridgeCallback NativeAdDidClick;

        public NativeAd(string placementId) { PlacementId = placementId; }

        /// <summary>Host side: the ad that the next LoadAd of any placement receives.</summary>
        public static void QueueAd(string title, string callToAction, string iconURL, string coverURL, string adChoicesURL)
        {
            queuedAds.Enqueue(new NativeAd(null) { Title = title, CallToAction = callToAction, IconImageURL = iconURL, CoverImageURL = coverURL, AdChoicesImageURL = adChoicesURL });
        }

        /// <summary>
        /// The buttons are dropped here, so nothing in this stub raises NativeAdDidClick, whereas
        /// the SDK hooks them up to report clicks.
        /// </summary>
        public void RegisterGameObjectForImpression(GameObject gameObject, Button[] clickableButtons) { registeredObject = gameObject; }

        public void LoadAd()
        {
            EngineHost.OnNextFrame(() =>
            {
                if (!this) return;
                if (queuedAds.Count == 0) { NativeAdDidFailWithError?.Invoke("No fill"); return; }
                NativeAd ad = queuedAds.Dequeue();
                Title = ad.Title; CallToAction = ad.CallToAction;
                IconImageURL = ad.IconImageURL; CoverImageURL = ad.CoverImageURL; AdChoicesImageURL = ad.AdChoicesImageURL;
                NativeAdDidLoad?.Invoke();
            });
        }

        /// <summary>
        /// Nothing is downloaded: after one frame a blank Sprite named after the URL is set, where
        /// the SDK fetches the image.
        /// </summary>
        public IEnumerator LoadIconImage(string url) { yield return null; IconImage = new Sprite { name = url }; }
        public IEnumerator LoadCoverImage(string url) { yield return null; CoverImage = new Sprite { name = url }; }
        public IEnumerator LoadAdChoicesImage(string url) { yield return null; AdChoicesImage = new Sprite { name = url }; }

        public void Dispose() { destroyed = true; }
    }

    public sealed class AdChoices : MonoBehaviour
    {
        public NativeAd nativeAd;
        public void SetNativeAd(NativeAd ad) { nativeAd = ad; }
    }
}
