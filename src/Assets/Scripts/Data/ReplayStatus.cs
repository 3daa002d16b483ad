namespace Assets.Scripts.Data
{
    /// <summary>
    /// The status of Replay system. 
    /// </summary>
    public enum ReplayStatus
    {
        /// <summary>
        /// Pause is 0, so an unassigned status field starts paused.
        /// </summary>
        Pause, Play, Fastplay
    }
}
