using Melrelix.Location.Abstracts;

namespace Melrelix.Location.Elements.DecorElemets.Cockroach
{
    /// <summary>
    /// Switches the cockroach between crawling and escaping; it starts crawling.
    /// </summary>
    public class CockroachController : LocController
    {
        private CockroachEntity cockroach
        {
            get { return (CockroachEntity)parent; }
        }

        protected override void onInitialize()
        {
            setCockroachState(cockroach.crawlState);
        }

        public void setCockroachState(CockroachState state)
        {
            cockroach.state = state;
        }
    }
}
