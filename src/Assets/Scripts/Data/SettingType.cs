/*
 * Lists seventeen setting kinds, numbered zero through sixteen in declaration order.
 */
namespace Assets.Scripts.Data
{
    public enum SettingType
    {
        Music, Sound, Draw3, ScoreNone, ScoreStandard, ScoreVegas, CardBack, Background, CardFace, LeftHand, WinAnimation
        , RemoveAd, Portrait, Landscape, ScreenAuto, Notification, Archievement
    }
}
