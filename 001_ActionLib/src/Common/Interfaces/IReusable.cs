/*
 * Reusable object exposing a reuse call and a read-only unsigned version number.
 */
namespace ActionLib.Common.Interfaces
{
    public interface IReusable
    {
        uint version { get; }
        void reuse();
    }
}
