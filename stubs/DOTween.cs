// Stand-in for DOTween: the namespace only (imported, nothing called).
namespace DG.Tweening
{
    internal class DOTweenStandIn { }
}
