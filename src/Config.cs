/*
 * Static constants and screen helpers shared across the app: keys and IDs, server endpoints with
 * {0} and {1} format slots, local asset counts, ad identifiers and a reference layout of 720 by
 * 1280. Most values are compile-time constants, while the S and R sizes, size and scale types and
 * calculation flags are mutable statics that other code can overwrite once the real screen is
 * measured.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;


/// <summary>
/// 一般規則定義
/// </summary>

public static class Config
{
    public const string IOS_APP_ID = "YOUR_IOS_APP_ID";
    public const int DATA_VERSION_ID = 17;
    public const string Config_Version_ID = "151";
    public const string Config_KEY = "YOUR_CONFIG_KEY";
    public static readonly byte[] DATA_KEY = Encoding.UTF8.GetBytes("YOUR_DATA_KEY");
    public const string Email = "support@cardgame.example";

    public const string UpdateSolutionUrl = "http://api.cardgame.example:8090/update";
    public const string SaveNewWinDealUrl = "http://api.cardgame.example:8090/save";
    public const string GetWinDealUrl = "http://api.cardgame.example:8090/get-game?type={0}";

    /// <summary>
    /// Marked Obsolete, so any use raises a compiler warning.
    /// </summary>
    [System.Obsolete]
    public const string GetOldWinDealUrl = "http://api.cardgame.example:8090/get-with-type?type={0}";
    [System.Obsolete]
    public const string WinDealUpLoadUrl = "http://api.cardgame.example:8090/save-with-type";

    public const string ServerConfig = "https://cdn.cardgame.example/config/android/config";
    public const string ThemeResourcesUrl = "https://cdn.cardgame.example/resources/androidv2";

    public const int WinDealDraw1LocalCount = 110;
    public const int WinDealDraw3LocalCount = 21;

    public const int VunglePlayCount = 3;
    public const int NewPlayerGameTime = 5;
    public const string BannerControllerUrl = "https://ads.cardgame.example/solitairead/solitaireAd.xml";
    public const string DailyChallengeUrl = "http://api.cardgame.example:8090/get-everyday?date={0}&type={1}";

    public static readonly string[] CardFaceHead = { "classic", "modern", "standar" };
    public static readonly string[] CardDir = { "GameScreen", "GameScreen", "StandardCard" };

    public const int LocalBackgroundCount = 13;
    public const int LocalCardbackCount = 27;
    public const int LocalWorldmapCount = 5;

    public const int ScreenWidth = 720;
    public static int ScreenWidthS = 480;
    public static float ScreenWidthR = 480;

    public const int ScreenHeight = 1280;
    public static int ScreenHeightS = 800;
    public static float ScreenHeightR = 800;

    public static float CurrentAspect
    {
        // Width over height of the measured screen; with the defaults, 480 / 800 = 0.6.
        get { return (float)ScreenWidthS / ScreenHeightS; }
    }

    public static float SizeFactor
    {
        get
        {
            // Grows by 0.6 per unit of aspect above 0.5625: the default 0.6 gives (0.6 - 0.5625) *
            // 0.6 + 1 = 1.0225, and an exact 9:16 screen gives 1.
            return (CurrentAspect - NormalAspect) * 0.6f + 1f;
        }
    }

    public static readonly Vector2 ScreenCenter = new Vector2(400, 240);

    public static float WidthAspect
    {
        // Reference width over measured width, 720 / 480 = 1.5 with the defaults; HeightAspect
        // gives 1280 / 800 = 1.6 the same way.
        get { return (float)ScreenWidth / ScreenWidthS; }
    }

    public static float HeightAspect
    {
        get { return (float)ScreenHeight / ScreenHeightS; }
    }

    public static Vector2 LocalPositionAspect { get; set; }

    public static float ScaleFactor
    {
        get
        {
            // Same formula as SizeFactor, so the two always return the same value.
            return (CurrentAspect - NormalAspect) * 0.6f + 1f;
        }
    }

    /// <summary>
    /// 9:16, the ratio of the 720 by 1280 reference.
    /// </summary>
    public const float NormalAspect = 0.5625f;

    public static SizeType SizeType = SizeType.None;
    public static ScaleType ScaleType = ScaleType.None;
    public static bool IsCalcSize = false;
    public static bool IsCalcScale = false;

    public const int RandomMultiple = 100;

    #region AppKey

    public static readonly string AppsflyerKey = "YOUR_APPSFLYER_KEY";
    public static readonly string GooglePublicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
    public const string AdmobAppID = "YOUR_ADMOB_APP_ID";
    public const string AdmobBannerID = "YOUR_ADMOB_BANNER_ID";
    public const string AdmobInterID = "YOUR_ADMOB_INTERSTITIAL_ID";
    public const string AdmobNativeId = "YOUR_ADMOB_NATIVE_ID";

    public static readonly string Vungle_AndroidId = "YOUR_VUNGLE_ANDROID_ID";
    public static readonly string Vungle_iOSId = "YOUR_VUNGLE_IOS_ID";
    public static readonly string Vungle_WpId = "YOUR_VUNGLE_WP_ID";

    public static readonly Dictionary<NativeRequestType, string> FbNativeID = new Dictionary<NativeRequestType, string>()
    {
        {NativeRequestType.Menu, "YOUR_FB_NATIVE_MENU_ID"},
        {NativeRequestType.Quit, string.Empty},
        {NativeRequestType.Win, "YOUR_FB_NATIVE_WIN_ID"}
    };
    #endregion

    /// <summary>
    /// Evaluated once when Config is first used, so later screen size changes do not update it.
    /// </summary>
    public static Vector3 CurrentScreenCenter = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
    public static float CalcWidth
    {
        get
        {
            // Height a 720-wide layout needs at the current screen ratio: a 1080 by 2160 screen
            // gives 2160 * 720 / 1080 = 1440.
            return Screen.height * 720f / Screen.width;
        }
    }

    public static readonly string[] TestDeviceNo = {
        "YOUR_TEST_DEVICE_ID",
    };

    public static readonly int NotificationHour = 18; //Hour
    public static readonly int NotificationMin = 37; //Min

    public static float LandscapeCalcWidth
    {
        get
        {
            // Same calculation with 1280 as the reference width: a screen 2160 wide and 1080 high
            // gives 1080 * 1280 / 2160 = 640.
            return Screen.height * 1280f / Screen.width;
        }
    }
}
