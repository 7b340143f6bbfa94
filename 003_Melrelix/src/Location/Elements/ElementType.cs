/*
 * Plain record for one level element: id, uid, the numeric fields x, y, r, w, h, the flag f, and
 * its properties XML.
 */
using System.Xml.Linq;

namespace Melrelix.Location.Elements
{
	public class ElementType
	{
		public string id;
		public float x;
		public float y;
		public float r;
		public float w;
		public float h;
		public bool f;
		public string uid;
		public XElement propertiesXml;
	}
}
