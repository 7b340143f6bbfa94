/*
 * Builds a level-select button from a LevelData: a lamp icon with three flash indicators, a
 * centered level number, an optional pair of wings, an optional lock sprite and a highlight
 * sprite. The levelCompleted setter switches the icon frame, highlight visibility and label color
 * together. startBlink hooks blink onto enterFrameEvent, which steps the icon through a fixed
 * frame sequence. When the sequence ends, stopBlink restores the frame for the completion state
 * and blinkCompleteEvent fires.
 */
using System;
using Microsoft.Xna.Framework;
using ActionLib;
using ActionLib.Display.Utils;
using Melrelix.Bundles;
using Melrelix.Data;
using ActionLib.Display;
using ActionLib.Common.Utils;
using ActionLib.UserInterface.Controls;
using Melrelix.UserInterface.Controls;

namespace Melrelix.UserInterface.LevelsPack{
  class LevelButton : ButtonBase
  {
    private readonly LevelData _levelData;

    public event Action<LevelButton> blinkCompleteEvent;
    /// <summary>
    /// Grid position assigned by LevelsPageRenderer.addItem; this class only stores it.
    /// </summary>
    public MatrixIndex index;

    private Sprite _icon;
    private Sprite[] _flashes;
    private TextLabel _label;
    private bool _levelCompleted;
    
    /// <summary>
    /// Icon frame for each tick of a blink; with 12 entries a blink lasts 12 enterFrame calls.
    /// </summary>
    int[] _blinkFrames = new int[]{0, 1, 0, 1, 0, 1, 1, 0, 0, 1, 0, 1};
    /// <summary>
    /// Next index into _blinkFrames, reset to 0 by startBlink.
    /// </summary>
    private int _timer;
    private Sprite _blick;
    
    public LevelButton(LevelData levelData)
    {
      _levelData = levelData;
      construct();
    }

    /// <summary>
    /// Only the lamp icon's size counts for hits; the flashes, wings and lock are not included.
    /// </summary>
    public override Rectangle hitArea {get{return _icon.size.toRect();}}
    public int levelNum {get {return _levelData.levelNum;}}
    public LevelData levelData {get { return _levelData;}}
    
    public bool levelCompleted
    {
      get { return _levelCompleted; }
      // Frame 0 and a visible highlight go with a completed level, and stopBlink uses the same
      // frame rule, so a blink ends in the matching state. The label color set here replaces the
      // blue set in construct.
      set
      {
        _levelCompleted = value;
        _icon.currentFrame = _levelCompleted ? 0 : 1;
        _blick.visible = _levelCompleted;
        _label.color = _levelCompleted ? FontColor.ORANGE : FontColor.WHITE;
      }
    }

    void construct()
    {
      _icon = new Sprite(CommonBundle.icon_lamp);

      _flashes = new[] {new Sprite(), new Sprite(), new Sprite()};
      for (int i = 0; i < 3; ++i)
      {
        // Flash i is placed at the anchor point p_flash0, p_flash1 or p_flash2 of the lamp
        // resource.
        _flashes[i].position = CommonBundle.icon_lamp.points["p_flash" + (i).ToString()];
        // Flash i is on when i+1 is at most flashesCollected, so 2 collected gives on, on, off.
        _flashes[i].resource = (i + 1) > _levelData.flashesCollected ? CommonBundle.flash_off : CommonBundle.flash_on;
        _flashes[i].scaleXY = 0.8f;
        _flashes[i].parent = this;
      }
      _label = new TextLabel(AppFont.FONT_45);
      Vector2 leftTop = CommonBundle.icon_lamp.points["p_levelNum_LT"];
      Vector2 rightBot = CommonBundle.icon_lamp.points["p_levelNum_RB"];
      // The label spans the two anchor points, so centered alignment puts the number midway
      // between them.
      _label.width = (rightBot.X - leftTop.X);

      _label.color = FontColor.LEVEL_BUTTON_BLUE;
      _label.hAlignment = HAlign.CENTER;
      _label.text = levelNum.ToString();
      _label.position = leftTop;
      // Locked levels hide their number, and a lock sprite is added further down instead.
      _label.visible = !_levelData.locked;

      _blick = new Sprite(CommonBundle.button_lamp_blick);
      _blick.position = CommonBundle.icon_lamp.points["p_lampBlick"];

      // The wings are added only when the super bonus was collected; both are scaled to 0.75, and
      // the right one is mirrored.
      if(_levelData.superBonusCollected)
      {
        DisplayContainer superBonusContainer = new DisplayContainer();
        Sprite leftWing = new Sprite(CommonBundle.wing);
        
        leftWing.parent = superBonusContainer;
        leftWing.position = DisplayObject.V(90,0);
        leftWing.scaleXY = 0.75f;

        Sprite rightWing = new Sprite(CommonBundle.wing);
        rightWing.parent = superBonusContainer;
        rightWing.flipHorizontal = true;
        rightWing.scaleXY = 0.75f;
        rightWing.position = DisplayObject.V(-20,0);

        superBonusContainer.parent = this;
        superBonusContainer.position = DisplayObject.V(0,30);
      }

      _icon.parent = this;
      _label.parent = this;
      
      if (_levelData.locked)
      {
        Sprite lockSprite = new Sprite(CommonBundle.level_button_lock);
        lockSprite.parent = this;
        lockSprite.position = DisplayObject.V(70, 70);
      }
  
      // The highlight is parented last, after the icon, label and lock.
      _blick.parent = this;
    }

    /// <summary>
    /// Pressing and releasing cause no visual change.
    /// </summary>
    protected override void setPressedState(){}
    protected override void setReleasedState(){}

    public void blink()
    {
      // _timer is advanced before the length check, so the last frame shown is index 11.
      _icon.currentFrame = _blinkFrames[_timer++];
      if(_timer == _blinkFrames.Length)
      {
        // Unsubscribes before dispatching, so a handler that calls startBlink starts a fresh
        // blink.
        stopBlink();
        EventUtil.dispatch(blinkCompleteEvent, this);
      }
    }
    
    public void startBlink()
    {
      _timer = 0;
      this.enterFrameEvent += blink;
    }
    
    public void stopBlink()
    {
      this.enterFrameEvent -= blink;
      _icon.currentFrame = _levelCompleted ? 0 : 1;
    }
  }
}
