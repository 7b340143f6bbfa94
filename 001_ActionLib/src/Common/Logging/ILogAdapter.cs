/*
 * Logging sink receiving sender, level, format string and format arguments.
 */
using System;
namespace ActionLib.Common.Logging
{
    public interface ILogAdapter
    {
        void print(String sender, LogLevel level, String format, params object[] args);
    }
}
