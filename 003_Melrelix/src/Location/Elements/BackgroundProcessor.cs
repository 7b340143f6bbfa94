/*
 * Builds a room backdrop from three sprite resources. Two ceiling pieces and two wall pieces go on
 * the location's back layer, and one floor piece goes on its floor layer. Each pair is an
 * unflipped piece on the left and a horizontally flipped copy that starts at half the app width.
 * Vertical placement adapts to the app height through the condition methods. These measure how far
 * the app height falls short of 1024, adjusted by the optional extra floor and ceiling heights.
 */
using System;
using ActionLib.Display;
using ActionLib.Engine.Resources;
using Melrelix.Abstracts;
using AppContext = Melrelix.Abstracts.AppContext;
using Microsoft.Xna.Framework;
using Melrelix.Location.Abstracts;

namespace Melrelix.Location.Elements
{
    internal class BackgroundProcessor : ProcessorBase
    {
        /// <summary>
        /// Y at which the walls start; the ceiling pieces are stretched to reach just past it.
        /// </summary>
        private const int CEILING_HEIGHT = 44;

        private readonly SpriteResource _wallResource;
        private readonly SpriteResource _floorResource;
        private readonly SpriteResource _ceilingResource;

        private readonly int _additionalFloorHeight;
        private readonly int _additionalCeilingHeight;

        public BackgroundProcessor(SpriteResource wallResource, SpriteResource floorResource, SpriteResource ceilingResource, int additionalFloorHeight = 0, int additionalCeilingHeight = 0)
        {
            _wallResource = wallResource;
            _floorResource = floorResource;
            _ceilingResource = ceilingResource;
            _additionalFloorHeight = additionalFloorHeight;
            _additionalCeilingHeight = additionalCeilingHeight;
        }

        public override void process(ElementType data)
        {
            loc.backLayer.addChild(getCeiling(false));
            loc.backLayer.addChild(getCeiling(true));

            loc.backLayer.addChild(getWall(false));
            loc.backLayer.addChild(getWall(true));

            loc.floorLayer.addChild(getFloor());
        }

        private Sprite getCeiling(bool flip)
        {
            var spr = new Sprite(_ceilingResource);
            // Example with app height 1024 and no extra height: the condition Y is 0, so the piece
            // starts at y -5.
            spr.position = new Vector2(getFlipConditionX(flip), getCeilingConditionY() - 5);
            spr.scaleX = 2f;
            // Stretches the resource's top (height - 5) pixels over the span from the start y down
            // to CEILING_HEIGHT + 5. In the example above that span is 54, which gives scaleY 54 /
            // (height - 5).
            spr.scaleY = (CEILING_HEIGHT - getCeilingConditionY() + 10) / (float) (_ceilingResource.height - 5);
            spr.flipHorizontal = flip;
            return spr;
        }

        private Sprite getWall(bool flip)
        {
            var spr = new Sprite(_wallResource);
            spr.position = new Vector2(getFlipConditionX(flip), CEILING_HEIGHT);
            spr.scaleXY = 2f;
            spr.flipHorizontal = flip;
            return spr;
        }

        private Sprite getFloor()
        {
            var spr = new Sprite(_floorResource);
            // Starts right below the walls, which are drawn at double height from CEILING_HEIGHT.
            spr.position = new Vector2(-loc.overMargin, CEILING_HEIGHT + _wallResource.height * 2);
            // Stretches the floor down to the app height plus the floor condition. At app height
            // 1024 with no extra height, it ends exactly at the bottom edge.
            spr.scaleY = (AppContext.appSize.Y - spr.position.Y + getFloorConditionY()) / (float) _floorResource.height;

            return spr;
        }

        public int getFloorConditionY()
        {
            // Integer division truncates toward zero; for example, app height 1023 gives (1 + 0) /
            // 2 = 0.
            return (1024 - (int) AppContext.appSize.Y + _additionalFloorHeight) / 2;
        }

        public int getCeilingConditionY()
        {
            // Unlike the floor, the extra ceiling height is subtracted, which moves the ceiling's
            // start upward.
            return (1024 - (int) AppContext.appSize.Y - _additionalCeilingHeight) / 2;
        }

        private int getFlipConditionX(bool flip)
        {
            // The left piece starts past the left margin and the device offset; the flipped piece
            // starts at half the app width.
            return !flip ? -loc.overMargin - loc.getDeviceConditionX() : (int) AppContext.appSize.X / 2;
        }
    }
}
