/*
 * Exposes a read-only flag telling whether the object's activity is enabled.
 */
namespace ActionLib.Common.Interfaces
{
    public interface IActiveObject
    {
        bool isActivityEnabled { get; }
    }
}
