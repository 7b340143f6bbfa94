/*
 * Lays out LevelButtons row by row on a page. Each added button goes to the current slot and
 * receives its grid index, then the slot advances, wrapping to a new row after _columns items.
 */
using Microsoft.Xna.Framework;
using ActionLib;
using Melrelix.UserInterface.Controls.PageScroll;
using Melrelix.UserInterface.Controls;

namespace Melrelix.UserInterface.LevelsPack{
  class LevelsPageRenderer : PageRendererBase{
    private readonly Vector2 _spacing;
    private readonly int _columns;

    private Vector2 _currentPosition = new Vector2();
    private MatrixIndex _index = new MatrixIndex(0,0);

    public LevelsPageRenderer(Vector2 spacing, int columns){
      _spacing = spacing;
      _columns = columns;
    }

    public void addItem(LevelButton item){
      item.parent = this;
      item.position = _currentPosition;
      item.index = _index;
      _index.j++;
      // With 3 columns, after the third item j wraps to 0, i becomes 1, and the next slot is (0,
      // spacing.Y).
      if( _index.j == _columns ){
        _index.j = 0;
        _index.i++;
      }
      _currentPosition = new Vector2(_spacing.X * _index.j, _spacing.Y * _index.i);
    }
  }
}
