/*
 * Holds four values of one type, read by field or by index 0–3; GetOrthoPoints returns its four
 * points in it.
 */
namespace Melrelix.Utils
{
	internal class Quaternion<T> {
		public T first;
		public T second;
		public T third;
		public T fourth;
		
		public Quaternion (T first, T second, T third, T fourth) {
			this.first = first;
			this.second = second;
			this.third = third;
			this.fourth = fourth;
		}
		
		public T objectAtIndex (int i) {
			switch (i) {
			case 0:
				return first;
			case 1:
				return second;
			case 2:
				return third;
			case 3:
				return fourth;
			}
			// Any index outside 0–3 yields default(T) instead of throwing.
			return default(T);
		}
	}
}
