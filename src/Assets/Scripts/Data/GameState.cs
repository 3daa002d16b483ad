namespace Assets.Scripts.Data
{
    /// <summary>
    /// The state of game.
    /// </summary>
    [System.Serializable]
    public enum GameState
    {
        /// <summary>
        /// Serializable, so reordering members changes the integers stored for states.
        /// </summary>
        Start, Playing, LevelClear, Pause, Win
    }
}
