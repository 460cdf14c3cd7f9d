namespace CinemaDirector
{
    /// <summary>
    /// When a Cutscene should start playback.
    /// </summary>
    public enum StartMethod
    {
        /// <summary>
        /// Start on OnStart.
        /// </summary>
        OnStart,
        /// <summary>
        /// Start on demand via OnTrigger.
        /// </summary>
        OnTrigger,
        /// <summary>
        /// None comes last, so a default StartMethod field is OnStart, not None.
        /// </summary>
        None,
    }
}
