/*
 * Wraps another adapter. Each message is formatted into a timestamped line with Logger.formatLine
 * and appended to an in-memory history. It is then passed on unchanged to the wrapped adapter.
 */
using System.Text;

namespace ActionLib.Common.Logging.Adapters
{
    /// <summary>
    /// Passes every message on to the wrapped adapter and keeps the lines, one per '\n', for
    /// getHistory.
    /// </summary>
    public class HistoryLogAdapter : ILogAdapter
    {
        private readonly ILogAdapter _adapter;
        private readonly StringBuilder _history = new StringBuilder();

        public HistoryLogAdapter(ILogAdapter adapter)
        {
            _adapter = adapter;
        }

        public void print(string sender, LogLevel level, string format, params object[] args)
        {
            string line = Logger.formatLine(sender, level, format, args);
            // The lock keeps appends from concurrent print calls and reads by getHistory from
            // interleaving on the StringBuilder.
            lock (_history)
            {
                // A separator goes only between lines, so after "a" and "b" the history is "a\nb",
                // with no leading or trailing newline.
                if (_history.Length > 0)
                {
                    _history.Append('\n');
                }
                _history.Append(line);
            }
            _adapter.print(sender, level, format, args);
        }

        public string getHistory()
        {
            lock (_history)
            {
                return _history.ToString();
            }
        }
    }
}
