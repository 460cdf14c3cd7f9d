using UnityEngine;
using System.Collections.Generic;

namespace CinemaDirector
{
	/// <summary>
	/// Interface for an Track with a single Actor.
	/// </summary>
	public interface IActorTrack
	{
		/// <summary>
		/// The ActorTrack's actor.
		/// </summary>
		Transform Actor
		{
            get;
		}
	}

	/// <summary>
    /// Interface for an Track with a multiple actor.
	/// </summary>
	public interface IMultiActorTrack
	{
		/// <summary>
		/// The MultiActorTrack's list of actors.
		/// </summary>
		List<Transform> Actors 
		{
			// Only a getter is declared, but the returned List<Transform> is itself mutable.
			get;
		}
	}
}
