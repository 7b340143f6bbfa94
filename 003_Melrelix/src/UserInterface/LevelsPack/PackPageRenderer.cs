/*
 * Shows one level pack as a page of the pack-selection scroll: a panel with the pack title, lock
 * sprites, a play button and, for coming-soon packs, a message label and a Facebook panel. Taps
 * reach onPackButtonClick through the play button or through a transparent button covering the
 * page. On a locked pack a tap slides a LockedPackInfoPanel in or out, tracked by
 * _lockedInfoPanelIsHiding. On an unlocked pack it opens the level map unless the page has been
 * dragged. refresh sets visibility from PackData, and unlock animates the lock away.
 */
namespace Melrelix.UserInterface.LevelsPack {
	using System;

	using ActionLib.Display;
	using ActionLib.Motion;
	using ActionLib.Motion.Properties;
	using ActionLib.UserInterface.Controls;

	using Melrelix.Abstracts;
	using Melrelix.Bundles;
	using Melrelix.Data;
	using Melrelix.Location;
	using Melrelix.UserInterface.Controls;
	using Melrelix.UserInterface.Controls.PageScroll;
	using Melrelix.UserInterface.Buttons;
	using Melrelix.Utils;

	using Microsoft.Xna.Framework;

	using ActionLib.Common.Utils;
	using ActionLib.Engine.Particles;

	internal class PackPageRenderer : PageRendererBase {

		/// <summary>
		/// Largest horizontal page-scroll drag, in units, for which a tap on an unlocked pack still
		/// opens the level map; beyond it the tap counts as a swipe.
		/// </summary>
		private const int MIN_CURSOR_DELTA_X = 20;

		private readonly PackData _packData;

		private LimitedWidthTextField _packNameLabel;
		
		private Sprite _lockBackElement;
		private MovieClip _lockFront;

		private MelrelixIconButton _playButton;
		private Slice9Panel _panelBg;

		private Vector2 _panelSize;
		private LockedPackInfoPanel _lockedPackInfoPanel;
		private DisplayContainer _lockedPackInfoPanelContainer;

		/// <summary>
		/// Transparent button over the page, visible only when refresh finds the lock graphics off,
		/// or after unlock; its press and leave are passed to _playButton so the play button shows
		/// the pressed state.
		/// </summary>
		private SpriteButton _hiddenButton;
		
		private PackScrollController _scrollController;

		/// <summary>
		/// True while the info panel is detached or sliding out; it starts true because the panel
		/// is first attached on a tap on a locked pack.
		/// </summary>
		private bool _lockedInfoPanelIsHiding = true;

		/// <summary>
		/// Cursor at the last hidden-button press, divided by the root scale to match the release
		/// check.
		/// </summary>
		private Vector2 _pressPosition;

		private JoinUsFaceBookPanel _joinFacebookPanel;
		
		public PackPageRenderer (PackData packData) {
			_packData = packData;
			construct();
		}

		public PackData packData { get { return _packData; } }

		public override bool selected {
			get { return pageSelected; }
			set {
				pageSelected = value;
				if(_joinFacebookPanel != null) {
					_joinFacebookPanel.enabled = pageSelected;
				}
				// Leaving the page closes an info panel that is attached and not already sliding
				// out.
				if(!selected && _lockedPackInfoPanel.parent != null && !_lockedInfoPanelIsHiding) {
					hideInfoPanel();
				}
			}
		}

		public event Action showWingsTipEvent;

