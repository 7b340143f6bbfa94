/*
 * Contract for objects that can be restored through a reset call.
 */
namespace ActionLib.Common.Interfaces
{
    public interface IResetable
    {
        void reset();
    }
}
