/*
 * Keeps a shadow sprite for its parent actor on the location's wall-shadow layer and repositions
 * it on every update relative to the lamp. The actor's distance from the lamp, taken as a fraction
 * of LOC_HEIGHT, sets the shadow's scale, its alpha and the radius of the circle around the lamp
 * it is projected onto. On dispose the shadow fades out and then detaches itself.
 */
using ActionLib.Display;
using ActionLib.Display.Utils;
using ActionLib.Engine.Resources;
using ActionLib.Motion;
using Melrelix.Location.Elements;
using Microsoft.Xna.Framework;
using Melrelix.Location.Abstracts;
namespace Melrelix.Location.Controllers
{
    public class ActorWallShadowController : LocController
    {
        private Sprite _shadowRenderer;
        private Vector2 _light;
        private const float MIN_ALPHA = 0.02f;
        private const float MAX_ALPHA = 0.3f;
        private const float MIN_SCALE = 1.1f;
        private const float MAX_SCALE = 1.4f;
        private float _radius;
        private float _minRadius = 20;
        private float _maxRadius = 200;
        private ActorEntity _actor;

        public ActorWallShadowController(
            SpriteResource resource,
            float minRadius = 20, float maxRadius = 200)
        {
            _shadowRenderer = new Sprite(resource);
            _minRadius = minRadius;
            _maxRadius = maxRadius;
        }

        protected override void onInitialize()
        {
            isUpdatable = true;

            // The parent must be an ActorEntity; any other parent type makes this cast throw.
            _actor = (ActorEntity)this.parent;

            loc.wallShadowLayer.addChild(_shadowRenderer);
        }

        protected override void onDispose()
        {
            // Fades the shadow to zero alpha in a 300-long tween before detaching, instead of
            // removing it at once.
            TweenUtil.tweenSelf(_shadowRenderer).duration(300). 
                add(DisplayObject.ALPHA, 0).onComplete(_shadowRenderer.detachFromContainer);
        }

        protected override void onUpdate()
        {
            _light = GameLocation.instance.lamp.position.vector;

            float lightDistance = Vector2.Distance(_actor.position.vector, _light);

            // With the actor half of LOC_HEIGHT from the lamp, lenProg is 0.5. Using the default
            // radii, that gives radius 20+200*0.5 = 120, scale 1.1+1.4*0.5 = 1.8 and alpha
            // 0.02+0.3*0.5 = 0.17.
            float lenProg = lightDistance / LocConstants.LOC_HEIGHT;

            _radius = _minRadius + _maxRadius * lenProg;

            _shadowRenderer.scaleXY = MIN_SCALE + MAX_SCALE * lenProg;
            _shadowRenderer.alpha = MIN_ALPHA + MAX_ALPHA * (1 - lenProg);

            //project _actor position to circle around _light 
            _shadowRenderer.position = GeomUtil.projectPoint(_actor.position.vector, _light, _radius);
        }
    }
}
