/*
 * Idle process for the happy3 animation; starting it also reports activity. The char states chain
 * it into followChar through customFinalProcess.
 */
using Melrelix.Location.Abstracts;
using Melrelix.Location.Data;
using Melrelix.Location.Elements.Char.Actions;
using System;
using Microsoft.Xna.Framework;

namespace Melrelix.Location.Elements.Char.States.Idle
{
    public class CharHappy3 : PlayAnimation
    {
        public CharHappy3()
        {
            animation = CharAnims.char_an_happy3;
        }

        public override void start()
        {
            base.start();
            charEntity.activityListener.dispatchActivity();
        }
    }
}
