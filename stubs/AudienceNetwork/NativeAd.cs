// Stand-in for the one type of the Audience Network SDK that src/AudienceNetwork lacks: a native ad
// that loads at once with a plain title, blank images and no other text, and shows nothing.
using UnityEngine;
using UnityEngine.UI;

namespace AudienceNetwork
{
    public class NativeAd
    {
        public FBNativeAdBridgeCallback NativeAdDidLoad;
        public FBNativeAdBridgeErrorCallback NativeAdDidFailWithError;
        public FBNativeAdBridgeCallback NativeAdWillLogImpression;
        public FBNativeAdBridgeCallback NativeAdDidClick;
        public string Title { get; } = "Sponsored";
        public string Body { get; } = "";
        public string SocialContext { get; } = "";
        public string CallToAction { get; } = "";
        public string IconImageURL { get; } = "";
        public string CoverImageURL { get; } = "";
        public Sprite IconImage { get; private set; }
        public Sprite CoverImage { get; private set; }
        public NativeAd(string placementId) { }
        public void LoadAd() => NativeAdDidLoad?.Invoke();
        public System.Collections.IEnumerator LoadIconImage(string url) { IconImage = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero); yield break; }
        public System.Collections.IEnumerator LoadCoverImage(string url) { CoverImage = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero); yield break; }
        public void RegisterGameObjectForImpression(GameObject gameObject, Button[] clickableButtons) { }
        public void Dispose() { }
    }
}
