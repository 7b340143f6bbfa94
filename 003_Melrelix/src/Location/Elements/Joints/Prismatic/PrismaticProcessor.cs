/*
 * Builds a slider element: a rotated track drawn from two end caps with stretched middle pieces,
 * plus a prismatic joint. The joint links the first body found along the track to a small sensor
 * circle. process stores the entity and joint in protected fields, so subclasses can add
 * controllers right after calling it.
 */
using System;
using System.Collections.Generic;
using ActionLib.Display;
using ActionLib.Engine.Data;
using ActionLib.Engine.Renderers;
using ActionLib.Engine.Resources;
using Melrelix.Location.Data;
using Melrelix.Physics;
using Melrelix.Physics.Joints;
using Melrelix.Utils;
using Microsoft.Xna.Framework;

namespace Melrelix.Location.Elements.Joints.Prismatic
{
	class PrismaticProcessor : ProcessorBase
	{
		/// <summary>
		/// Valid only after process has run; subclasses read these right after calling
		/// base.process.
		/// </summary>
		protected ActorEntity entity;
		protected PhysicsPrismaticJoint joint;
		private readonly SpriteResource _resource1;
		private readonly SpriteResource _resource2;
		private readonly SpriteResource _resource3;
		
		public PrismaticProcessor(SpriteResource resource1, SpriteResource resource2, SpriteResource resource3)
		{
			_resource1 = resource1;
			_resource2 = resource2;
			_resource3 = resource3;
		}
		
		public override void process(ElementType data)
		{
			var renderer = createSlider(data);
			// The track goes on the back layer, while the anchor sprite below goes on the middle
			// layer.
			renderer.layer = loc.backLayer;
			
			entity = new ActorEntity();
			entity.uid = data.uid;
			entity.position = createPosition(data);
			entity.renderer = renderer;
			
			joint = createJoint(data);
			entity.addComponent(joint);
			var anchor = new PrismaticAnchorRenderer(_resource1, joint);
			anchor.layer = loc.middleLayer;
			entity.addComponent(anchor);
			
			loc.engine.addComponent(entity);
		}

		private DisplayContainerRenderer createSlider(ElementType data)
		{
			var container = new DisplayContainer();
			container.rotation = data.r;

			// Pieces are shifted up by half the cap height so they sit centered on the track line.
			int posY = -_resource2.height / 2;
			int wingWidth = _resource2.width;

			int innerWidth = _resource3.width;
			// For example, with w 200, middle width 50 and cap width 20: partCount is 5 and
			// partScaleX is 200 / 290, about 0.69. Only the middle pieces are scaled; the caps
			// keep their size.
			int partCount = (int)(data.w / innerWidth) + 1;
			float partScaleX = data.w / (partCount * innerWidth + wingWidth * 2);

			for(int i = 0; i < partCount; i++)
			{
				var posX = wingWidth + innerWidth * i * partScaleX;
				var sliderPart = new Sprite(_resource3);
				sliderPart.position = new Vector2(posX, posY);
				sliderPart.scaleX = partScaleX;
				container.addChild(sliderPart);
			}
			
			var leftSlider = new Sprite(_resource2);
			leftSlider.position = new Vector2(0, posY);
			var rightSlider = new Sprite(_resource2);
			rightSlider.position = new Vector2(data.w - wingWidth, posY);
			rightSlider.flipHorizontal = true;
			container.addChild(leftSlider);
			container.addChild(rightSlider);
			return new DisplayContainerRenderer(container);
		}

		private PhysicsPrismaticJoint createJoint(ElementType data)
		{
			List<PhysicsBody> bodies = null;
			Vector2 pos = new Vector2();
			Vector2 normal = new Vector2();
			//ищем по лучу первое пересечение с телом
			int i = 0;
			// Samples every 5 units from (x, y) along angle r, up to w units, and stops at the
			// first point over any body. i keeps that distance.
			for (; i < data.w; i += 5)
			{
				normal = new Vector2((float)Math.Cos(data.r), (float)Math.Sin(data.r));
				pos = new Vector2(data.x, data.y) + normal * i;
				bodies = loc.world.getBodiesUnderPoint(pos);

				if (bodies.Count != 0)
					break;
			}

			// A body must lie along the track. If none is hit, bodies is an empty list and
			// indexing it throws. If w is 0 or less, the loop never runs and bodies stays null.
			var body1 = bodies[0];

			// A radius-1 sensor circle at the hit point acts as the sliding end, so it never
			// collides with anything.
			var body2 = PhysicsBodyFactory.CreateCircle(loc.world, 1, pos, new Material(0, 0, 0));
			body2.isSensor = true;

			// Anchor A is body1's center in its local frame, anchor B is the circle's origin, and
			// the axis is the track direction.
			var joint = new PhysicsPrismaticJoint(loc.world, body1, body2, body1.toLocalPoint(body1.worldCenter), new Vector2(), normal, false);
			joint.limitEnabled = true;
			// The limits span the track length. For example, a hit at 40 on a 200-unit track gives
			// a range from -160 to 40.
			joint.upperLimit = i;
			joint.lowerLimit = i - data.w;

			return joint;
		}
	}
}
