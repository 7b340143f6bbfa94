/*
 * Builds a thorn from level data. process creates the entity with a sprite on the elements layer,
 * then createJoint looks for a connectable body under the sprite's socket point. If one is found,
 * the thorn's shapes are added to that body as sensor fixtures, and a ThornPosController moves the
 * thorn with it. Otherwise the thorn gets its own dynamic body tagged THORN. The entity is
 * registered with the engine last.
 */
using ActionLib.Engine.Renderers;
using System;
using System.Xml.Linq;
using ActionLib.Engine.Resources;
using Melrelix.Abstracts;
using AppContext = Melrelix.Abstracts.AppContext;
using Melrelix.Location.Data;
using Melrelix.Physics;
using Microsoft.Xna.Framework;

namespace Melrelix.Location.Elements.Thorn
{
	internal class ThornProcessor : ProcessorBase
	{
		private readonly SpriteResource _resource;
		private ThornEntity _entity;
		
		public ThornProcessor(SpriteResource resource)
		{
			_resource = resource;
		}

		override public void process(ElementType data)
		{
			_entity = createEntity(data);
			_entity.uid = data.uid;
			_entity.layer = loc.elementsLayer;
			
			var renderer = new SpriteRenderer(_resource);
			renderer.layer = _entity.layer;
			_entity.addRenderer(renderer);

			createJoint(data);
			
			loc.engine.addComponent(_entity);
		}

		private void createJoint(ElementType data)
		{
			var socket = _resource.points["p_socket"];
			// Rotates the socket offset by the entity angle, so socket (0, 8) at angle π/2 becomes
			// (-8, 0).
			var socketOffset = new Vector2(
				socket.X * (float) Math.Cos(_entity.rotation.angle) - socket.Y * (float) Math.Sin(_entity.rotation.angle),
				socket.Y * (float) Math.Cos(_entity.rotation.angle) + socket.X * (float) Math.Sin(_entity.rotation.angle)
				);
			var socketPos = socketOffset + _entity.position.toVector();
			
			var bodies = loc.world.getBodiesUnderPoint(socketPos);
			PhysicsBody connectableBody = null;

			// The last connectable body under the point wins when several overlap.
			foreach (PhysicsBody body in bodies)
			{
				if(body.isConnectable)
				{
					connectableBody = body;
				}
			}

			if(connectableBody != null)
			{
				var config = getPhysicsConfigById(data.id);
				var config_shapes = config.Element("shapes").Elements();
				
				var fixtures = addShapeCustom(connectableBody, config_shapes, AppContext.appData.config.materials["thorn"], data.x, data.y, data.r, _entity);

				var localPos = connectableBody.toLocalPoint(new Vector2(data.x, data.y));
				// The start angle is data.r minus the host's current angle, so the first update
				// restores the thorn to data.r.
				loc.engine.addComponent(new ThornPosController(connectableBody, _entity, localPos, data.r - (float)connectableBody.rotation.angle));

				// Sensor fixtures report contacts without producing a collision response on the
				// host body.
				foreach (PhysicsFixture fixture in fixtures)
				{
					fixture.boxFixture.IsSensor = true;
				}
			}
			else
			{
				_entity.isDynamic = true;
				_entity.body = createBody(data, AppContext.appData.config.materials["thorn"], _entity);
				_entity.body.name = PhysicsTag.THORN;
			}
		}

		private ThornEntity createEntity(ElementType data)
		{
			var entity = new ThornEntity();
			entity.elementData = data;
			entity.position = createPosition(data);
			entity.rotation = createRotation(data);

			return entity;
		}
	}
}
