/*
 * Contract for objects that can be canceled through a cancel call.
 */
namespace ActionLib.Common.Interfaces
{
    public interface ICancelable
    {
        void cancel();
    }
}
