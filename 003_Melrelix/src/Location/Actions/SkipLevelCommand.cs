/*
 * Moves to the next level of the current pack, or to the pack's level map when none is left: with
 * 20 levels, level 20 goes to the map and level 7 plays level 8.
 */
using Melrelix.Abstracts;
using Melrelix.Data;

namespace Melrelix.Location.Actions
{
    class SkipLevelCommand : AppCommand
    {
        public SkipLevelCommand()
        {
        }

        override public void execute()
        {
            PackData currentPack = PackList.getPackByNum(app.data.packNum);
            if (app.data.levelNum + 1 > currentPack.levelsCount)
            {
                Navigation.gotoLevelMap(app.data.packNum);
            }
            else
            {
                app.data.levelNum += 1;
                Navigation.playLevel(app.data.packNum, app.data.levelNum);
            }
        }
    }
}
