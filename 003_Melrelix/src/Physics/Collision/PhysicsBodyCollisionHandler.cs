/*
 * Lets a component hear collisions and separations for a whole jointed group of bodies rather than
 * for a single body. On initialize it walks the joint graph from the given body's Farseer body and
 * subscribes to OnCollision and OnSeparation on every body reached. It re-raises those callbacks
 * as PhysicsContact and PhysicsBodySeparation events, and onDispose unsubscribes from the same
 * list. PhysicsBodySeparation wraps the two fixtures and maps each one back to its PhysicsBody
 * through Body.UserData.
 */
using System;
using System.Collections.Generic;
using ActionLib.Common.Utils;
using ActionLib.Engine.Core;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Dynamics.Joints;
using Microsoft.Xna.Framework;

namespace Melrelix.Physics.Collision {
	public class PhysicsBodySeparation {
		readonly Fixture _fixture1;
		readonly Fixture _fixture2;

		public PhysicsBodySeparation(Fixture fixture1, Fixture fixture2) {
			_fixture1 = fixture1;
			_fixture2 = fixture2;
		}

		/// <summary>
		/// Each Farseer body must carry its PhysicsBody in UserData, or the cast throws.
		/// </summary>
		public PhysicsBody body1 {
			get {
				return (PhysicsBody)_fixture1.Body.UserData;
			}
		}

		public PhysicsBody body2 {
			get {
				return (PhysicsBody)_fixture2.Body.UserData;
			}
		}
	}

	class NeckCollisionHandler : Component{
		public event Action<PhysicsContact> collisionEvent;
		public event Action<PhysicsBodySeparation> separationEvent;

		readonly PhysicsBody _body;

		/// <summary>
		/// Filled once in onInitialize and reused by onDispose, so the same bodies that were
		/// subscribed are unsubscribed.
		/// </summary>
		List<Body> _bodies = new List<Body>();

		public NeckCollisionHandler(PhysicsBody body) {
			_body = body;
		}

		protected override void onInitialize() {
			fillBodyList(null, _body.boxBody);

			foreach (var body in _bodies) {
				body.OnCollision += onCollision;
				body.OnSeparation += onSeparation;
			}
		}

		protected override void onDispose() {
			foreach (var body in _bodies) {
				body.OnCollision -= onCollision;
				body.OnSeparation -= onSeparation;
			}
		}

		/// <summary>
		/// Returning true lets Farseer keep the contact instead of cancelling it.
		/// </summary>
		bool onCollision(Fixture fixtureA, Fixture fixtureB, Contact contact) {
			EventUtil.dispatch(collisionEvent, new PhysicsContact(contact));
			return true;
		}

		void onSeparation(Fixture fixtureA, Fixture fixtureB) {
			EventUtil.dispatch(separationEvent, new PhysicsBodySeparation(fixtureA, fixtureB));
		}

		/// <summary>
		/// Walks joints depth-first and skips the edge it arrived by and bodies already listed, so
		/// a cycle of joints adds each body once.
		/// </summary>
		void fillBodyList(Joint joint, Body body) {
			// Adding before the edges are visited makes the Contains check block recursion back
			// here. In a chain A–B–C, A is added, B is reached, B's edge back to A is skipped, and
			// then C is added.
			_bodies.Add(body);

			for (var edge = body.JointList; edge != null; edge = edge.Next) {
				if (joint != edge.Joint && !_bodies.Contains(getJointOther(edge.Joint, body))) {
					fillBodyList(edge.Joint, getJointOther(edge.Joint, body));
				}
			}
		}

		Body getJointOther(Joint joint, Body body) {
			// Returns BodyA unless it is the given body, in which case it returns BodyB.
			return (joint.BodyA != body ? joint.BodyA : joint.BodyB);
		}
	}
}
