/*
 * An Exception subclass that only passes its message to Exception.
 */
using System;

namespace ActionLib.Common.Errors
{
    public class AlreadyInitializedError : Exception
    {
        public AlreadyInitializedError(string message) : base(message)
        {
        }
    }
}
