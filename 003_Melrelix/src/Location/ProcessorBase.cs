/*
 * Builds physics objects for location elements from XML physics configs. A subclass overrides
 * process to handle one element record and uses the create methods: createPhysicsEntity makes an
 * entity registered with loc.engine, and the body methods make a PhysicsBody in loc.world whose
 * fixtures come from the config item with a matching id. addShape and addShapeCustom turn polygon,
 * circle, arc and segment elements into fixtures; the custom variant also transforms polygon
 * points and returns the fixtures. loc must be assigned before any create method runs, since they
 * read its world and engine.
 */
namespace Melrelix.Location {
	using Melrelix.Abstracts;
	using AppContext = Melrelix.Abstracts.AppContext;
	using System.Collections.Generic;
	using System.Linq;
	using Microsoft.Xna.Framework;
	using ActionLib.Engine.Data;
	using System;
	using System.Xml.Linq;
	using Melrelix.Physics;
	using Melrelix.Location.Elements;
	
	internal class ProcessorBase :AppContext {
		
		/// <summary>
		/// Location that bodies and entities are added to; null until set, and every create method
		/// dereferences it.
		/// </summary>
		public GameLocation loc { get;set; }
		
		public ProcessorBase() {
		}
		
		public virtual void process(ElementType data) {
		}
		
		protected virtual Position createPosition(ElementType data) {
			return new Position(data.x, data.y); 
		}
		
		protected Rotation createRotation(ElementType data) {
			return new Rotation(data.r);
		}
		
		/// <summary>
		/// Takes position and rotation from the element's x, y and r through the two virtual
		/// helpers and keeps the raw element data on the entity. It registers the entity with
		/// loc.engine before returning, so the caller gets an entity that is already in the engine.
		/// </summary>
		protected virtual PhysicsEntity createPhysicsEntity(ElementType data) {
			PhysicsEntity entity = new PhysicsEntity();
			entity.position = this.createPosition(data);
			entity.rotation = this.createRotation(data);
			entity.elementData = data;
			loc.engine.addComponent(entity);
			return entity;
		}
		
		/// <summary>
		/// Adds every child of the 'shapes' element of the config whose id equals data.id, and
		/// fixtureUserData is copied onto each fixture's data. createBodyId does the same with an
		/// explicit id, for configs not tied to the element's own id.
		/// </summary>
		protected virtual PhysicsBody createBody(ElementType data, Material material, object fixtureUserData = null) {			
			PhysicsBody physicsBody = new PhysicsBody(loc.world);
			XElement item = getPhysicsConfigById(data.id);
			IEnumerable<XElement> shapes = item.Element ("shapes").Elements();
			addShape(physicsBody, shapes, material, fixtureUserData);
			return physicsBody;
		}
		
		protected virtual PhysicsBody createBodyId(string id, Material material, object fixtureUserData = null) {
			PhysicsBody physicsBody = new PhysicsBody(loc.world);
			XElement item = getPhysicsConfigById(id);
			IEnumerable<XElement> shapes = item.Element ("shapes").Elements();
			addShape(physicsBody, shapes, material, fixtureUserData);
			return physicsBody;
		}
		
		/// <summary>
		/// Reads the optional 'touchBody' child of the config instead of 'shapes' and returns null
		/// when the config has none, so callers must check. These fixtures get null user data.
		/// </summary>
		protected virtual PhysicsBody createTouchBody(ElementType data, Material material) {
			PhysicsBody physicsBody = new PhysicsBody(loc.world);
			XElement item = getPhysicsConfigById(data.id);
			XElement touchBody = item.Element ("touchBody");
			if(touchBody != null) {
				IEnumerable<XElement> shapes = touchBody.Element ("shapes").Elements();
				addShape(physicsBody, shapes, material);
				return physicsBody;
			}
			return null;
		}
				
		/// <summary>
		/// Dispatches on element name, and names other than polygon, circle, arc and segment are
		/// skipped. Numeric attributes use XAttribute's explicit float conversion, which throws
		/// when the attribute is missing. The string cast for 'type' yields null instead. The
		/// fixtures returned by the body are discarded here; addShapeCustom keeps them.
		/// </summary>
		public virtual void addShape(PhysicsBody physicsBody, IEnumerable<XElement> shapes, Material material, object fixtureUserData = null) {
			foreach (XElement shape in shapes) {
				if (shape.Name == "polygon") {
					var vertices = (from vertex in shape.Elements("vertex") select new Vector2((float)vertex.Attribute("x"),(float)vertex.Attribute("y"))).ToList();
					FixtureData data = PhysicsFixture.getFixtureData(shape);
					data.userData = fixtureUserData;
					string type = (string)shape.Attribute("type");
					physicsBody.addPolygon(vertices, material, data, type);
				}
				
				if (shape.Name == "circle") {
					float radiance = (float)shape.Attribute("radius");
					FixtureData data = PhysicsFixture.getFixtureData(shape);
					data.userData = fixtureUserData;
					string type = (string)shape.Attribute("type");
					Vector2 centerVertex = new Vector2((float)shape.Attribute("centerX"),(float)shape.Attribute("centerY"));
					physicsBody.addCircle(centerVertex, radiance, material, data, type);
				}
				
				if (shape.Name == "arc") {
					float radiance = (float)shape.Attribute("radius");
					float rotation = (float)shape.Attribute("rotation");
					FixtureData data = PhysicsFixture.getFixtureData(shape);
					data.userData = fixtureUserData;
					string type = (string)shape.Attribute("type");
					Vector2 centerVertex = new Vector2((float)shape.Attribute("centerX"),(float)shape.Attribute("centerY"));
					// The angle argument is fixed at Pi + PiOver4 (225 degrees, about 3.93
					// radians) with the integer 10, so arc elements only supply radius, rotation
					// and centre.
					physicsBody.addArc(MathHelper.Pi + MathHelper.PiOver4, 10, radiance, centerVertex, rotation, material, data, type);
				}
				
				if (shape.Name == "segment") {
					float radiance = (float)shape.Attribute("radius");
					float rotation = (float)shape.Attribute("rotation");
					FixtureData data = PhysicsFixture.getFixtureData(shape);
					data.userData = fixtureUserData;
					string type = (string)shape.Attribute("type");
					float lenght = (float)shape.Attribute("lenght");
					Vector2 centerVertex = new Vector2((float)shape.Attribute("centerX"),(float)shape.Attribute("centerY"));
					physicsBody.addSegment(centerVertex, rotation, radiance, lenght, 8, material, data, type);
				}
			}
		}
		
