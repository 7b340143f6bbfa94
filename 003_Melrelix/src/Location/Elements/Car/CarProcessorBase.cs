/*
 * Builds a fire car from one ElementType and adds it to the engine. The data is shifted first.
 * Then the cab is built with its wheels, lamps, slider joint and touch controller. Next come three
 * arrow parts, the joints between them and a lift handler, and the finished CarEntity is added to
 * the engine last. Subclasses decide arrow placement, the anchor joint to the cab, the prismatic
 * joint setup and which parts are connectable.
 */
using System;
using System.Collections.Generic;
using ActionLib.Display;
using ActionLib.Engine.Core;
using ActionLib.Engine.Data;
using ActionLib.Engine.Renderers;
using ActionLib.Engine.Resources;
using FarseerPhysics.Factories;
using Melrelix.Abstracts;
using AppContext = Melrelix.Abstracts.AppContext;
using Melrelix.Location.Data;
using Melrelix.Bundles;
using Melrelix.Physics;
using Melrelix.Physics.Joints;
using Microsoft.Xna.Framework;

namespace Melrelix.Location.Elements.Car
{
	abstract class CarProcessorBase : ProcessorBase
	{
		/// <summary>
		/// Each processor instance fills this single CarEntity.
		/// </summary>
		protected CarEntity carEntity = new CarEntity();

		protected CarProcessorBase()
		{
		}

		public override void process(ElementType data)
		{
			// The shift is written into the shared data object, so every entity built below reads
			// the shifted values and keeps them as elementData. For example, x 0 becomes 100 and y
			// 0 becomes -7.
			data.x += 100;
			data.y -= 7;
			// The cab must exist first, because createArrowAnchorJoint for part 1 joins to
			// carEntity.cabEntity.
			createCabEntity(data);


			//Create arrow parts
			ArrowPartEntity arrowPart1 = createArrowPart(data, 1);
			ArrowPartEntity arrowPart3 = createArrowPart(data, 3);
			ArrowPartEntity arrowPart2 = createArrowPart(data, 2);

			// The parts are added in index order whatever the creation order, so arrowParts[0..2]
			// are parts 1, 2 and 3.
			carEntity.arrowParts.Add(arrowPart1);
			carEntity.arrowParts.Add(arrowPart2);
			carEntity.arrowParts.Add(arrowPart3);


			//Create arrow joints
			createArrowPrismaticJoint(carEntity.arrowParts[0], carEntity.arrowParts[1]);
			createArrowPrismaticJoint(carEntity.arrowParts[1], carEntity.arrowParts[2]);
			createArrowPrismaticJoint(carEntity.arrowParts[0], carEntity.arrowParts[2], false);

			carEntity.luftHandler = new ArrowLuftHandler(carEntity.arrowParts);
			carEntity.addComponent(carEntity.luftHandler);



			loc.engine.addComponent(carEntity);
		}

		private void createCabEntity(ElementType data)
		{
			var entity = new PhysicsEntity();

			entity.position = new Position(data.x, data.y + 100);
			entity.rotation = createRotation(data);
			entity.elementData = data;
			entity.uid = data.uid;
			entity.layer = loc.frontElementsLayer;
			entity.isDynamic = true;

			// This is a 200 by 80 rectangle using the "carfire" material from the app config.
			entity.body = PhysicsBodyFactory.CreateRectangle(loc.world, 200, 80, entity.position.vector, AppContext.appData.config.materials["carfire"]);
			entity.body.applyPosition();
			entity.body.applyRotation();
			entity.body.isConnectable = false;
			// The extra circle fixture goes onto the same underlying body, in body-local units.
			FixtureFactory.AttachCircle(0.5f, 1, entity.body.boxBody, new Vector2(-2.1f, -1.25f));
			// Fixture data is set after the circle is attached, so the circle already exists when
			// the tag is applied.
			entity.body.setFixtureData(PhysicsTag.COMMON, "metal");

			var renderer = new DisplayContainerRenderer();
			entity.renderer = renderer;

			entity.body.name = "car_cab";

			var cabImage = new Sprite(LocBundle.fire_car_base);
			cabImage.setAnchorRelative(0.5f, 0.4f);
			renderer.container.addChild(cabImage);

			var railImage = new Sprite(LocBundle.joint_prismatic_carfire1);
			railImage.setAnchorRelative(0.4f, 0.6f);
			renderer.container.addChild(railImage);


			// The cab slides along x against a sensor circle. The wheel controllers read this
			// joint's translation to spin their sprites.
			PhysicsPrismaticJoint cabJoint = createCabJoint(entity);
			entity.addComponent(cabJoint);

			// The cab is dragged with a maximum force of 30000 and no touch sound.
			entity.addComponent(new CabTouchController(carEntity, 30000, null));

			createWheel(entity, renderer.container, cabJoint, new Vector2(-55, 35));
			createWheel(entity, renderer.container, cabJoint, new Vector2(20, 35));
			createWheel(entity, renderer.container, cabJoint, new Vector2(60, 35));

			// Types 0, 1 and 2 select car_lamp1, car_lamp2 and car_lamp3.
			createLamp(0, renderer.container, new Vector2(0, -54));
			createLamp(1, renderer.container, new Vector2(90, 13));
			createLamp(2, renderer.container, new Vector2(-100, 0));

			carEntity.addComponent(carEntity.cabEntity = entity);
		}

