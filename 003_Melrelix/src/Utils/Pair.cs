/*
 * Generic struct holding two values; GetOrthoPoints returns its point pairs in it.
 */
namespace Melrelix.Utils
{
	public struct Pair<T> {
		public T first;
		public T second;
		
		public Pair (T first, T second) {
			this.first = first;
			this.second = second;
		}
	}
}
