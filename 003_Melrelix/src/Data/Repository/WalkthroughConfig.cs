using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Melrelix.Location.Input;
using Microsoft.Xna.Framework;

namespace Melrelix.Data.Repository
{
    /// <summary>
    /// A recorded tutorial: the touch of each engine frame while a finger is down, stored as
    /// &lt;walkthrough version="1"&gt;&lt;s f="frame" id="touch id" x="..." y="..."/&gt;...&lt;/walkthrough&gt;
    /// in location coordinates.
    /// </summary>
    public class WalkthroughConfig
    {
        public const int VERSION = 1;

        public int version = VERSION;

        private List<LocInputState> _data = new List<LocInputState>();

        public List<LocInputState> data
        {
            get { return _data; }
            set { _data = value ?? new List<LocInputState>(); }
        }

        /// <summary>
        /// A missing file (null) leaves the data empty.
        /// </summary>
        public void applyXml(XDocument xml)
        {
            if (xml == null)
            {
                return;
            }

            version = (int?)xml.Root.Attribute("version") ?? VERSION;
            data = xml.Root.Elements("s").Select(s => new LocInputState
            {
                frame = (int)s.Attribute("f"),
                id = (int)s.Attribute("id"),
                touchPosition = new Vector2((float)s.Attribute("x"), (float)s.Attribute("y"))
            }).ToList();
        }

        public XDocument toXml()
        {
            return new XDocument(new XElement("walkthrough", new XAttribute("version", version),
                _data.Select(s => new XElement("s",
                    new XAttribute("f", s.frame),
                    new XAttribute("id", s.id),
                    new XAttribute("x", s.touchPosition.X),
                    new XAttribute("y", s.touchPosition.Y)))));
        }
    }
}
