/*
 * A mutable 2D point stored in double precision, with conversions to and from the single-precision
 * Vector2, distance and angle helpers, and in-place setters. The static VECTOR, X and Y properties
 * pair a getter with a setter so that motion code can read and write a position generically. Reads
 * through X and Y, and every conversion to Vector2, narrow the values to float.
 */
namespace ActionLib.Engine.Data
{
	using System;
	using ActionLib.Common.Utils;
	using ActionLib.Motion.Properties;
	using Microsoft.Xna.Framework;
	
	public class Position {
		
		/// <summary>
		/// Goes through the vector property, so one write sets both x and y, and each read builds a
		/// new Vector2.
		/// </summary>
		public static readonly VectorProperty<Position> VECTOR = new VectorProperty<Position>(
			position => position.vector, 
			(position, vector) => { position.vector = vector; }
		);
		
		public static readonly FloatProperty<Position> X = new FloatProperty<Position> (
			position => (float)position.x, 
			(position, value) => { position.x = value; }
		);
		
		public static readonly FloatProperty<Position> Y = new FloatProperty<Position> (
			position => (float)position.y, 
			(position, value) => { position.y = value; }
		);
		
		
		/// <summary>
		/// The getter returns a fresh copy, so changing its X or Y does not move the position;
		/// assign a whole vector to write back.
		/// </summary>
		public Vector2 vector {
			get {
				return new Vector2((float)x, (float)y);
			}
			set {
				x = value.X;
				y = value.Y;
			}
		}
		
		
		public double x;
		public double y;
		
		public Position(double x = 0, double y = 0) {
			this.x = x;
			this.y = y;
		}
		
		
		/// <summary>
		/// Leaves out the square root, which is enough to compare distances: (0,0) to (3,4) gives
		/// 25 rather than 5.
		/// </summary>
		public static double distanceSquared(Position p1, Position p2) {
			var dx = p2.x - p1.x;
			var dy = p2.y - p1.y;
			return dx * dx + dy * dy;
		}
		
		public static double distanceSquared(Position p1, Vector2 p2) {
			var dx = p2.X - p1.x;
			var dy = p2.Y - p1.y;
			return dx * dx + dy * dy;
		}
		
		public static Position fromVector(Vector2 vector) {
			return new Position(vector.X, vector.Y);
		}
		
		
		public void add(Vector2 vector) {
			x += vector.X;
			y += vector.Y;
		}
		
		/// <summary>
		/// Result is in radians, measured from the positive x axis. A target straight along +y
		/// gives π/2, and a target at the same point gives Atan2(0,0) = 0.
		/// </summary>
		public double angleTo(Position target) {
			var difference = vectorTo(target);
			return Math.Atan2(difference.Y, difference.X);
		}
		
		public double distanceTo(Position target) {
			return MathUtil.distance(x, y, target.x, target.y);
		}
		
		public double distanceTo(Vector2 target) {
			return MathUtil.distance(x, y, target.X, target.Y);
		}
		
		public Vector2 vectorTo(Position target) {
			// The difference is taken in double and then narrowed, so very large coordinates lose
			// precision only after subtraction.
			return new Vector2((float)(target.x - x), (float)(target.y - y));
		}
		
		public Vector2 vectorTo(Vector2 target) {
			return new Vector2((float)(target.X - x), (float)(target.Y - y));
		}
		
		
		/// <summary>
		/// Overwrites this instance without allocating, unlike clone, which returns an independent
		/// new Position.
		/// </summary>
		public void copyFrom(Position source) {
			x = source.x;
			y = source.y;
		}
		
		public void set(double x, double y) {
			this.x = x;
			this.y = y;
		}
		
		public void set(Vector2 v) {
			x = v.X;
			y = v.Y;
		}
		
		public Vector2 toVector() {
			return new Vector2((float)x, (float)y);
		}
		
		public Position clone() {
			return new Position(x, y);
		}
		
		public override string ToString() {
			return String.Format("Position[{0}, {1}]", x, y);
		}
		
		public void reset() {
			x = 0;
			y = 0;
		}
	}
}
