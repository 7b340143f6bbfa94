/*
 * A mutable angle holder whose ANGLE property lets tween code animate it. reset returns the angle
 * to zero.
 */
namespace ActionLib.Engine.Data
{
	using ActionLib.Motion.Properties;
	
	public class Rotation {
		
		public static readonly FloatProperty<Rotation> ANGLE = new FloatProperty<Rotation>(
			rotation => (float)rotation.angle, 
			(rotation, value) => { rotation.angle = value; }
		);
		
		
		public double angle;
		
		public Rotation() : this(0d) {}
		public Rotation(double angle) {
			this.angle = angle;
		}
		
		public void reset() {
			this.angle = 0;
		}
	}
}