		private PhysicsPrismaticJoint createCabJoint(PhysicsEntity cab)
		{
			// The partner body uses a zero material and is a sensor, so it gives the cab a slide
			// reference without taking part in collisions.
			PhysicsBody light = PhysicsBodyFactory.CreateCircle(loc.world, 1, cab.body.worldCenter, new Material(0, 0, 0));
			light.isSensor = true;
			return new PhysicsPrismaticJoint(loc.world, cab.body, light, new Vector2(), new Vector2(), new Vector2(1, 0), false);
		}

		private void createWheel(PhysicsEntity entity, DisplayContainer container, PhysicsPrismaticJoint joint, Vector2 position)
		{
			var image = new Sprite(LocBundle.fire_car_wheel);
			image.setAnchorAtCenter();
			image.position = position;
			container.addChild(image);

			entity.addComponent(new CarWheelController(image, joint));
		}

		private void createLamp(int type, DisplayContainer container, Vector2 position)
		{
			var resources = new List<MovieClipResource>();
			resources.Add(LocBundle.car_lamp1);
			resources.Add(LocBundle.car_lamp2);
			resources.Add(LocBundle.car_lamp3);

			// A type outside 0..2 makes the List indexer throw.
			var lamp = new MovieClip(resources[type]);
			lamp.position = position;
			container.addChild(lamp);
			carEntity.lamps.Add(lamp);
		}

		private ArrowPartEntity createArrowPart(ElementType data, int index)
		{
			var entity = new ArrowPartEntity();
			addTransformToArrowPart(entity, data, index);

			entity.elementData = data;
			entity.uid = data.uid;
			// Parts 1 and 2 go on stickyFrontLayer, and part 3 goes on elementsLayer.
			entity.layer = (index != 3) ? loc.stickyFrontLayer : loc.elementsLayer;
			entity.isDynamic = true;

			//Create body
			entity.body = PhysicsBodyFactory.CreateRectangle(loc.world, 160, 27, entity.position.vector, AppContext.appData.config.materials["carfire"]);
			entity.body.name = "car_arrow";
			// Bullet bodies get continuous collision detection in Farseer, which keeps fast parts
			// from passing through thin bodies.
			entity.body.isBullet = true;
			entity.body.isConnectable = isConnectable(index);
			if(index == 2)
			{
				// Only the middle part gets this controller. It receives the shared list, which is
				// filled after all three parts are created.
				entity.addComponent(new MiddleArrowPositionController(carEntity.arrowParts));
			}

			// Each part gets its own rotation controller, attached to the car rather than to the
			// part.
			carEntity.addComponent(new CommonRotationArrowController(carEntity.arrowParts, entity));


			//Create renderer
			var renderer = new DisplayContainerRenderer();
			entity.renderer = renderer;

			var image = new Sprite(LocBundle.car_fire_ladder);
			image.setAnchorRelative(0.5f, 0.5f);
			renderer.container.addChild(image);

			if(index == 1)
			{
				// Only part 1 is pinned to the cab. The other parts reach the cab through the
				// prismatic joints.
				createArrowAnchorJoint(entity);
			}

			entity.body.setFixtureData(PhysicsTag.COMMON, "metal");

			//Create additional objects
			if(index == 3)
			{
				// Part 3 is the grab handle. It gets a sensor circle tagged TOUCH_AREA, an extra
				// sprite, and an ArrowTouchController with a maximum force of 25000 that plays
				// pull_ladder.
				FixtureData fixtureData = new FixtureData();
				fixtureData.tag = PhysicsTag.TOUCH_AREA;
				var touchFixture = FixtureFactory.AttachCircle(1.5f, 1, entity.body.boxBody, new Vector2(-2.1f, 0), fixtureData);
				touchFixture.IsSensor = true;

				var preloader = new Sprite(LocBundle.joint_prismatic_carfire2);
				preloader.setAnchorRelative(0.5f, 0.5f);
				preloader.position = new Vector2(-60, 0);
				renderer.container.addChild(preloader);

				entity.addComponent(carEntity.touchController = new ArrowTouchController(carEntity, 25000, SoundRes.pull_ladder));
			}

			// Every part gets a collision listener, stored as arrowListener.
			entity.addComponent(entity.arrowListener = new CarCollisionListener());

			carEntity.addComponent(entity);

			return entity;
		}

		protected abstract void addTransformToArrowPart(PhysicsEntity part, ElementType data, int index);

		protected abstract void createArrowAnchorJoint(PhysicsEntity part);

		protected abstract void createArrowPrismaticJoint(PhysicsEntity partA, PhysicsEntity partB, bool limitEnabled = true);

		protected abstract bool isConnectable(int index);
	}
}
