// Stand-in for DOTween (tween library): the DG.Tweening namespace, imported by the game but none of it called
namespace DG.Tweening
{
    internal static class Namespace { }
}
