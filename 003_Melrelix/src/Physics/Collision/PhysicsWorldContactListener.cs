/*
 * Routes Farseer world contacts to listeners keyed by a pair of fixture tags.
 * PhysicsContactManager subscribes once to the ContactManager's BeginContact and EndContact. For
 * each contact it calls every listener whose accepts method matches the two fixtures' FixtureData
 * tags in either order. That listener then raises onContact or onSeparation with a PhysicsContact
 * wrapper that maps Farseer bodies and manifold points back to game types. Listeners are fetched
 * or created with getListener and dropped with removeListener, and both look up the tags in the
 * same order.
 */
using System;
using System.Collections.Generic;
using ActionLib.Common.Collections;
using ActionLib.Common.Utils;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using Microsoft.Xna.Framework;

namespace Melrelix.Physics.Collision {
	public class PhysicsContact {
		public Contact boxContact { get; private set; }

		public PhysicsContact(Contact boxContact) {
			this.boxContact = boxContact;
		}

		public PhysicsBody body1 { get { return (PhysicsBody)boxContact.FixtureA.Body.UserData; } }

		public PhysicsBody body2 { get { return (PhysicsBody)boxContact.FixtureB.Body.UserData; } }

		/// <summary>
		/// The manifold normal is returned without unit conversion, while localPoint is scaled.
		/// </summary>
		public Vector2 normalPoint { get { return (boxContact.Manifold.LocalNormal); } }
		
		/// <summary>
		/// The point is converted to game units through body1's world.
		/// </summary>
		public Vector2 localPoint { get { return body1.world.fromBoxVector(boxContact.Manifold.LocalPoint); } }

		public bool isTouching { get { return boxContact.IsTouching; } }
	}

	public class PhysicsContactManager {
		readonly ContactManager _boxContactManager;

		/// <summary>
		/// Insertion order is the order in which listeners are notified.
		/// </summary>
		LinkedList<PhysicsContactListener> _listeners = new LinkedList<PhysicsContactListener>();

		public PhysicsContactManager(ContactManager boxContactManager) {
			_boxContactManager = boxContactManager;
			_boxContactManager.BeginContact += dispatchBeginContact;
			_boxContactManager.EndContact += dispatchEndContact;
		}

		/// <summary>
		/// Lookup matches exact tag order. Asking for (X,Y) and then (Y,X) creates two listeners,
		/// and since accepts checks both orders, each contact reaches both.
		/// </summary>
		public PhysicsContactListener getListener(object tagA, object tagB) {
			var listener = findListener(tagA, tagB);
			if (listener == null) {
				_listeners.AddLast(listener = new PhysicsContactListener(tagA, tagB));
			}
			return listener;
		}

		public void removeListener(object tagA, object tagB) {
			var listener = findListener(tagA, tagB);
			if (listener == null) {
				// Throws when no listener exists with exactly this tag order.
				throw new Exception("Couldn't found exception");
			}
			_listeners.Remove(listener);
		}

		private PhysicsContactListener findListener(object tagA, object tagB) {
			var node = _listeners.First;
			while (node != null) {
				var listener = node.Value;
				node = node.Next;
				if (listener.tagA.Equals(tagA) && listener.tagB.Equals(tagB)) {
					return listener;
				}
			}
			return null;
		}

		private bool dispatchBeginContact(Contact contact) {
			var node = _listeners.First;
			while (node != null) {
				var listener = node.Value;
				// The next node is read before the handler runs, so a handler may remove its own
				// listener and the walk still continues.
				node = node.Next;
				if (listener.accepts(contact)) {
					listener.dispatchBeginContact(contact);
				}
			}
			// Every matching listener is called, not only the first, and returning true keeps the
			// contact enabled.
			return true;
		}

		private void dispatchEndContact(Contact contact) {
			var node = _listeners.First;
			while (node != null) {
				var listener = node.Value;
				node = node.Next;
				if (listener.accepts(contact)) {
					listener.dispatchEndContact(contact);
				}
			}
		}
	}

	public class PhysicsContactListener {
		public object tagA { get; private set; }
		public object tagB { get; private set; }

		public event Action<PhysicsContact> onContact;
		public event Action<PhysicsContact> onSeparation;

		public PhysicsContactListener(object tagA, object tagB) {
			this.tagA = tagA;
			this.tagB = tagB;
		}

		public void dispatchBeginContact(Contact contact) {
			EventUtil.dispatch(onContact, new PhysicsContact(contact));
		}

		public void dispatchEndContact(Contact contact) {
			EventUtil.dispatch(onSeparation, new PhysicsContact(contact));
		}

		public bool accepts(Contact contact) {
			// Both fixtures must carry FixtureData in UserData. A listener for (X,Y) accepts a
			// contact whose FixtureA is tagged Y and FixtureB is tagged X.
			return tagA.Equals(((FixtureData)contact.FixtureA.UserData).tag) && tagB.Equals(((FixtureData)contact.FixtureB.UserData).tag) ||
				   tagA.Equals(((FixtureData)contact.FixtureB.UserData).tag) && tagB.Equals(((FixtureData)contact.FixtureA.UserData).tag);
		}
	}
}
