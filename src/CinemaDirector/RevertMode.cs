namespace CinemaDirector
{
    /// <summary>
    /// How a Cutscene should be reverted after playback.
    /// </summary>
    public enum RevertMode
    {
        /// <summary>
        /// Revert to the original state when the cutscene started.
        /// </summary>
        Revert,
        /// <summary>
        /// Finalize the state and do not revert.
        /// </summary>
        Finalize,
    }
}
