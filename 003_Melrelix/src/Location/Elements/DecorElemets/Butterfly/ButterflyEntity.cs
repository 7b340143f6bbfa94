/*
 * Butterfly entity that holds the motion values the controller and states share: speed, direction,
 * target and spin. It keeps one reusable instance of each state and a weighted pool for choosing
 * the next state. The createButterfly factory places the butterfly at random, gives it an animated
 * sprite and attaches its controller.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Melrelix.Bundles;
using ActionLib.Engine.Renderers;
using ActionLib.Display.Utils;
using Melrelix.Location.Abstracts;
using Melrelix.Location.Elements.DecorElemets.Butterfly;
using ActionLib.Engine.Data;
using ActionLib.Common.Utils;

namespace Melrelix.Location.Elements.DecorElemets.Butterfly
{
	public class ButterflyEntity : PhysicsEntity
	{
		/// <summary>
		/// Added to the position each frame. The controller rebuilds it from speed and direction
		/// only while haveTarget is set.
		/// </summary>
		public Vector2 speedVector;
		public float speed;
		/// <summary>
		/// Heading in radians, as used with Cos and Sin.
		/// </summary>
		public double direction;
		/// <summary>
		/// When false, the controller stops steering and speedVector is left unchanged.
		/// </summary>
		public bool haveTarget;
		public Vector2 targetPoint;
		/// <summary>
		/// Added to rotation.angle every frame.
		/// </summary>
		public float rendererRotationSpeed;

		public ButterflyController controller;
		public WeightPool<ButterflyState> statesPool;
		
		/// <summary>
		/// Each state is a single instance that is reused every time it is entered, so its fields
		/// carry over between runs.
		/// </summary>
		public RandomFlightState randomFlight = new RandomFlightState();
		public GotoLampState goToLamp = new GotoLampState();
		public FallState fall = new FallState();
		public FlyAroundLampState flyAroundLamp = new FlyAroundLampState();
		public ButterflyFollowState butterflyFollow = new ButterflyFollowState();
		public BiteCharState biteChar = new BiteCharState();
		public BiteBugState biteBug = new BiteBugState ();



		public ButterflyEntity(LocationBehaviour behaviour)
		{
			// The interactive pool also holds goToLamp, with weights summing to 70. The other pool
			// leaves it out, and its weights sum to 60.
			if(behaviour == LocationBehaviour.INTERACTIVE)
			{
				statesPool = new WeightPool<ButterflyState>(new Dictionary<ButterflyState,int>()
				                  {
					{randomFlight,10},
					{goToLamp,10},
					{flyAroundLamp,15},
					{butterflyFollow, 10},
					{biteChar, 15},
					{biteBug, 10}
				});
			}
			else
			{
				statesPool = new WeightPool<ButterflyState>(new Dictionary<ButterflyState,int>()
				                  {
					{randomFlight,10},
					{flyAroundLamp,15},
					{butterflyFollow, 10},
					{biteChar, 15},
					{biteBug, 10}
				});
			}
		}



		public static ButterflyEntity createButterfly(GameLocation loc)
		{
			ButterflyEntity entity = new ButterflyEntity(loc.behaviour);
			// The start position is random within the location's width and height.
			entity.position = new Position(RandomUtil.randomInt(0, LocConstants.LOC_WIDTH), RandomUtil.randomInt(0, LocConstants.LOC_HEIGHT));
			SpriteRenderer renderer = new SpriteRenderer(LocBundle.butterfly, loc.frontElementsLayer);
			AnimationUtil.play(renderer);
			entity.renderer = renderer;
			// The controller is stored on the entity so that states can reach its touch methods.
			entity.addComponent(entity.controller = new ButterflyController());
			return entity;
		}
	}
}
