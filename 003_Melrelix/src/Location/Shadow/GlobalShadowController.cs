/*
 * Draws a black gradient circle that follows a light-holding actor. onInitialize fetches the actor
 * once through the supplied getter, creates the circle in the given container and applies the
 * start model. onUpdate then moves the circle to the actor's position each frame. Each
 * lighting-model method replaces the circle's colour and radius lists with a fixed profile of
 * black at varying alpha.
 */
namespace Melrelix.Location.Shadow {
	using Melrelix.Location.Abstracts;
	using ActionLib.Display;
	using Microsoft.Xna.Framework;
	using Melrelix.Display;
	using System;
	using Melrelix.Data;
	using Melrelix.Location.Elements;
	using System.Collections.Generic;
	
	public class GlobalShadowController:LocController
	{
		/// <summary>
		/// Invoked only once, in onInitialize; the returned actor is kept, and onUpdate
		/// dereferences it every frame.
		/// </summary>
		private readonly Func<ActorEntity> _lightGetter;
		private DisplayContainer _container;
		private ActorEntity _lightEntity;
		private GradientCircleShape _shadow;
		
		public GlobalShadowController (Func<ActorEntity> lightGetter, DisplayContainer container)
		{
			_lightGetter = lightGetter;
			_container = container;
		}
		
		public GradientCircleShape shadow {
			get{ return _shadow;}
		}
		
		protected override void onInitialize() {
			isUpdatable = true;
			
			_lightEntity = _lightGetter.Invoke();
			// Performance levels below 1 get 20 segments instead of 30.
			int segments = app.performanceLevel.level < 1? 20: 30;
			// The lists start empty and are filled by setLightingModelStart just below. The model
			// methods dereference _shadow, so they can run only after initialization.
			_shadow = new GradientCircleShape(new List<float>(), new List<Color>(), segments);
			_container.addChild(_shadow);
			
			setLightingModelStart();
		}
		
		protected override void onUpdate() {
			_shadow.position = _lightEntity.position.toVector();
		}
		
		/// <summary>
		/// Every model method fills colours and radii with the same number of entries, all black
		/// with only alpha differing and the last radius at LOC_HEIGHT*2. Here there are two
		/// entries, both with alpha 255.
		/// </summary>
		public void setLightingModelStart() {
			_shadow.colors.Clear();
			_shadow.colors.Add (new Color(0,0,0,255));
			_shadow.colors.Add (new Color(0,0,0,255));
			
			_shadow.radiuces.Clear();
			_shadow.radiuces.Add(0);
			_shadow.radiuces.Add(LocConstants.LOC_HEIGHT*2);
		}
		
		public void setLightingModelLevel() {
			_shadow.colors.Clear();
			_shadow.colors.Add (new Color(0,0,0,0));
			_shadow.colors.Add (new Color(0,0,0,30));
			_shadow.colors.Add (new Color(0,0,0,90));
			_shadow.colors.Add (new Color(0,0,0,90));
			
			_shadow.radiuces.Clear();
			_shadow.radiuces.Add(0);
			_shadow.radiuces.Add(350);
			_shadow.radiuces.Add(400);
			_shadow.radiuces.Add(LocConstants.LOC_HEIGHT*2);
		}
		
		public void setLightingModelScreen() {
			_shadow.colors.Clear();
			_shadow.colors.Add (new Color(0,0,0,0));
			_shadow.colors.Add (new Color(0,0,0,100));
			_shadow.colors.Add (new Color(0,0,0,200));
			_shadow.colors.Add (new Color(0,0,0,255));
			_shadow.colors.Add (new Color(0,0,0,255));
			
			_shadow.radiuces.Clear();
			_shadow.radiuces.Add(0);
			_shadow.radiuces.Add(350);
			_shadow.radiuces.Add(600);
			_shadow.radiuces.Add(1000);
			_shadow.radiuces.Add(LocConstants.LOC_HEIGHT*2);
		}
		
