/*
 * Declares an internal native ad callback that takes only an integer uniqueId.
 */
namespace AudienceNetwork
{
    internal delegate void FBNativeAdBridgeExternalCallback(int uniqueId);
}
