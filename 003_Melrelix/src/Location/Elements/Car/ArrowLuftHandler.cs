/*
 * Watches the rotations of the arrow parts' bodies and raises overLuftLimitEvent once their spread
 * has stayed too wide for several frames in a row. Spread is measured as each part's rotation
 * against the mean rotation of all parts.
 */
using System;
using System.Collections.Generic;
using ActionLib.Common.Utils;
using ActionLib.Engine.Core;
using Melrelix.Physics;

namespace Melrelix.Location.Elements.Car
{
    internal class ArrowLuftHandler : Component
    {
        private const float ANGLE_LIMIT = 0.035f;
        private const int FRAMES_LIMIT = 5;

        private readonly List<ArrowPartEntity> _arrowParts;

        public event Action overLuftLimitEvent;

        public ArrowLuftHandler(List<ArrowPartEntity> arrowParts)
        {
            _arrowParts = arrowParts;
        }

        public bool isOverLuft
        {
            get
            {
                foreach (var part in _arrowParts)
                {
                    // The mean is recomputed for each part checked, and any single part beyond
                    // ANGLE_LIMIT makes the result true.
                    if (Math.Abs(part.body.boxRotation - middleRotation) > ANGLE_LIMIT)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        private float middleRotation
        {
            get
            {
                var angle = 0f;

                foreach (var part in _arrowParts)
                {
                    angle += part.body.boxRotation;
                }

                // With an empty list this divides 0 by 0 and yields NaN; isOverLuft still returns
                // false because its loop does not run.
                return angle / _arrowParts.Count;
            }
        }

        protected override void onInitialize()
        {
            isUpdatable = true;
        }

        private int _isOverLuftTimer;

        protected override void onUpdate()
        {
            // Counts consecutive frames over the limit and resets to zero on any frame within it.
            _isOverLuftTimer = !isOverLuft ? 0 : _isOverLuftTimer + 1;
            // The equality test fires the event once per streak, on the fifth consecutive frame.
            // Frames 6 onward do not fire again until the count resets.
            if (_isOverLuftTimer == FRAMES_LIMIT)
            {
                overLuftLimitEvent.dispatch();
            }
        }

        public float geMiddleLuft(int partIndex)
        {
            // Throws ArgumentOutOfRangeException when partIndex is outside the list.
            return Math.Abs(_arrowParts[partIndex].body.boxRotation - middleRotation);
        }
    }
}
