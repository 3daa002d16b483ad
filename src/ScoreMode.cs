/// <summary>
/// Starts at 1, so default(ScoreMode), which is 0, is none of the modes.
/// </summary>
public enum ScoreMode
{
    No = 1, Standard = 2, Vegas = 3
}
