namespace CinemaDirector
{
    /// <summary>
    /// When a Cutscene should be playing. 
    /// </summary>
    public enum PlaybackMode
    {
		/// <summary>
		/// Never play.
		/// </summary>
		Disabled,
		/// <summary>
		/// Only play when playing from first frame.
        /// Is initialized when Cutscene is started. 
        /// Is deconstructed when Cutscene is stopped.
		/// </summary>
		Runtime,
		/// <summary>
		/// Only play when in editor.
		/// </summary>
		EditMode,
		/// <summary>
		/// Play when in either runtime or editor.
		/// </summary>
		RuntimeAndEdit
	}
}
