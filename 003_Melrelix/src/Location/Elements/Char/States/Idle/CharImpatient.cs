/*
 * Idle process that plays the impatient animation and, on start, calls continueDelayActivityTime
 * rather than reporting activity.
 */
using System;
using Melrelix.Location.Abstracts;
using Melrelix.Location.Data;
using Melrelix.Location.Elements.Char.Components;
using Melrelix.Location.Elements.Char.Actions;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;

namespace Melrelix.Location.Elements.Char.States.Idle
{
    public class CharImpatient : PlayAnimation
    {
        public CharImpatient()
        {
            animation = CharAnims.char_an_impatient;
        }

        public override void start()
        {
            base.start();
            continueDelayActivityTime();
        }
    }
}
