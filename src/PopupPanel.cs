using System.Collections.Generic;

/// <summary>
/// Prefab paths under Resources that PopupManager.AddPopupAction uses as dictionary keys. Only
/// NewThemePanel goes under UiParent and only TaskCompletePanel under TopCanvas. The dictionaries
/// copy the path strings when the type is initialised, so reassigning a field later does not update
/// them.
/// </summary>
public static class PopupPanel
{
    #region 弹出框
    /// <summary>
    /// 新手引导面板.
    /// </summary>
    public static string NewPlayerGuide = "Prefabs/NewPlayerGuide";

    /// <summary>
    /// 评价面板.
    /// </summary>
    public static string RateUsPanel = "Prefabs/RateUsPanel";

    /// <summary>
    /// 新皮肤包的提醒.
    /// </summary>
    public static string NewThemePanel="Prefabs/NewThemePanel";

    /// <summary>
    /// 任务完成.
    /// </summary>
    public static string TaskCompletePanel="Prefabs/TaskCompletePanel";

    /// <summary>
    /// The local native full ad.
    /// </summary>
    public static string LocalNativeFullAd="Prefabs/FullAdPanel";

    /// <summary>
    /// The archieve panel.
    /// </summary>
    public static string ArchievePanel="Prefabs/AchievementPanel";

    /// <summary>
    /// The daily challenge win panel.
    /// </summary>
    public static string DailyChallengeWinPanel="Prefabs/DailyChallengeWinPanel";

    /// <summary>
    /// The daily challenge win panel no native ad.
    /// </summary>
    public static string DailyChallengeWinPanel_NoNativeAd="Prefabs/DailyChallengeWinPanel_NoNativeAd";
	   
    /// <summary>
    /// The win panel.
    /// </summary>
    public static string WinPanel="Prefabs/WinPanel";

    /// <summary>
    /// The win panel no native ad.
    /// </summary>
    public static string WinPanel_NoNativeAd="Prefabs/WinPanel_NoNativeAd";
    #endregion

    /// <summary>
    /// 表示这个界面在MainCanvas层显示
    /// </summary>
    public static Dictionary<string, bool> PanelInMainCanvas=new Dictionary<string, bool>
    {
        {NewPlayerGuide,false},
        {RateUsPanel,false},
        {NewThemePanel,true},
        {LocalNativeFullAd,false},
        {ArchievePanel,false},
        {DailyChallengeWinPanel,false},
        {DailyChallengeWinPanel_NoNativeAd,false},
        {WinPanel,false},
        {WinPanel_NoNativeAd,false},

    };

    /// <summary>
    /// 表示界面展示在TopCanvas层
    /// </summary>
    public static Dictionary<string,bool> PanelInTopCanvas=new Dictionary<string, bool>
    {
        {TaskCompletePanel,true}
    };
}
