/// <summary>
/// Game track events.
/// </summary>
public static class GameTrackEvents
{
    /// <summary>
    /// Screens the lock.
    /// </summary>
    public static readonly string ScreenLock = "screen_lock";

    /// <summary>
    /// Horizontal Screens the H.
    /// </summary>
    public static readonly string ScreenH = "screen-h";

    /// <summary>
    /// Vertical Screens the V.
    /// </summary>
    public static readonly string ScreenV = "screen-v";

    /// <summary>
    /// Draw1
    /// </summary>
    public static readonly string Draw1 = "draw1";
    /// <summary>
    /// Draw3
    /// </summary>
    public static readonly string Draw3 = "draw3";

    /// <summary>
    /// The click hint.
    /// </summary>
    public static readonly string ClickHint = "hint-click";

    /// <summary>
    /// The click undo.
    /// </summary>
    public static readonly string ClickUndo = "undo-click";

    /// <summary>
    /// Vegas的score
    /// </summary>
    public static readonly string VegasScore = "scoring-vegas";

    /// <summary>
    /// Classic的score
    /// </summary>
    public static readonly string ClassicScore = "scoring-classic";

    /// <summary>
    /// Score for the daily1.
    /// </summary>
    public static readonly string Daily1 = "daily1";

    /// <summary>
    /// Score for the daily2.
    /// </summary>
    public static readonly string Daily2 = "daily2";

    /// <summary>
    /// Score for the daily3.
    /// </summary>
    public static readonly string Daily3 = "daily3";

    /// <summary>
    /// Score for the daily5.
    /// </summary>
    public static readonly string Daily5 = "daily5";

    /// <summary>
    /// Score for the daily7.
    /// </summary>
    public static readonly string Daily7 = "daily7";

    /// <summary>
    /// Score for the daily10.
    /// </summary>
    public static readonly string Daily10 = "daily10";

    /// <summary>
    /// Score for the daily20.
    /// </summary>
    public static readonly string Daily20 = "daily20";

    /// <summary>
    /// Score for the daily30.
    /// </summary>
    public static readonly string Daily30 = "daily30";

    /// <summary>
    /// Logins the line_2.
    /// </summary>
    public static readonly string LoginLine2 = "login-line-2";

    /// <summary>
    /// Logins the line_3.
    /// </summary>
    public static readonly string LoginLine3 = "login-line-3";

    /// <summary>
    /// Logins the line_5.
    /// </summary>
    public static readonly string LoginLine5 = "login-line-5";

    /// <summary>
    /// Logins the line_7.
    /// </summary>
    public static readonly string LoginLine7 = "login-line-7";

    /// <summary>
    /// Logins the total_2.
    /// </summary>
    public static readonly string LoginTotal2 = "login-total-2";

    /// <summary>
    /// Logins the total_3.
    /// </summary>
    public static readonly string LoginTotal3 = "login-total-3";

    /// <summary>
    /// Logins the total_5.
    /// </summary>
    public static readonly string LoginTotal5 = "login-total-5";

    /// <summary>
    /// Logins the total_7.
    /// </summary>
    public static readonly string LoginTotal7 = "login-total-7";

    /// <summary>
    /// Logins the total_10.
    /// </summary>
    public static readonly string LoginTotal10 = "login-total-10";

    /// <summary>
    /// Logins the total_14.
    /// </summary>
    public static readonly string LoginTotal14 = "login-total-14";

    /// <summary>
    /// Logins the total_30.
    /// </summary>
    public static readonly string LoginTotal30 = "login-total-30";

    #region Theme Track Event
    /// <summary>
    /// The background clicked.
    /// </summary>
    public static readonly string BackgroundClicked = "background-click";

    /// <summary>
    /// The background select.
    /// </summary>
    public static readonly string BackgroundSelect = "background-change";

    /// <summary>
    /// The cardface clicked.
    /// </summary>
    public static readonly string CardfaceClicked = "cardface-click";

    /// <summary>
    /// The cardface select.
    /// </summary>
    public static readonly string CardfaceSelect = "cardface-change";

    /// <summary>
    /// The Cardback clicked
    /// </summary>
    public static readonly string CardbackClicked = "cardback-click";

    /// <summary>
    /// The Cardback select.
    /// </summary>
    public static readonly string CardbackSelect = "cardback-change";

    /// <summary>
    /// The theme used in notice.
    /// </summary>
    public static readonly string ThemeUsedInNotice = "theme-used-notice";

    /// <summary>
    /// The theme used in complete.
    /// </summary>
    public static readonly string ThemeUsedInComplete = "theme-used-complete";
    #endregion

    #region Panel Track Event
    /// <summary>
    /// The setting panel clicked.
    /// </summary>
    public static readonly string SettingPanelClicked = "setting-click";

    /// <summary>
    /// The new game panel clicked.
    /// </summary>
    public static readonly string NewGamePanelClicked = "newgame-click";

    /// <summary>
    /// The style panel clicked.
    /// </summary>
    public static readonly string StylePanelClicked = "style-click";
    #endregion

    #region winDeal
    /// <summary>
    /// The string values are the event names, not the field names. Changing a value starts a new
    /// event instead of renaming the old one.
    /// </summary>
    public static readonly string UpdateWinDeal = "windeal-update";

    public static readonly string SaveWinDeal = "windeal-save";
    #endregion

    #region solutionShow
    /// <summary>
    /// Click and Play are separate events for each of the _1 and _3 variants. Keep the pairs
    /// matched when adding a variant.
    /// </summary>
    public static readonly string SolutionShowClick_1 = "solutionShow-click-1";

    public static readonly string SolutionShowPlay_1 = "solutionShow-play-1";

    public static readonly string SolutionShowClick_3 = "solutionShow-click-3";

    public static readonly string SolutionShowPlay_3 = "solutionShow-play-3";
    #endregion
    #region task
    /// <summary>
    /// This ends in a hyphen because it is a prefix. Callers append a suffix to form the full event
    /// name.
    /// </summary>
    public static readonly string TaskCompleteEvent = "task-complete-";
    #endregion
}
