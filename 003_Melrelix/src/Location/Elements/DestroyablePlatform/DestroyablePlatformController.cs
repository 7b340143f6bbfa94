/*
 * Makes a platform built from a column of clip renderers crumble after something lands on it. The
 * processor creates the clips and passes the same list here. After the initial delay runs out, the
 * first non-sensor contact starts a looping shake sound and makes the clips jitter. Every
 * TIME_TO_DESTROY counted updates, one clip plays out, is removed, and the body's last fixture is
 * destroyed. When every clip is gone, the physics body is removed and the last contacting body is
 * woken.
 */
using System.Collections.Generic;
using ActionLib.Common.Utils;
using ActionLib.Display.Utils;
using ActionLib.Engine.Core;
using ActionLib.Engine.Renderers;
using Melrelix.Bundles;
using Melrelix.Location.Abstracts;
using Melrelix.Location.Data;
using Melrelix.Physics;
using Melrelix.Physics.Collision;
using Melrelix.Utils;
using Microsoft.Xna.Framework;

namespace Melrelix.Location.Elements.DestroyablePlatform
{
	class DestroyablePlatformController : LocController
	{
		private const int TIME_TO_DESTROY = 120;
		private readonly DelayActivity _delay = new DelayActivity(100f);
		private readonly TimerActivity _shakeTimer = new TimerActivity(25, 10000000);
		private readonly List<MovieClipRenderer> _renderers;

		private int _totalTimeToDestroy;
	    private int _counter;
		private bool _isDestroyed;
		private bool _isCollision;
		private PhysicsBody _contactBody;

		public DestroyablePlatformController(List<MovieClipRenderer> renderers)
		{
			_renderers = renderers;
		}

		private PhysicsEntity entity { get { return (PhysicsEntity)parent; } }

	    protected override void onInitialize()
	    {
			// The break time is one interval per clip. For example, three clips give 360 counted
			// updates, with one clip dropping at 120, 240 and 360.
			_totalTimeToDestroy = TIME_TO_DESTROY * _renderers.Count;
			isUpdatable = true;
			entity.body.collideDetection = true;
			entity.body.onCollision += onCollision;
	    }

		protected override void onDispose()
		{
			SoundHelper.fadeOutAndStop(SoundRes.platform_shakes, 100);
			entity.body.onCollision -= onCollision;
		}
		
		protected override void onUpdate()
		{
			bool delayComplete = _delay.complete;

			if (_shakeTimer.tick && _isCollision)
				updateRendererShake();

			// Counting starts only after a qualifying collision. In this class _isCollision is
			// only ever set to true, so once the platform is hit it keeps breaking even after the
			// contact ends.
			if (_isDestroyed || !_isCollision)
				return;

			_counter++;
			if (_counter % TIME_TO_DESTROY == 0)
				destroyRenderer();

			if (_counter == _totalTimeToDestroy && !_isDestroyed)
			{
				_isDestroyed = true;
				destroyMySelf();
			}
		}
		
		private void updateRendererShake()
		{
			int max = 2;
			var shake = new Vector2(RandomUtil.randomInt(-max, max), RandomUtil.randomInt(-max, max));

			for (int i = 0; i < _renderers.Count; i++)
			{
				// Offsets are recomputed from the current count, so the remaining clips keep a
				// tidy column as clips are removed from the front. For example, with two left,
				// index 0 sits at 60 and index 1 at 0.
				int y = 60 * (_renderers.Count - i - 1);
				var renderer = _renderers[i];
				renderer.position = entity.position.vector + new Vector2(0, y) + shake;
			}
		}
	    
		private void destroyRenderer()
		{
			if (_renderers.Count == 0)
				return;
			
			AnimationUtil.playToEnd(_renderers[0]);
			_renderers.RemoveAt(0);
			SoundHelper.fadeOutAndStop(SoundRes.platform_shakes, 100);
			SoundHelper.playShort(SoundRes.platform_falls, false, -1f);
			// Each removed clip also takes the last fixture, so the collision shape shrinks with
			// the visuals. This needs at least as many fixtures as clips.
			entity.body.boxBody.DestroyFixture(entity.body.boxBody.FixtureList[entity.body.boxBody.FixtureList.Count - 1]);
		}
		
		private void destroyMySelf()
		{
			// _contactBody is the body recorded by the latest collision. It is woken so it reacts
			// once the platform body is gone.
			_contactBody.awake = true;
			entity.removeComponent(entity.body);
		}

		private void onCollision(PhysicsContact obj)
		{
			// Contacts on this entity's sensor fixtures are ignored, and so is every contact
			// before the delay completes.
			var contactFixture = ContactUtil.findContactFixture(entity, obj);
			if (contactFixture != null && contactFixture.IsSensor)
				return;
			
			if (!_delay.complete)
				return;
			
			// The shake sound starts only on the first qualifying contact, not on every later one.
			if (!_isCollision)
				SoundHelper.playShort(SoundRes.platform_shakes, true, -1f);

			_isCollision = true;
			_contactBody = obj.body2;
		}
	}
}
