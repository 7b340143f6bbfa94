using System;

namespace ActionLib.Common.Logging.Adapters
{
    /// <summary>
    /// The built-in default adapter: writes each line to the console.
    /// </summary>
    public class ConsoleLogAdapter : ILogAdapter
    {
        public void print(string sender, LogLevel level, string format, params object[] args)
        {
            Console.WriteLine(Logger.formatLine(sender, level, format, args));
        }
    }
}
