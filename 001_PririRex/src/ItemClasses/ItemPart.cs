/*
 * A plain data holder for one piece of an item's drawing. A new part has Index -1, unit scale, no
 * offset, no rotation and Flip 0.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


using PririRex;

using PririRex.MapClasses;
using PririRex.CharClasses;
using PririRex.Particles;


namespace PririRex.ItemClasses
{
    public class ItemPart
    {
        public Vector2 Location;
        public float Rotation;
        public Vector2 Scaling;
        public int Index;
        public int Flip;

        public ItemPart()
        {
            Index = -1;
            Scaling = new Vector2(1, 1);
            Rotation = 0;
            Location = new Vector2(0, 0);
            Flip = 0;
        }
    }
}