		/// <summary>
		/// Alphas blend linearly on value. At 0, all five alphas are 255; at 1, they are 0, 60,
		/// 230, 255, 255. At 0.5, the int casts truncate them to 127, 157, 242, 255, 255. Any value
		/// from 0 to 1 keeps every alpha within 0..255.
		/// </summary>
		public void setSmoothLightingModelScreen(float value) {
			float ivValue = 1 - value;
			
			_shadow.colors.Clear();
			_shadow.colors.Add (new Color(0,0,0,(int)(ivValue*255)));
			_shadow.colors.Add (new Color(0,0,0,(int)(60 + ivValue*195)));
			_shadow.colors.Add (new Color(0,0,0,(int)(230 + ivValue*25)));
			_shadow.colors.Add (new Color(0,0,0,(int)(255 + ivValue*0)));
			_shadow.colors.Add (new Color(0,0,0,(int)(255 + ivValue*0)));
			
			_shadow.radiuces.Clear();
			_shadow.radiuces.Add(0);
			_shadow.radiuces.Add(300);
			_shadow.radiuces.Add(500);
			_shadow.radiuces.Add(1000);
			_shadow.radiuces.Add(LocConstants.LOC_HEIGHT*2);
		}
		
		public void setLightingModelScreenLight() {
			_shadow.colors.Clear();
			_shadow.colors.Add (new Color(0,0,0,0));
			_shadow.colors.Add (new Color(0,0,0,60));
			_shadow.colors.Add (new Color(0,0,0,100));
			_shadow.colors.Add (new Color(0,0,0,150));
			_shadow.colors.Add (new Color(0,0,0,255));
			
			_shadow.radiuces.Clear();
			_shadow.radiuces.Add(0);
			_shadow.radiuces.Add(300);
			_shadow.radiuces.Add(500);
			_shadow.radiuces.Add(1000);
			_shadow.radiuces.Add(LocConstants.LOC_HEIGHT*2);
		}
		
		/// <summary>
		/// The first two radii are both 0, followed by 60 and 500.
		/// </summary>
		public void setLightingModelStartBlick() {
			_shadow.radiuces.Clear();
			_shadow.radiuces.Add(0);
			_shadow.radiuces.Add(0);
			_shadow.radiuces.Add(60);
			_shadow.radiuces.Add(500);
			_shadow.radiuces.Add(LocConstants.LOC_HEIGHT*2);
			
			_shadow.colors.Clear();
			_shadow.colors.Add (new Color(0,0,0,0));
			_shadow.colors.Add (new Color(0,0,0,30));
			_shadow.colors.Add (new Color(0,0,0,150));
			_shadow.colors.Add (new Color(0,0,0,235));
			_shadow.colors.Add (new Color(0,0,0,255));
		}
		
		public void setLightingModelTouchBlink() {
			_shadow.colors.Clear();
			_shadow.colors.Add (new Color(0,0,0,50));
			_shadow.colors.Add (new Color(0,0,0,70));
			_shadow.colors.Add (new Color(0,0,0,130));
			_shadow.colors.Add (new Color(0,0,0,255));
			_shadow.colors.Add (new Color(0,0,0,255));
			
			_shadow.radiuces.Clear();
			_shadow.radiuces.Add(0);
			_shadow.radiuces.Add(350);
			_shadow.radiuces.Add(400);
			_shadow.radiuces.Add(1000);
			_shadow.radiuces.Add(LocConstants.LOC_HEIGHT*2);
		}
		
		/// <summary>
		/// Three stops: radii 0, 150 and LOC_HEIGHT*2 with alphas 0, 255 and 255.
		/// </summary>
		public void setLightingModelGoal() {
			_shadow.radiuces.Clear();
			_shadow.radiuces.Add(0);
			_shadow.radiuces.Add(150);
			_shadow.radiuces.Add(LocConstants.LOC_HEIGHT*2);
			
			_shadow.colors.Clear();
			_shadow.colors.Add (new Color(0,0,0,0));
			_shadow.colors.Add (new Color(0,0,0,255));
			_shadow.colors.Add (new Color(0,0,0,255));
		}
	}
}