		private void construct () {
			_lockBackElement = new Sprite(PackScreenBundle.lock_el1);
			_lockFront = new MovieClip(CommonBundle.lock_front);

			_lockedPackInfoPanelContainer = new DisplayContainer();

			_panelSize = V(382, 188);

			_panelBg = new DecoratedNinePiecePanel(CommonBundle.blue_panel_bg, CommonBundle.select_pack_panel_decor);
			_panelBg.size = _panelSize;

            _packNameLabel = new LimitedWidthTextField(AppFont.FONT_70);
            _packNameLabel.color = new Color(255, 204, 0);
            _packNameLabel.textField.shadowColor = FontColor.BLUE_SHADOW;
            _packNameLabel.textField.shadowOffset = V(0f, 4f);
            _packNameLabel.textField.hAlignment = HAlign.CENTER;
            _packNameLabel.textField.vAlignment = VAlign.CENTER;
            _packNameLabel.width = _panelBg.size.X - 40f;
			_packNameLabel.x = _panelSize.X * 0.5f;
			_packNameLabel.y = 70;
			_packNameLabel.text = _packData.title;
			
			_lockBackElement.position = V(_panelBg.x + _panelBg.width - 50, _panelBg.y + _panelBg.height - 45f);
			_lockBackElement.flipHorizontal = true;
			_lockBackElement.rotation = -0.92f;
			_lockFront.position = V(_panelBg.x + _panelBg.width - 60, _panelBg.y + _panelBg.height - 60);
			_lockFront.rotation = -0.32f;

			_lockedPackInfoPanelContainer.parent = this;

			_lockBackElement.parent = this;
			_panelBg.parent = this;
			_lockFront.parent = this;
			_packNameLabel.parent = this;

			_hiddenButton = new SpriteButton(CommonBundle.pixel);
			_hiddenButton.color = new Color(100, 0, 0);
			_hiddenButton.parent = this;
			// Set after the panel, lock sprites and label are parented, so it takes the renderer's
			// size as it stands at that point.
			_hiddenButton.size = V(size.X, size.Y);
			_hiddenButton.alpha = 0;
			_hiddenButton.pressEvent += onHiddenButtonPress;
			_hiddenButton.releaseEvent += onHiddenButtonRelease;
			_hiddenButton.leaveEvent += onHiddenButtonLeave;

			_playButton = new MelrelixIconButton(this, CommonBundle.button_back, CommonBundle.icon_play);
			_playButton.scaleXY = 1.5f;
			// Centres the button horizontally and puts its centre on the panel's bottom edge; the
			// 1.5 scale is applied to width and height by hand, so y = 188 minus 0.75 of the
			// unscaled height.
			_playButton.position = V(0.5f * (_panelSize.X - _playButton.width * _playButton.scaleXY), _panelSize.Y - _playButton.height * 0.5f * _playButton.scaleXY);
			_playButton.clickAction = onPackButtonClick;

			_lockedPackInfoPanel = new LockedPackInfoPanel(V(_panelBg.size.X - 40f, 480f), _packData);
			_lockedPackInfoPanel.wingsClickEvent += () => EventUtil.dispatch(showWingsTipEvent);

			_scrollController = new PackScrollController();
			_scrollController.parent = this;

            if(packData.comingSoon) {
                TextLabel comingSoonLabel = new TextLabel(this, AppFont.FONT_35);
                comingSoonLabel.shadowColor = FontColor.BLUE_SHADOW;
                comingSoonLabel.shadowOffset = V(0f, 4f);
                comingSoonLabel.hAlignment = HAlign.CENTER;
                comingSoonLabel.width = _panelBg.size.X;
                comingSoonLabel.position = V(0, _panelSize.Y - 60);
                comingSoonLabel.parent = this;
                comingSoonLabel.text = AppControl.messages.getMessage(packData.infoMessageId);

				_joinFacebookPanel = new JoinUsFaceBookPanel();
				_joinFacebookPanel.parent = this;
				_joinFacebookPanel.position = V(_panelSize.X * 0.5f, 600f);
			}
			refresh();
		}
		
		public void unlock() {
			ParticlesEmitter emitter = ParticlesEmitter.create(CommonParticles.star_appear);
			emitter.position = _lockFront.position + _playButton.size * 0.5f;
			emitter.autoPutToPool = false;
			addChild(emitter);

			SoundHelper.playUi(SoundRes.particles_jump_bonus_appear);

			_lockBackElement.tweenSelf(400, DisplayObject.ALPHA, 0);
			_lockFront.tweenSelf(400, DisplayObject.ALPHA, 0);
            _playButton.visible = true;
            _playButton.alpha = 0;
            _playButton.tweenSelf(400, DisplayObject.ALPHA, 1);
			_hiddenButton.visible = true;
		}

		private void onHiddenButtonLeave(SpriteButton obj) {
			_playButton.onButtonLeave();
		}

