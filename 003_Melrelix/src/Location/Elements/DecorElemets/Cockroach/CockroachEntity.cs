/*
 * Builds a cockroach actor: createCockroach places it at a random x on the floor line, draws it
 * with a SpriteRenderer on the floor layer and attaches a CockroachController, which starts it
 * crawling.
 */
using ActionLib.Common.Utils;
using ActionLib.Engine.Data;
using ActionLib.Engine.Renderers;
using Melrelix.Bundles;

namespace Melrelix.Location.Elements.DecorElemets.Cockroach
{
    /// <summary>
    /// A decorative bug crawling on the floor; butterflies scare it and characters watch it.
    /// </summary>
    public class CockroachEntity : ActorEntity
    {
        public CockroachController controller;

        /// <summary>
        /// Each cockroach holds one instance of each state; the controller switches between them
        /// instead of creating new ones.
        /// </summary>
        public CockroachCrawlState crawlState = new CockroachCrawlState();
        public CockroachEscapeState escapeState = new CockroachEscapeState();

        public SpriteRenderer spriteRenderer
        {
            get { return (SpriteRenderer)renderer; }
        }

        public static CockroachEntity createCockroach(GameLocation loc)
        {
            var entity = new CockroachEntity();
            entity.position = new Position(RandomUtil.randomInt(CockroachState.MIN_X, CockroachState.MAX_X), LocConstants.FLOOR_POSITION);
            entity.renderer = new SpriteRenderer(LocBundle.cockroach, loc.floorLayer);
            entity.addComponent(entity.controller = new CockroachController());
            return entity;
        }
    }
}
