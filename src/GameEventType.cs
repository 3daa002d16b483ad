/// <summary>
/// Lists three game event kinds, valued zero (Win) through two (UnlockTask).
/// </summary>
public enum GameEventType
{
    Win,
    GetTrophy,
    UnlockTask
}
