/*
 * Declares an internal interstitial callback that takes only an integer uniqueId.
 */
namespace AudienceNetwork
{
    internal delegate void FBInterstitialAdBridgeExternalCallback(int uniqueId);
}
