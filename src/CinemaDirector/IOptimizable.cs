/*
 * Declares a settable CanOptimize flag and an Optimize call for implementers.
 */
namespace CinemaDirector
{
    internal interface IOptimizable
    {
        bool CanOptimize
        {
            get;
            set;
        }
        void Optimize();
    }
}
