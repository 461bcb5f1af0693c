// Stand-in for DOTween: src only imports the DG.Tweening namespace.
namespace DG.Tweening
{
    internal static class Placeholder
    {
    }
}
