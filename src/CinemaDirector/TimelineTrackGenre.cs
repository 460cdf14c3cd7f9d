namespace CinemaDirector
{
    /// <summary>
    /// Where a CutsceneItem where be created.
    /// </summary>
    public enum TimelineTrackGenre
    {
        /// <summary>
        /// Globally based Cutscene Item.
        /// </summary>
        GlobalTrack,
        /// <summary>
        /// A Single Actor based Cutscene Item.
        /// </summary>
        ActorTrack,
        /// <summary>
        /// A Multiactor based Cutscene Item.
        /// </summary>
        MultiActorTrack,
		/// <summary>
		/// A Character based Cutscene Item.
		/// </summary>
		CharacterTrack,
    }
}
