/*
 * Static vector and angle helpers that keep no state. getAngle sets the angle convention used by
 * the impulse and axis methods. The trajectory methods predict positions step by step from the
 * physics world's time step and gravity. The GetOrthoPoints overloads use Rotate90 and SetLength
 * to place points across a direction.
 */
using System;
using Microsoft.Xna.Framework;
using Melrelix.Physics;
using FarseerPhysics;

namespace Melrelix.Utils
{
	internal class Geom
	{
	    public Geom()
	    {
	    }
		
		/// <summary>
		/// Angle of the vector from vector2 to vector1, measured from +Y toward +X; a difference of
		/// (1,0) gives π/2.
		/// </summary>
		public static double getAngle (Vector2 vector1, Vector2 vector2) {
			return Math.Atan2 (vector1.X - vector2.X, vector1.Y - vector2.Y);
		}
		
		public static double normalizeAngle (double value) {
			// % keeps the sign of the dividend, so negative input needs the 2π shift: −π/2 becomes
			// 3π/2, and 7 becomes about 0.717.
			value = value % (2 * Math.PI);
			if (value < 0) {
				value += 2 * Math.PI;
			}
			return value;
		}
		
		public static Vector2 getMiddlePoint (Vector2 point1, Vector2 point2) {
			return point1 + (point2 - point1) / 2.0f;
		}
		
		public static Vector2 getTrajectoryPoint (PhysicsWorld world, Vector2 startPosition, Vector2 startVelocity, float n)
		{
			var timeStep = world.timeStep; // sec
			var stepVelocity = timeStep*startVelocity;
			var stepGravity = timeStep*timeStep* world.boxWorld.Gravity;
			// Position after n steps under constant gravity: n steps of velocity plus half n²
			// steps of gravity. Only gravity goes through fromBoxVector; startVelocity is used as
			// given.
			return startPosition + n * stepVelocity + 0.5f* n*n* world.fromBoxVector(stepGravity);
		}
		
		public static int getTrajectoryStep (PhysicsWorld world, Vector2 startPosition, Vector2 startVelocity, float distance, int n) {
			var currentPoint = getTrajectoryPoint (world, startPosition, startVelocity, n);
			var lastN = 0;
			double length = 0;
			// Adds up chord lengths step by step from step n and stops once the total is within 2
			// of distance; if that never happens, it returns n + 199.
			for (var i = 0; i < 200; i++) {
				lastN = n + i;
				var point = getTrajectoryPoint (world, startPosition, startVelocity, lastN);
				var dist = Vector2.Distance (currentPoint, point);
				length += dist;
				currentPoint = point;
				
				if (Math.Abs (distance - length) < 2) {
					break;
				}
			}
			return lastN;
		}
		
		public static Vector2 getImpulseToShot (Vector2 touchPosition, Vector2 bodyPosition, int maxDistance = 80, int pover = 4) {
			var angle = getAngle (touchPosition, bodyPosition);
			double distance = Vector2.Distance (bodyPosition, touchPosition);
			
			// The drag length is clamped before scaling by pover: with the defaults, a touch 100
			// away gives 80 × 4 = 320, pointed from the body toward the touch.
			if (distance > maxDistance) {
				distance = maxDistance;
			}
			
			distance *= pover;
			
			// The angle is measured from +Y, so Sin gives X and Cos gives Y.
			return new Vector2 (
				(float)(distance * Math.Sin (angle)),
				(float)(distance * Math.Cos (angle))
			);
		}
		
		public static Vector2 getReboundImpulse (Vector2 point1, Vector2 point2, float power = 500) {
			// Vector of length power pointing from point2 toward point1.
			var angle = Geom.getAngle (point1, point2);
			return new Vector2 (
				(float)(power * Math.Sin (angle)),
				(float)(power * Math.Cos (angle))
			);
		}
		
		public static Vector2 getReboundAxis (Vector2 point1, Vector2 point2) {
			// 1.5π − a turns (cos, sin) into (−sin a, −cos a): a unit vector from point1 toward
			// point2, the opposite direction to getReboundImpulse.
			var angle = 1.5 * Math.PI - Geom.getAngle (point1, point2);
			return new Vector2 (
				(float)Math.Cos (angle),
				(float)Math.Sin (angle)
			);
		}
		
		public static int randomNumber (int min, int max) {
			var random = new Random ();
			// Random.Next excludes max, so results run from min to max − 1.
			return random.Next (min, max);
		}
		
		public static Pair<Vector2> GetOrthoPoints (Vector2 center, Vector2 start, Vector2 end, float width)
		{
			return GetOrthoPoints(center, end - start, width); 
		}
			
		public static Pair<Vector2> GetOrthoPoints (Vector2 center, Vector2 direction, float width)
		{
			// Example: direction (0,10) and width 4 give orto (−10,0), which is scaled to (−2,0),
			// so the points are center + (−2,0) and center + (2,0).
			var orto = Rotate90(direction); 
			SetLength(ref orto, width / 2);
			return new Pair<Vector2>(center + orto, center - orto);
		}
		
		public static Quaternion<Vector2> GetOrthoPoints (Vector2 center, Vector2 start, Vector2 end, float width1, float width2)
		{
			return GetOrthoPoints(center, end - start, width1, width2);
		}

		public static Quaternion<Vector2> GetOrthoPoints (Vector2 center, Vector2 direction, float width1, float width2)
		{
			var orto0 = Rotate90(direction); 
			var orto1 = orto0;
			SetLength(ref orto0, width1 / 2);
			SetLength(ref orto1, width2 / 2);
			
			// The points run across the direction at −width2/2, −width1/2, +width1/2 and
			// +width2/2.
			return new Quaternion<Vector2>(center - orto1, center - orto0, center + orto0, center + orto1);
		}

		public static Vector2 SetLength(ref Vector2 value, float length) 
		{
			// Changes the caller's vector through ref and also returns it.
			value.Normalize();
			value = value * length;
			return value;
		}
		
		public static Vector2 Rotate90(Vector2 point) {
			float tmp = point.X;
			// (x, y) becomes (−y, x), a quarter turn counterclockwise in standard axes.
			point.X = -point.Y;
			point.Y = tmp;
			return point;
		}
		
		public static Vector2 rotateAroundPoint (Vector2 point1, Vector2 point2, float rotation) {
			Vector2 offset = point1 - point2;
			// Turns point1's offset from point2 by rotation; rotation 0 gives point1 back.
			return new Vector2() {
				X = (float)(offset.X * Math.Cos(rotation) - offset.Y * Math.Sin(rotation)),
				Y = (float)(offset.X * Math.Sin(rotation) + offset.Y * Math.Cos(rotation))
			} + point2;
		}
	}
}
