/*
 * Idle process for the impossible-pull animation; starting it also calls
 * continueDelayActivityTime.
 */
using Melrelix.Location.Abstracts;
using Melrelix.Location.Data;
using System;
using Microsoft.Xna.Framework;

namespace Melrelix.Location.Elements.Char.States.Idle
{
    public class CharImpossiblePull : PlayAnimation
    {
        public CharImpossiblePull()
        {
            animation = CharAnims.char_an_impossible_pull;
        }

        public override void start()
        {
            base.start();
            continueDelayActivityTime();
        }
    }
}
