/*
 * Idle process that plays the hit animation; it does not override start.
 */
using Melrelix.Location.Abstracts;
using Melrelix.Location.Data;
using System;
using Microsoft.Xna.Framework;

namespace Melrelix.Location.Elements.Char.States.Idle
{
    public class CharHit : PlayAnimation
    {
        public CharHit()
        {
            animation = CharAnims.char_an_hit;
        }
    }
}
