/*
 * An Exception subclass that only passes its message to Exception.
 */
using System;

namespace ActionLib.Common.Errors
{
    public class NotInitializedError : Exception
    {
        public NotInitializedError(string message) : base(message)
        {
        }
    }
}
