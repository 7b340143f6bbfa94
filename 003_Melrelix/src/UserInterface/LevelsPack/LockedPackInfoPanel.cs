/*
 * Shows a panel for a locked pack: a decorated background, a message, a wings-count icon showing
 * how many wings are still needed, and two more messages stacked below. Clicks on the icon are
 * raised again as wingsClickEvent. construct builds the controls once and then calls refresh.
 * refresh can be called again to update the texts and the count and to redo the layout, shrinking
 * the last message until it fits within the panel height.
 */
using ActionLib.Common.Utils;
using Melrelix.Abstracts;
using Melrelix.Bundles;
using Melrelix.Data;
using Melrelix.UserInterface.Controls;
using Microsoft.Xna.Framework;
using System;
using ActionLib.Display;

namespace Melrelix.UserInterface.LevelsPack{
  class LockedPackInfoPanel : AppControl
  {
    private const int FIELDS_OFFSET = 5;

    public event Action wingsClickEvent;

    private readonly PackData _packData;
    private TextField _missingMessage;
    private TextField _toUnlockMessage;
    private TextField _getMoreMessage;
    
    private WingsCountIcon _wingsIcon;

    public LockedPackInfoPanel(Vector2 size, PackData packData)
    {
      _packData = packData;
      this.size = size;
      construct();
    }

    void construct()
    {
      DecoratedNinePiecePanel bg = new DecoratedNinePiecePanel(CommonBundle.blue_panel_bg, CommonBundle.locked_pack_info_panel_decor);
      bg.parent = this;
      bg.size = size;

      _missingMessage = new TextField(AppFont.FONT_30);
      _missingMessage.parent = this;
      _missingMessage.hAlignment = HAlign.CENTER;
      // Each field's line width is the panel width minus 60 (2*5*6), so a 400-wide panel gives
      // 340.
      _missingMessage.lineWidth = size.X - 2*FIELDS_OFFSET*6;
      _missingMessage.shadowColor = FontColor.BLUE_SHADOW;
      _missingMessage.shadowOffset = V(3,3);

      _toUnlockMessage = new TextField(AppFont.FONT_30);
      _toUnlockMessage.parent = this;
      _toUnlockMessage.hAlignment = HAlign.CENTER;
      _toUnlockMessage.lineWidth = size.X - 2*FIELDS_OFFSET*6;
      _toUnlockMessage.shadowColor = FontColor.BLUE_SHADOW;
      _toUnlockMessage.shadowOffset = V(3,3);

      _getMoreMessage = new TextField(AppFont.FONT_30);
      _getMoreMessage.parent = this;
      _getMoreMessage.hAlignment = HAlign.CENTER;
      _getMoreMessage.lineWidth = size.X - 2*FIELDS_OFFSET*6;
      _getMoreMessage.shadowColor = FontColor.BLUE_SHADOW;
      _getMoreMessage.shadowOffset = V(3,3);
      
      // The count starts empty and is filled in by refresh.
      _wingsIcon = new WingsCountIcon(0.7f, null, string.Empty);
      _wingsIcon.parent = this;
      _wingsIcon.hAlignment = HAlign.CENTER;

      _wingsIcon.clickAction += ()=>
      {
        EventUtil.dispatch(wingsClickEvent);  
      };

      refresh();
    }

    public void refresh()
    {
      _missingMessage.text = messages.missingMessage;

      // Wings still needed are the cost minus the total collected, for example 30 - 12 = 18.
      _wingsIcon.count = _packData.wingsCost - appData.totalWings;

      _toUnlockMessage.text = messages.toUnlockMessage;
      _getMoreMessage.text = messages.formulaTip;

      // Fields are centered on the panel's horizontal middle and stacked downward from y=80, each
      // placed below the measured height of the one above.
      _missingMessage.position = V(size.X*0.5, 80);
      _wingsIcon.position = V(size.X*0.5, _missingMessage.position.Y + _missingMessage.textHeight);

      _toUnlockMessage.position = V(size.X*0.5, _wingsIcon.position.Y + 45);
      // The gap below the unlock message is FIELDS_OFFSET + 20 = 25.
      _getMoreMessage.position = V(size.X*0.5, _toUnlockMessage.y + _toUnlockMessage.textHeight + FIELDS_OFFSET + 20);

      // The text is reassigned after each 0.01 step so that textHeight reflects the new scale; the
      // scale is not reset on later refresh calls, so it can only shrink.
      while(_getMoreMessage.position.Y + _getMoreMessage.textHeight > size.Y)
      {
        _getMoreMessage.fontScale = _getMoreMessage.fontScale - 0.01f;
        _getMoreMessage.text = messages.formulaTip;
      }
    }
  }
}