		/// <summary>
		/// Follows the same dispatch as addShape, but polygon vertices are rotated by
		/// fixtureRotation, shifted by dx and dy and passed through getBodyLocalCoordinates.
		/// Circle, arc and segment centres are used untransformed. Every fixture made is collected,
		/// and an arc adds all of addArc's list.
		/// </summary>
		public virtual List<PhysicsFixture> addShapeCustom(PhysicsBody physicsBody, IEnumerable<XElement> shapes, Material material, float dx = 0f, float dy = 0f, float fixtureRotation = 0f, object fixtureUserData = null) {
			var fixtures = new List<PhysicsFixture>();
			foreach (XElement shape in shapes) {
				if (shape.Name == "polygon") {
					Func<XElement, Vector2> process = delegate(XElement vertex) {
						Vector2 point = new Vector2((float)vertex.Attribute("x"),(float)vertex.Attribute("y"));
						point = getBodyLocalCoordinates(physicsBody, point, dx, dy, fixtureRotation);
						return point;
					};
					var vertices = (from vertex in shape.Elements("vertex") select process(vertex)).ToList();
					FixtureData data = PhysicsFixture.getFixtureData(shape);
					data.userData = fixtureUserData;
					string type = (string)shape.Attribute("type");
					var fixture = physicsBody.addPolygon(vertices, material, data, type);
					fixtures.Add(fixture);
				}
				
				if (shape.Name == "circle") {
					float radiance = (float)shape.Attribute("radius");
					FixtureData data = PhysicsFixture.getFixtureData(shape);
					data.userData = fixtureUserData;
					string type = (string)shape.Attribute("type");
					Vector2 centerVertex = new Vector2((float)shape.Attribute("centerX"),(float)shape.Attribute("centerY"));
					var fixture = physicsBody.addCircle(centerVertex, radiance, material, data, type);
					fixtures.Add(fixture);
				}
				
				if (shape.Name == "arc") {
					float radiance = (float)shape.Attribute("radius");
					float rotation = (float)shape.Attribute("rotation");
					FixtureData data = PhysicsFixture.getFixtureData(shape);
					data.userData = fixtureUserData;
					string type = (string)shape.Attribute("type");
					Vector2 centerVertex = new Vector2((float)shape.Attribute("centerX"),(float)shape.Attribute("centerY"));
					List<PhysicsFixture> arcFixtures = physicsBody.addArc(MathHelper.Pi + MathHelper.PiOver4, 10, radiance, centerVertex, rotation, material, data, type);
					fixtures.AddRange(arcFixtures);
				}
				
				if (shape.Name == "segment") {
					float radiance = (float)shape.Attribute("radius");
					float rotation = (float)shape.Attribute("rotation");
					FixtureData data = PhysicsFixture.getFixtureData(shape);
					data.userData = fixtureUserData;
					string type = (string)shape.Attribute("type");
					float lenght = (float)shape.Attribute("lenght");
					Vector2 centerVertex = new Vector2((float)shape.Attribute("centerX"),(float)shape.Attribute("centerY"));
					var fixture = physicsBody.addSegment(centerVertex, rotation, radiance, lenght, 8, material, data, type);
					fixtures.Add(fixture);
				}
			}
			return fixtures;
		}
		
		/// <summary>
		/// Rotates point about the origin by fixtureRotation radians, then adds dx and dy, then
		/// passes the result to body.toLocalPoint. Example: point (1,0), rotation Pi/2, dx 2, dy 0
		/// gives about (2,1) before toLocalPoint. Rotation comes first, so the offset itself is not
		/// rotated.
		/// </summary>
		public static Vector2 getBodyLocalCoordinates(PhysicsBody body, Vector2 point, float dx = 0f, float dy=0f, float fixtureRotation = 0f) {
			point = new Vector2(point.X * (float)Math.Cos (fixtureRotation) - point.Y *  (float)Math.Sin (fixtureRotation) + dx, point.X *  (float)Math.Sin (fixtureRotation) + point.Y *  (float)Math.Cos (fixtureRotation) + dy);
			point = body.toLocalPoint(point);
			return point;
		}
		
		/// <summary>
		/// Scans AppContext.appData.physicsItems in order and compares each id attribute. When
		/// several items share an id, the first wins; when none match, the result is null.
		/// </summary>
		protected XElement getPhysicsConfigById(string id) {
			var items = (from item in AppContext.appData.physicsItems where (string)item.Attribute("id") == id select item).ToArray();
			return items.Length > 0? items[0]: null;
		}
	}
}
