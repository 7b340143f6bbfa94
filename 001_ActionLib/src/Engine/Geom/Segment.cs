/*
 * An immutable pair of endpoints whose length is computed on first read and then cached.
 */
namespace ActionLib.Engine.Geom
{
	using Microsoft.Xna.Framework;
	
	public struct Segment {
		
		public readonly Vector2 begin;
		public readonly Vector2 end;
		
		private float _distance;
		private bool _distanceSet;
		
		/// <summary>
		/// The cache lives in whichever struct copy is read. A copy taken before the first read
		/// computes its length again.
		/// </summary>
		public float length {
			get {
				if (!_distanceSet) {
					_distance = Vector2.Distance(begin, end);
					_distanceSet = true;
				}
				return _distance;
			}
		}
		
		
		public Segment(Vector2 begin, Vector2 end) {
			this.begin = begin;
			this.end = end;
			
			this._distanceSet = false;
			this._distance = 0;
		}
	}
}
