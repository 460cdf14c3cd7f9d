namespace CinemaDirector
{
    /// <summary>
    /// CutsceneEventHandler for either EventHandlers or UnityEvents;
    /// </summary>
    /// <param name="sender">Sending object</param>
    /// <param name="e">Event arguments for the handler.</param>
    public delegate void CutsceneHandler(object sender, CutsceneEventArgs e);

    /// <summary>
    /// Both shot delegates take ShotEventArgs, so one method fits either, but the delegate types
    /// are not interchangeable.
    /// </summary>
    public delegate void ShotBeginsEventHandler(object sender, ShotEventArgs e);
    public delegate void ShotEndsEventHandler(object sender, ShotEventArgs e);
}
