/*
 * Idle process that plays the happy2 animation and reports activity to the character's activity
 * listener when it starts.
 */
using Melrelix.Location.Abstracts;
using Melrelix.Location.Data;
using Melrelix.Location.Elements.Char.Actions;
using System;
using Microsoft.Xna.Framework;

#region \[ Using \] -------------------------------/

#endregion

namespace Melrelix.Location.Elements.Char.States.Idle
{
    public class CharHappy2 : PlayAnimation
    {
        public CharHappy2()
        {
            animation = CharAnims.char_an_happy2;
        }

        public override void start()
        {
            base.start();
            charEntity.activityListener.dispatchActivity();
        }
    }
}
