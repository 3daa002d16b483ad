/// <summary>
/// The buttons of the win panels, in the order DailyChallengeWinPanel.OnClick numbers them.
/// </summary>
public enum MenuType
{
    Cancel = 0, DailyChallenge = 1, Confirm = 2, AEAd = 3
}
