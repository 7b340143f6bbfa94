/*
 * Builds a sticky element from level data. process places the entity at the data's position and
 * rotation, attaches a StickyRenderer and a collision-sound controller, and calls createJoint.
 * createJoint either fuses the entity's shapes into a connectable body under its socket point or
 * gives it a dynamic body of its own. The entity is registered with the engine only after that.
 * createJoint reads _entity's position and rotation, so the entity has to be created first.
 */
using ActionLib.Engine.Renderers;
using System;
using System.Xml.Linq;
using ActionLib.Engine.Resources;
using Melrelix.Abstracts;
using AppContext = Melrelix.Abstracts.AppContext;
using Melrelix.Location.Controllers;
using Melrelix.Location.Data;
using Melrelix.Physics;
using Microsoft.Xna.Framework;

namespace Melrelix.Location.Elements.Sticky
{
	internal class StickyProcessor : ProcessorBase
	{
		private readonly bool _combined;
		private readonly SpriteResource _backResource;
		private readonly SpriteResource _frontResource;
		private readonly SpriteResource _additionalFrontResource;

		private StickyEntity _entity;
		
		public StickyProcessor(bool combined, SpriteResource backResource, SpriteResource frontResource,
			SpriteResource additionalFrontResource = null)
		{
			_combined = combined;
			_backResource = backResource;
			_frontResource = frontResource;
			_additionalFrontResource = additionalFrontResource;
		}

		override public void process(ElementType data)
		{
			var processed = new StickyRenderer(_backResource, _frontResource, _additionalFrontResource);
			
			_entity = createEntity(data);
			_entity.uid = data.uid;
			_entity.layer = loc.middleLayer;
			_entity.stickyRenderer = processed;
			
			_entity.addComponent(_entity.stickyRenderer);
			_entity.addComponent(new SoundsCollisionController(PhysicsTag.STICKY));
			
			createJoint(data);
			
			loc.engine.addComponent(_entity);
		}

		private void createJoint(ElementType data)
		{
			// With no points in the back sprite there is no socket to test, so the entity gets
			// neither a body nor a stickyBody.
			if(_backResource.points.Count == 0)
			{
				return;
			}
			
			var socket = _backResource.points["p_socket"];
			// Rotates the socket offset by the entity angle, so socket (10, 0) at angle π/2
			// becomes (0, 10).
			var socketOffset = new Vector2(
				socket.X * (float) Math.Cos(_entity.rotation.angle) - socket.Y * (float) Math.Sin(_entity.rotation.angle),
				socket.Y * (float) Math.Cos(_entity.rotation.angle) + socket.X * (float) Math.Sin(_entity.rotation.angle)
			);
			var socketPos = socketOffset + _entity.position.toVector();
			
			var bodies = loc.world.getBodiesUnderPoint(socketPos);
			PhysicsBody connectableBody = null;

			// The loop never stops early, so when several connectable bodies lie under the point,
			// the last one returned is used.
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
				var shapes = config.Element("shapes").Elements();
				
				addShapeCustom(connectableBody, shapes, AppContext.appData.config.materials["wood"], data.x, data.y, data.r, _entity);

				// Passes the placement point in the host body's local frame and the rotation
				// relative to the host's current angle.
				var localPos = connectableBody.toLocalPoint(new Vector2(data.x, data.y));
				loc.engine.addComponent(new StickyPosController(connectableBody, _entity, localPos, data.r - (float) connectableBody.rotation.angle));
				_entity.stickyBody = connectableBody;
			}
			else
			{
				// With no host body found, the sticky becomes a free dynamic body and serves as
				// its own stickyBody.
				_entity.isDynamic = true;
				_entity.body = createBody(data, AppContext.appData.config.materials["wood"], _entity);
				_entity.body.name = PhysicsTag.STICKY;
				_entity.stickyBody = _entity.body;
			}
		}

		private StickyEntity createEntity(ElementType data)
		{
			var entity = new StickyEntity();
			entity.elementData = data;
			entity.position = createPosition(data);
			entity.rotation = createRotation(data);

			return entity;
		}
	}
}
