// Stand-in for DOTween (DG.Tweening): the game only imports the namespace; no tween of it is called.
namespace DG.Tweening
{
    public static class DOTween { }
}
