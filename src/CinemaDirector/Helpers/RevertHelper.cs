using UnityEngine;

namespace CinemaDirector.Helpers
{
    /// <summary>
    /// Interface for baking Cutscene Items before going to the runtime state.
    /// </summary>
	internal interface IBakeable
    {
        /// <summary>
        /// Bake any values into the Track before runtime playback starts.
        /// </summary>
        void Bake();
    }

    /// <summary>
    /// Interface for CutsceneItems that wish to cache state data.
    /// </summary>
	internal interface IRevertable
    {
        /// <summary>
        /// When to revert a CutsceneItems state.
        /// </summary>
        RevertMode EditorRevertMode
        { get; set; }

        /// <summary>
        /// When to revert a CutsceneItems state.
        /// </summary>
        RevertMode RuntimeRevertMode
        { get; set; }

        /// <summary>
        /// Cache the current state of the CutsceneItem and GameObject affected.
        /// </summary>
        /// <returns></returns>
        RevertInfo[] CacheState();
    }
}
