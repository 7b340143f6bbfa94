/*
 * Holds one long-lived instance of each level-end action, so their execute and cancel methods
 * always reuse the same objects, plus a list of obstacles.
 */
using System.Collections.Generic;
using Melrelix.Location.Actions;
using Melrelix.Location.Elements;

namespace Melrelix.Location
{
    public class ActorsPool
    {
        public readonly LevelCompleteAction      levelCompleteAction = new LevelCompleteAction();
        public readonly LevelFailAction          levelFailAction     = new LevelFailAction();
        public readonly List<PhysicsEntity>      obstacles           = new List<PhysicsEntity>();
    }
}
