/*
 * Checks ObjectPool reuse and HistoryLogAdapter. The pool hands back a returned object before
 * building a new one, and initAction runs at each handout, including reuse. The history adapter
 * keeps only the lines that pass the logger's level and forwards each of them to an inner adapter.
 * The logging test swaps the static Logger defaults and restores them in finally, so later tests
 * see the previous settings.
 */
using System.Collections.Generic;
using ActionLib.Common.Logging;
using ActionLib.Common.Logging.Adapters;
using ActionLib.Common.Utils;
using Xunit;

namespace Melrelix.Tests.Foundation
{
    public class PoolAndLogTests
    {
        private class Item
        {
            public int uses;
        }

        [Fact]
        public void poolReusesReturnedObjectsAndInitializesEachHandOut()
        {
            int created = 0;
            var pool = new ObjectPool<Item>
            {
                objectFactory = () =>
                {
                    created++;
                    return new Item();
                },
                initAction = item => item.uses++
            };
            // Precaching builds the first Item, and the second getObject builds another, so
            // created is 2. first is handed out twice, so initAction has run on it twice.
            pool.precacheObjects(1);
            Item first = pool.getObject();
            Item second = pool.getObject();
            pool.putObject(first);

            Assert.Same(first, pool.getObject());
            Assert.NotSame(first, second);
            Assert.Equal(2, created);
            Assert.Equal(2, first.uses);
        }

        private class NullAdapter : ILogAdapter
        {
            public readonly List<string> formats = new List<string>();

            public void print(string sender, LogLevel level, string format, params object[] args)
            {
                formats.Add(format);
            }
        }

        [Fact]
        public void historyAdapterKeepsPassedLinesAndForwardsThem()
        {
            ILogAdapter savedAdapter = Logger.defaultAdapter;
            LogLevel savedLevel = Logger.defaultLevel;
            var inner = new NullAdapter();
            try
            {
                Logger.defaultLevel = LogLevel.INFO;
                Logger.defaultAdapter = new HistoryLogAdapter(inner);
                Logger logger = Logger.create<PoolAndLogTests>();
                // This is below the INFO level set above, so neither the history nor the inner
                // adapter receives it.
                logger.debug("hidden");
                // The braces must pass through unchanged in a call without arguments, as the first
                // history line shows.
                logger.info("reply {ok}");
                logger.errorFormat("{0}: {1}", 404, "resource not found");

                // Two lines in the history and two formats in the inner adapter show that exactly
                // the two passing messages were kept and forwarded.
                string[] lines = ((HistoryLogAdapter)Logger.defaultAdapter).getHistory().Split('\n');
                Assert.Equal(2, lines.Length);
                Assert.EndsWith("[INFO] PoolAndLogTests: reply {ok}", lines[0]);
                Assert.EndsWith("[ERROR] PoolAndLogTests: 404: resource not found", lines[1]);
                Assert.Equal(2, inner.formats.Count);
            }
            finally
            {
                Logger.defaultAdapter = savedAdapter;
                Logger.defaultLevel = savedLevel;
            }
        }
    }
}
