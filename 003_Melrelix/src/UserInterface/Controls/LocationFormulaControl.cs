/*
 * Builds the location's formula panel: a background, flash indicators, a jump counter and two
 * mirrored wing-progress sprites with hidden full-wing sprites on top. It listens to the game
 * location. Each flash won advances both progress sprites one frame. On reaching the goal within
 * the jump limit, it plays a bonus effect and advances progress once more, and with all three
 * flashes won it swaps the progress sprites for the full wings. An invisible button over the panel
 * slides a tips panel into view, and a press on the stage that hits no button calls hidePanel
 * while the panel is shown.
 */
using System;
using ActionLib.Display;
using ActionLib.Display.Utils;
using ActionLib.Engine.Particles;
using Melrelix.Abstracts;
using Melrelix.Bundles;
using Melrelix.Location;
using Microsoft.Xna.Framework;
using ActionLib.Motion;
namespace Melrelix.UserInterface.Controls
{
	internal partial class LocationFormulaControl : AppControl
	{
		private MovieClip _back;
		private LocJumpsInfoPanel _jumpInfoPanel;
		private Sprite _rightWing;
		private Sprite _rightWingProgress;
		private Sprite _leftWing;
		private Sprite _leftWingProgress;
		private SpriteButton _hiddenButton;
		private LocationWingsTips _tipsPanel;
		private bool _panelIsShowing;
		private DisplayContainer _tipsPanelContainer;
		private LevelFlashesLabel _flashesLabel;
		
        public LocationFormulaControl()
		{
			construct();
		}
		
		public LocJumpsInfoPanel jumpInfoPanel
		{
			get{ return _jumpInfoPanel; }
		}
		
		public GameLocation loc
		{
			get{ return GameLocation.instance; }
		}
		
		private void construct()
		{	
			addedToStageEvent+=onAddedToStage;
			removedFromStageEvent+=onRemovedFromStage;
			
			_tipsPanelContainer=new DisplayContainer();
			// Added before everything else, so the tips panel inside it comes ahead of the
			// background and the other children in child order.
			_tipsPanelContainer.parent=this;
			
			_back=new MovieClip( LocBundle.loc_formula_back );
			_back.parent=this;
			
			_flashesLabel=new LevelFlashesLabel();
			_flashesLabel.parent=this;
			_flashesLabel.position=LocBundle.loc_formula_back.points["p_flashLabel"];
			
			_jumpInfoPanel=new LocJumpsInfoPanel();
			// The jump panel starts at 0 and is capped by the current level configuration's jump
			// limit.
			_jumpInfoPanel.totalJumps=0;
			_jumpInfoPanel.maxJumps=loc.levelConfig.maxJumps;
			
			_jumpInfoPanel.position=LocBundle.loc_formula_back.points["p_jumpsInfo"];
			_jumpInfoPanel.parent=this;
			
			_leftWing=new Sprite( LocBundle.loc_wing );
			// Negative X scale mirrors the left wing and its progress sprite horizontally.
			_leftWing.scaleX=-0.65f;
			_leftWing.scaleY=0.65f;
			_leftWing.position=LocBundle.loc_formula_back.points["p_leftWing"];
			_leftWing.visible=false;
			
			_leftWingProgress=new Sprite( LocBundle.loc_wing_progress );
			_leftWingProgress.scaleX=-0.65f;
			_leftWingProgress.scaleY=0.65f;
			_leftWingProgress.position=_leftWing.position;
			
			_rightWing=new Sprite( LocBundle.loc_wing );
			_rightWing.position=LocBundle.loc_formula_back.points["p_leftWing"]+V(5,0);
			_rightWing.visible=false;
			_rightWing.scaleXY=0.65f;
			
			_rightWingProgress=new Sprite( LocBundle.loc_wing_progress );
			_rightWingProgress.position=_rightWing.position;
			_rightWingProgress.scaleXY=0.65f;
			
			_leftWingProgress.parent=this;
			_rightWingProgress.parent=this;
			_rightWing.parent=this;
			_leftWing.parent=this;
			
			loc.flashCountChangeEvent+=onFlashWon;
			loc.gameStateChangeEvent+=onGameStateChange;
			
			// The bounds are read after the visible children have been added, so the transparent
			// button covers the whole panel as built so far.
			Rectangle rect=internalBounds;
			_hiddenButton=new SpriteButton( LocBundle.loc_pixel );
			_hiddenButton.color=new Color(100,0,0);
			_hiddenButton.parent=this;
			_hiddenButton.size=V( rect.Width,rect.Height );
			// Alpha 0 keeps the button invisible while it still receives presses.
			_hiddenButton.alpha=0;
			_hiddenButton.pressEvent+=onHiddenButtonPress;
			
			_tipsPanel=new LocationWingsTips();
			
			// On level 3 of pack 0, or of pack 1 on Android, the tips open automatically. A
			// property-less 500 ms tween acts only as a delay before showPanel.
			if( loc.levelNum==3 )
			{
				if( loc.packNum==0 || (loc.packNum==1 && app.gameConfig.os==Data.PlatformOS.ANDROID) )
				{
					TweenUtil.tweenSelf( this,500 ).onComplete(showPanel);
				}
			}
		}
		
