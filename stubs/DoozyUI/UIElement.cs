// Stand-in for DoozyUI: the game only imports the namespace.
namespace DoozyUI
{
    public class UIElement : UnityEngine.MonoBehaviour { }
}
