/*
 * Base for character components, exposing the parent cast to CharEntity.
 */
using Melrelix.Location.Abstracts;

namespace Melrelix.Location.Elements.Char.Components
{
	public class CharController : LocController
	{
		public CharEntity charEntity {
			get { return (CharEntity) parent; }
		}
	}
}
