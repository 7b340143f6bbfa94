/*
 * Builds a dynamic physics entity from level element data. It creates a body with the wood
 * material, places the entity on the location's middle layer, tags the body as common, and draws
 * the entity with the sprite resource passed to the constructor. The resource may be null, which
 * is the constructor's default.
 */
using Melrelix.Abstracts;
using AppContext = Melrelix.Abstracts.AppContext;
using Melrelix.Location.Abstracts;
using Melrelix.Location.Data;
using System;
using ActionLib.Engine.Resources;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ActionLib.Display;
using ActionLib.Engine;
using ActionLib.Engine.Data;
using ActionLib.Engine.Core;
using ActionLib.Engine.Renderers;
using Melrelix.Physics;

namespace Melrelix.Location.Elements.Combined
{
	class CombinedProcessor : ProcessorBase
	{
		private readonly SpriteResource _resource;
		
		public CombinedProcessor(SpriteResource resource = null)
		{
			_resource = resource;
		}



		override public void process(ElementType data)
		{
			// The body is created before the entity and then attached to it.
			PhysicsBody body = createBody(data, AppContext.appData.config.materials["wood"]);
			PhysicsEntity entity = createPhysicsEntity(data);
			entity.uid = data.uid;
			entity.layer = loc.middleLayer;
			entity.isDynamic = true;
			entity.body = body;
			entity.body.name = PhysicsTag.COMMON;
			entity.renderer = new SpriteRenderer(_resource);
		}
	}
}
