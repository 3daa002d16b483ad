/*
 * Declares an internal rewarded video callback that takes only an integer uniqueId.
 */
namespace AudienceNetwork
{
    internal delegate void FBRewardedVideoAdBridgeExternalCallback(int uniqueId);
}
