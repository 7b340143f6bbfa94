/*
 * Turns a level entry into a playable character with a dynamic circular body, wall and floor
 * shadows, an optional trail and registration with the location engine. The CharType given to the
 * constructor picks which of the location's two character slots it fills. The overridden
 * createBody sizes the body itself rather than from the entry.
 */
using Melrelix.Abstracts;
using Melrelix.Bundles;
using Melrelix.Location.Controllers;
using Melrelix.Location.Elements.Char.Components;
using Melrelix.Physics;
using Microsoft.Xna.Framework;

namespace Melrelix.Location.Elements.Char
{
	class CharProcessor : ProcessorBase
	{
		private readonly CharType _type;

		public CharProcessor(CharType type)
		{
			this._type = type;
		}

		public override void process(ElementType data)
		{
			var element = new CharEntity(_type);

			element.uid = data.uid;

			element.position = createPosition(data);
			element.rotation = createRotation(data);

			element.layer = loc.middleLayer;

			element.body = createBody(data, AppContext.appData.config.materials["character"]);
			element.body.setFixtureData(element.tag);
			element.body.name = element.tag;

			element.isDynamic = true;

			element.addComponent(element.wallShadow = new ActorWallShadowController(LocBundle.char_wall_shadow, 20, 200));
			element.addComponent(element.floorShadow = new CharFloorShadow());

			// The trail is added only when the performance check for level 1 passes, so the
			// character must work without it.
			if (AppContext.app.performanceLevel.isLevelEnought(1))
				element.addComponent(element.trail = new CharTrailController());

			loc.engine.addComponent(element);

			// Any type other than RED lands in the purple slot.
			if (_type == CharType.RED)
				loc.charRed = element;
			else
				loc.charPurple = element;

			element.body.boxBody.CollisionCategories = LocConstants.CHAR_COLLISION_CATEGORY;
			element.body.boxBody.CollidesWith = LocConstants.CHAR_COLLIDE_WITH_CATEGORY;
		}

		protected override PhysicsBody createBody(ElementType data, Material material, object fixtureUserData = null)
		{
			PhysicsBody body = new PhysicsBody(loc.world);

			// Circle of radius 45 centred on the body origin, using the character material.
			body.addCircle(new Vector2(), 45, material);
			body.collideDetection = true;
			body.angularDamping = AppContext.appData.config.angularDamping;
			
			body.isBullet = true;

			return body;
		}
	}
}
