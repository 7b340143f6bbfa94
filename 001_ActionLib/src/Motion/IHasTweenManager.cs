/*
 * Exposes a read-only TweenManager for objects that own one.
 */
namespace ActionLib.Motion
{
    public interface IHasTweenManager
    {
        TweenManager tweenManager { get; }
    }
}
