/*
 * Plain data holder with a phase and row and column counts.
 */
namespace Melrelix.UserInterface.LevelsPack{
  class LevelButtonField{
    public double phase;
    public int rowsCount;
    public int colsCount;
  }
}
