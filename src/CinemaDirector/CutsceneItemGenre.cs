namespace CinemaDirector
{
	/// <summary>
	/// Where a CutsceneItem where be created.
	/// </summary>
	public enum CutsceneItemGenre
	{
		/// <summary>
		/// A Actor Track CutsceneItem is created when right-clicked on a ActorTrack.
		/// </summary>
		ActorItem,
		/// <summary>
		/// A AudioClip Track CutsceneItem is created when right-clicked on a AudioClipTrack.
		/// </summary>
		AudioClipItem,
		/// <summary>
		/// A CameraShot is created when right-clicked on a CameraShot.
		/// </summary>
		CameraShot,
		/// <summary>
		/// A CurveClip Track CutsceneItem is created when right-clicked on a CurveClipTrack.
		/// </summary>
		CurveClipItem,
		/// <summary>
		/// A Global CutsceneItem is created when right-clicked on a GlobalTrack.
		/// </summary>
		GlobalItem,
		/// <summary>
		/// A Mecanim Track CutsceneItem is created when right-clicked on a MecanimTrack.
		/// </summary>
		MecanimItem,
		/// <summary>
		/// A Multiactor CurveClip Track CutsceneItem is created when right-clicked on a MultiActorCurveClipTrack.
		/// </summary>
		MultiActorCurveClipItem,
		/// <summary>
		/// A Transform Track CutsceneItem is created when right-clicked on a TransformTrack.
		/// </summary>
		TransformItem,
		/// <summary>
		/// A Component Track CutsceneItem is created when right-clicked on a TimelineComponentTrack.
		/// </summary>
		ComponentItem,			
	}
}
