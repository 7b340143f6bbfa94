/*
 * Creates a flash element: a physics entity with a circular sensor body, an animated clip, an
 * EntityMover and a wall-shadow controller. It sits on the back elements layer and is added
 * directly to the world.
 */
using ActionLib.Display;
using Melrelix.Bundles;
using ActionLib.Common.Utils;
using ActionLib.Display.Utils;
using ActionLib.Engine.Data;
using ActionLib.Engine.Renderers;
using Melrelix.Location.Components;
using Melrelix.Location.Controllers;
using Melrelix.Location.Data;
using Melrelix.Physics;

namespace Melrelix.Location.Elements.Flash
{
	class FlashProcessor : ProcessorBase
	{
		public FlashProcessor()
		{
		}

		public override void process(ElementType data)
		{
			var staticClip = new MovieClipRenderer(LocBundle.flash_effect_static);
			staticClip.clip.anchor = new Microsoft.Xna.Framework.Vector2(-15, -15);
			AnimationUtil.play(staticClip);
			
			var body = new PhysicsEntity();
			body.uid = data.uid;
			body.position = createPosition(data);
			// The override below passes this material to the circle and ignores fixtureUserData.
			body.body = createBody(data, new Material(0, 0, 0));
			body.body.setFixtureData(PhysicsTag.FLASH);
			body.layer = loc.backElementsLayer;
			body.renderer = staticClip;
			body.addComponent(new EntityMover(body, 1000, 5, 0));
			body.addComponent(new ActorWallShadowController(LocBundle.flash_wall_shadow, 20, 10));
			loc.world.addComponent(body);
		}
		
		protected override PhysicsBody createBody(ElementType data, Material material, object fixtureUserData = null)
		{
			// Uses a fixed radius of 30 centered on data.x, data.y, so the element's w and h have
			// no effect.
			var body = PhysicsBodyFactory.CreateCircle(loc.world, 30, new Microsoft.Xna.Framework.Vector2(data.x, data.y), material);
			// A sensor reports overlaps without pushing bodies, and bullet mode turns on
			// continuous collision checks in Farseer.
			body.isSensor = true;
			body.isBullet = true;
			return body;
		}

		protected override Position createPosition(ElementType data)
		{
			// The entity position is offset by 18 on each axis from the body center. For example,
			// an element at (100, 50) gets position (118, 68).
			return new Position(data.x + 18, data.y + 18);
		}
	}
}
