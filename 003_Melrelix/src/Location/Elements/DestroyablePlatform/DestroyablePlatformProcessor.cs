/*
 * Builds a destroyable platform element: a physics entity with a body tagged COMMON, a column of
 * _type platform clips, and a DestroyablePlatformController. The controller receives the same clip
 * list.
 */
using System.Collections.Generic;
using ActionLib.Engine.Renderers;
using ActionLib.Engine.Resources;
using FarseerPhysics.Dynamics;
using Melrelix.Bundles;
using Melrelix.Location.Data;
using Melrelix.Physics;
using Microsoft.Xna.Framework;

namespace Melrelix.Location.Elements.DestroyablePlatform
{
    class DestroyablePlatformProcessor : ProcessorBase
    {
		private readonly int _type;

		public DestroyablePlatformProcessor(int type)
	    {
			_type = type;
	    }

		public override void process(ElementType data)
		{
			var entity = createPhysicsEntity(data);
			entity.uid = data.uid;
			entity.layer = loc.elementsLayer;
			entity.body = createBody(data, new Material(0, 1, 0));
			entity.body.name = PhysicsTag.COMMON;
            entity.body.setFixtureData(PhysicsTag.COMMON);

			var renderers = new List<MovieClipRenderer>();
			for (int i = 0; i < _type; i++)
			{
				var heavyPlatformClip = new MovieClipRenderer(LocBundle.destroyable_platform);
				heavyPlatformClip.layer = entity.layer;
				// Clip i is offset by 60 * (_type - i - 1). For _type 3 the offsets are 120, 60
				// and 0, which is the same layout the controller recomputes while shaking.
				heavyPlatformClip.position = entity.position.vector + new Vector2(0, 60 * (_type - i - 1));
				entity.addComponent(heavyPlatformClip);
				renderers.Add(heavyPlatformClip);
			}
			// The controller removes clips from this list as the platform breaks, so it must get
			// this same list instance.
			entity.addComponent(new DestroyablePlatformController(renderers));
		}
    }
}
