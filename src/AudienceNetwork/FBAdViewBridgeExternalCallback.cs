/*
 * Declares an internal ad view callback that takes only an integer uniqueId.
 */
namespace AudienceNetwork
{
    internal delegate void FBAdViewBridgeExternalCallback(int uniqueId);
}