		private void onRemovedFromStage(DisplayObject obj)
		{
			// This pairs with the subscription in onAddedToStage, so stage presses are only
			// handled while the control is on stage.
			Stage.input.pressEvent-=onStagePress;
		}
		
		private void onStagePress()
		{
			// Hides only when the tips panel is attached and shown and the press did not land on a
			// button. This keeps the hidden button's own press from closing the panel it just
			// opened.
			if( _tipsPanel.parent!=null && _panelIsShowing && Stage.pressedButton==null )
			{
				hidePanel();
			}
		}
		
		private void onAddedToStage(DisplayObject obj)
		{
			Stage.input.pressEvent+=onStagePress;
		}
		
		private void onHiddenButtonPress(SpriteButton obj)
		{
			if( !_panelIsShowing )
			{
				showPanel();
			}
		}		
		
		private void showPanel()
		{
			// The flag is set before the early return, so a panel that is already in place still
			// counts as showing.
			_panelIsShowing=true;
			
			TweenUtil.removeSelfTweens( _tipsPanel );
			
			Vector2 pos=_tipsPanel.position;
			Single currentPositionY=pos.Y;
			Vector2 size=_tipsPanel.size;
			// The tween target Y is -size.Y+5+50, that is -size.Y+55, so a panel already at that
			// position is left alone instead of restarting its slide.
			if( Math.Abs( currentPositionY- ( -size.Y+55 ) )<LocConstants.ZERO_EPSILON )
			{
				return;
			}
			
			Single newPosX;
			Vector2 stageSize=app.size;
			// Centres the panel on the app width, then subtracts this control's X to convert to
			// local coordinates. For example, an app width of 1280, a panel width of 600 and a
			// control X of 200 give 140.
			newPosX=(stageSize.X-_tipsPanel.size.X)*0.5f-position.X;
			
			_tipsPanel.parent=_tipsPanelContainer;
			_tipsPanel.position=V( newPosX,0 );
			
			// The panel slides up over 400 ms from Y 0 until its bottom edge is 55 px below this
			// control's origin.
			TweenUtil.tweenSelf( _tipsPanel,400 ).add( POSITION,V(newPosX,-_tipsPanel.size.Y+5+50) );
		}
		
		private void onGameStateChange()
		{
			if( loc.gameState==GameState.GOAL )
			{
				// The bonus effect and one extra progress step are given only when the level was
				// finished within the jump limit. They run after a 600 ms delay.
				if( loc.jumpsCount<=loc.levelConfig.maxJumps )
				{
					TweenUtil.tweenSelf( this,600 ).onComplete( ()=>{
						playJumpBonusEffect( V( _jumpInfoPanel.position.X+40,_jumpInfoPanel.y ) );
						addProgress();
					} );
				}
				
				// Full wings need both the jump limit and all three flashes. The 1600 ms delay
				// lets the 600 ms bonus step play first.
				if( loc.jumpsCount<=loc.levelConfig.maxJumps && loc.flashCount==3 )
				{
					TweenUtil.tweenSelf( this,1600 ).onComplete( ()=>{
						
						_leftWing.visible=true;
						_rightWing.visible=true;
						
						_leftWingProgress.visible=false;
						_rightWingProgress.visible=false;
						
						playWingsEffect( LocBundle.loc_formula_back.points["p_leftWing"] );
					} );
				}
			}
		}
		
		private void onFlashWon()
		{
			addProgress();
			_flashesLabel.flashCount=loc.flashCount;
		}
		
		/// <summary>
		/// Both progress sprites advance together, one frame per flash won plus one for the jump
		/// bonus.
		/// </summary>
		private void addProgress()
		{
			AnimationUtil.gotoNextFrame( _leftWingProgress );
			AnimationUtil.gotoNextFrame( _rightWingProgress );
		}
		
		private void playWingsEffect( Vector2 position )
		{
			SoundHelper.playUi( SoundRes.particles_jump_bonus_appear,false );
			
			ParticlesEmitter emitter=ParticlesEmitter.create( CommonParticles.star_appear );
			emitter.position=position;
			// With autoPutToPool off, the emitter stays a child of this control after it finishes
			// instead of being returned to the pool.
			emitter.autoPutToPool=false;
			emitter.scaleXY=0.3f;
			
			addChild( emitter );
		}
		
		private void playJumpBonusEffect( Vector2 position )
		{
			SoundHelper.playUi( SoundRes.particles_jump_bonus_appear,false );
			
			ParticlesEmitter emitter=ParticlesEmitter.create( CommonParticles.jump_bonus_appear );
			emitter.position=position;
			emitter.scaleXY=0.5f;
			emitter.autoPutToPool=false;
			
			addChild( emitter );
		}
	}
}
