/// <summary>
/// Starts task kinds at None = -1, so LoginLine becomes 0 and Share becomes 3.
/// </summary>
public enum TaskType
{
    None = -1, LoginLine, ChallengeWinCount, GameWinCount, Share
}
