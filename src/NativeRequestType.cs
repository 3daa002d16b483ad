/// <summary>
/// Lists seven request kinds, numbered zero (Menu) through six (GameOver).
/// </summary>
public enum NativeRequestType
{
    Menu, Setting, Pause, Quit, Win, Replay, GameOver
}