		private void onHiddenButtonRelease(SpriteButton obj) {
			Vector2 currentCursorPosition = Stage.input.cursorPosition / Stage.root.scale;
			// Only a release within 30 units of the press counts as a tap; a longer move is left
			// to the scroll handling.
			if(Vector2.Distance(_pressPosition, currentCursorPosition) < 30) {
				onPackButtonClick();
			}
		}
		
		private void onHiddenButtonPress(SpriteButton obj) {
			_pressPosition = Stage.input.cursorPosition / Stage.root.scale;
			_playButton.onButtonPress();
		}
		
		private void showInfoPanel() {
			_playButton.visible = false;

			_lockedInfoPanelIsHiding = false;
			// Stops a running hide tween, so its completion does not detach the panel that is
			// being shown.
			_lockedPackInfoPanel.removeSelfTweens();

			// In the parent's coordinates the panel's bottom starts 100 units above y = 0, since
			// the renderer's own y is subtracted. With the 342 width it is built with, x = (382 −
			// 342) / 2 = 20.
			_lockedPackInfoPanel.position = V((_panelSize.X - _lockedPackInfoPanel.size.X) * 0.5, -_lockedPackInfoPanel.size.Y - y - 100);
			_lockedPackInfoPanel.parent = _lockedPackInfoPanelContainer;
			_lockedPackInfoPanel.alpha = 0;
			// Slides down over 900 ms to 80 units above the panel's bottom edge (y = 108 for the
			// 188-high panel) while fading in.
			_lockedPackInfoPanel.tweenSelf(900).add(POSITION, V(_lockedPackInfoPanel.x, _panelSize.Y - 80)).add(ALPHA, 1);
		}

		private void hideInfoPanel() {
			UIUtil.showSprite(_playButton, 600);

			_lockedInfoPanelIsHiding = true;
			_lockedPackInfoPanel.removeSelfTweens();
			// Returns to the start position while fading out, then detaches, so parent is null
			// again once fully hidden.
			_lockedPackInfoPanel.tweenSelf(900).add(POSITION, V((_panelSize.X - _lockedPackInfoPanel.size.X) * 0.5, -_lockedPackInfoPanel.size.Y - y - 100)).
			add(ALPHA, 0).
			onComplete(() => _lockedPackInfoPanel.detachFromContainer());
		}
		
		private void onPackButtonClick() {

            // Offered at most once, because the flag is cleared before the dialog, and only for
            // pack number 1 when the config allows it. Both answers start a level through
            // playLevel, differing only in the first argument, 0 or 1.
            if(AppControl.app.gameConfig.offerPlayTutorialIfNotPlayed && AppControl.appData.showPlayTutorialMessage && packData.packNum == 1) {
                AppControl.appData.showPlayTutorialMessage = false;
                Navigation.showConfirmationDialog(string.Empty, AppControl.messages.playTutorialQuestion, () => Navigation.playLevel(0, 1, Navigation.Transitions.LOADING), () => Navigation.playLevel(1, 1, Navigation.Transitions.LOADING), Navigation.Transitions.QUICK);
                return;
            }

			if(!_packData.isUnlocked) {
				if(_lockedInfoPanelIsHiding) {
					showInfoPanel();
				}
				else {
					hideInfoPanel();
				}
				return;
			}
			
			// A tap after a page drag larger than MIN_CURSOR_DELTA_X is ignored, so swiping
			// between pages does not open the map.
			if(System.Math.Abs(pageScroll.cursorDeltaX()) <= MIN_CURSOR_DELTA_X) {
				Navigation.gotoLevelMap(AppControl.app.data.packNum, Navigation.Transitions.QUICK);
			}
		}
		
		public void refresh() {
			_lockedPackInfoPanel.refresh();

			_packNameLabel.text = _packData.title;
			// E.g. a locked pack that is not coming soon shows the play button and both lock
			// sprites but hides the full-size button, so only the play button takes taps.
			_playButton.visible = !_packData.comingSoon;
			_lockBackElement.visible = _packData.graphicsInSelectScreenLocked && !_packData.comingSoon;
			_lockFront.visible = _packData.graphicsInSelectScreenLocked && !_packData.comingSoon;
			_hiddenButton.visible = !_packData.graphicsInSelectScreenLocked;

			// Resets the alphas that unlock fades out.
			_lockBackElement.alpha = 1;
			_lockFront.alpha = 1;
            _playButton.alpha = 1;
        }
	}
}
