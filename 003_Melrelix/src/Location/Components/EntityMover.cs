/*
 * Swings an entity back and forth along a straight line through its position at initialization.
 * Anchors lie distance away on either side along direction. moveForward tweens linearly to the
 * bottom anchor and moveBack to the up anchor, each one period long and each chaining the other on
 * completion, so motion continues until disposal removes the position's tweens. With randomStart
 * the entity is first placed partway toward the up anchor.
 */
using System;
using ActionLib.Motion;
using Melrelix.Location.Abstracts;
using Melrelix.Location.Elements;
using Microsoft.Xna.Framework;
using ActionLib.Engine.Data;
using ActionLib.Common.Utils;
using ActionLib.Display;

namespace Melrelix.Location.Components
{
    class EntityMover : LocController
    {
        private readonly ActorEntity _entity;
        private readonly int _movePeriod;
        private readonly float _distance;
        private readonly float _direction;
        private readonly bool _randomStart;

        private Vector2 _startPosition;
        private Vector2 _upAnchor;
        private Vector2 _bottomAnchor;

        public EntityMover(ActorEntity entity, int movePeriod, float distance, float direction, bool randomStart = false)
        {
            _entity = entity;
            _movePeriod = movePeriod;
            _distance = distance;
            _direction = direction;
            _randomStart = randomStart;
        }

        override protected void onInitialize()
        {
            base.onInitialize();
            _startPosition = _entity.position.vector;
            // Sin gives X and cos gives Y, so direction 0 with distance 50 puts the up anchor 50
            // units along +Y and the bottom anchor 50 units along -Y.
            _upAnchor = _startPosition + new Vector2((float)(_distance * Math.Sin(_direction)), (float)(_distance * Math.Cos(_direction)));
            _bottomAnchor = _startPosition - new Vector2((float)(_distance * Math.Sin(_direction)), (float)(_distance * Math.Cos(_direction)));
            if (_randomStart)
            {
                // Starts at a random fraction of the way toward the up anchor. The first leg to the
                // bottom anchor then lasts (1 + fraction) / 2 of the period, so speed matches the
                // normal legs, which cover 2 * distance.
                float dayPart = RandomUtil.randomFloat(0, 1);
                // With dayPart 0.4 and distance 50 the entity starts 20 units toward the up
                // anchor, and the first leg lasts 0.7 of the period.
                float randomDistance = _distance * dayPart;
                Vector2 randomPoint = _startPosition + new Vector2((float)(randomDistance * Math.Sin(_direction)), (float)(randomDistance * Math.Cos(_direction)));
                _entity.position.x = randomPoint.X;
                _entity.position.y = randomPoint.Y;
                TweenUtil.tweenSelf(_entity.position)
                    .duration((int)(_movePeriod * (1 + dayPart) / 2))
                    .easing(ActionLib.Motion.Easing.Linear.easeNone)
                    .add(Position.VECTOR, _bottomAnchor)
                    .onComplete(moveBack);
            }
            else
            {
                // Without a random start the first leg covers only distance in a full period, half
                // the speed of later legs.
                moveForward();
            }
        }

        private void moveForward()
        {
            TweenUtil.tweenSelf(_entity.position)
                .duration(_movePeriod)
                .easing(ActionLib.Motion.Easing.Linear.easeNone)
                .add(Position.VECTOR,  _bottomAnchor)
                .onComplete(moveBack);
        }

        private void moveBack()
        {
            TweenUtil.tweenSelf(_entity.position)
                .duration(_movePeriod)
                .easing(ActionLib.Motion.Easing.Linear.easeNone)
                .add(Position.VECTOR, _upAnchor)
                .onComplete(moveForward);
        }


        override protected void onDispose()
        {
            base.onDispose();
            // Removing the tweens ends the moveForward and moveBack chain on this position.
            TweenUtil.removeSelfTweens(_entity.position);
        }
    }
}
