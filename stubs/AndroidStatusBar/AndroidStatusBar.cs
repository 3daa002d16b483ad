// Stand-in for the Android status bar script: keeps the state the game sets; there is no bar.
public static class AndroidStatusBar
{
    public enum States { Unknown, Visible, VisibleOverContent, TranslucentOverContent, Hidden }
    public static bool dimmed;
    public static States statusBarState;
}
