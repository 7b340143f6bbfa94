/*
 * Idle process that plays the cough animation and, on start, also reports activity through the
 * character's activity listener.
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
    public class CharCough : PlayAnimation
    {
        public CharCough()
        {
            animation = CharAnims.char_an_cough;
        }


        public override void start()
        {
            base.start();
            charEntity.activityListener.dispatchActivity();
        }
    }
}
