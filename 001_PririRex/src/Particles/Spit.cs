/*
 * Fires a tinted additive shot that ends when it hits a character, an item or the map, and a map
 * hit also makes bullet dust. Type sets the colour while SetColour randomly picks the sprite
 * column in flag. Only Type crosses the network, so a remote copy gets the same colour but may
 * pick a different column.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Graphics;
using PririRex.Net;
using PririRex.CharClasses;
using PririRex.MapClasses;

namespace PririRex.Particles
{
    class Spit : Particle
    {
        /// <summary>
        /// Kept so the packet and Reset can rebuild the colour through SetColour.
        /// </summary>
        public int Type;
        public Spit(Vector2 loc, Vector2 traj, int owner, int type)
        {
            PType = Particle.PARTICLE_SPIT; //Required.

            //Required
            location = loc;
            trajectory = traj;
            this.owner = owner;

            //Optional
            rotation = GlobalFunctions.GetAngle(Vector2.Zero, traj);

            Exists = true;
            frame = 1;

            //Additive
            Additive = true;

            Type = type;

            Recycle = true;

            SetColour(Type);
        }

        public Spit(PacketReader reader)
        {
            //Required
            location = new Vector2(NetPacker.ShortToBigFloat(reader.ReadInt16()), NetPacker.ShortToBigFloat(reader.ReadInt16()));
            trajectory = new Vector2(NetPacker.ShortToBigFloat(reader.ReadInt16()), NetPacker.ShortToBigFloat(reader.ReadInt16()));
            owner = NetPacker.ShortToInt(reader.ReadInt16());

            //Optional
            rotation = GlobalFunctions.GetAngle(new Vector2(), trajectory);

            Exists = true;
            frame = 1;

            //Additive
            Additive = true;

            // Type is the last field in the packet, so it is read after owner.
            Type = NetPacker.ShortToInt(reader.ReadInt16());
            SetColour(Type);
        }

        public override void NetWrite(PacketWriter writer)
        {
            //Required
            writer.Write((byte)PacketType.Particle);
            writer.Write(PType);
            writer.Write(Background);

            writer.Write(NetPacker.BigFloatToShort(location.X));
            writer.Write(NetPacker.BigFloatToShort(location.Y));
            writer.Write(NetPacker.BigFloatToShort(trajectory.X));
            writer.Write(NetPacker.BigFloatToShort(trajectory.Y));
            writer.Write(NetPacker.IntToShort(owner));
            writer.Write(NetPacker.IntToShort(Type));
        }

        public override void Draw(SpriteBatch sprite, Texture2D spritesTex)
        {
            // flag picks a 64 pixel column in the sheet. With flag 1 to 3 the source is x 64, 128
            // or 192.
            // frame is added to rotation, so the shot turns slightly as frame counts down.
            sprite.Draw(spritesTex, GameLoction, new Rectangle(flag * 64, 0, 64, 64), new Color(new Vector4(r, g, b, 1)), rotation + frame, new Vector2(32, 32), new Vector2(0.5f,0.5f), SpriteEffects.None, 1);
        }

        public override void Update(float gameTime, Map map, ParticleManager pMan, Character[] c)
        {
            // All three checks run on every update even after one has hit, and each zeroes the
            // remaining frame time; a shot that hits a character against a wall still makes dust.
            if (HitManager.CheckHit(this, c, pMan)) frame = 0;
            if (HitManager.CheckItemHit(this, Game1.iManager.Items, pMan)) frame = 0;
            if (map.CheckParticleCol(location)) { frame = 0; pMan.MakeBulletDust(location, trajectory); }
            base.Update(gameTime, map, pMan, c);
        }

        private void SetColour(int Type)
        {
            // Rerolled on each construction and Reset, so a recycled shot can change sprite
            // column.
            flag = Rand.GetRandomInt(1, 4); //1, 2 and 3 are only colours
            // Alpha is always 1 here, and Draw also passes 1 for alpha.
            a = 1;
            switch (Type)
            {
                case 0: r = 0.3f; g = 1.0f; b = 0.3f; break; //Green
                case 1: r = 0.3f; g = 0.3f; b = 1.0f; break; //Blue
                case 2: r = 1.0f; g = 0.3f; b = 0.3f; break; //Red
                case 3: r = 1.0f; g = 0.9f; b = 0.2f; break; //Yellow
                // An unknown Type such as 7 gets the same green as Type 0.
                default: r = 0.3f; g = 1f; b = 0.3f; break; //Default with no sent type
            }
        }

        /// <summary>
        /// Resets this particle for reuse
        /// </summary>
        /// <param name="loc">Locaton</param>
        /// <param name="traj">Trajectory</param>
        public override void Reset(Vector2 loc, Vector2 traj, int owner, int type)
        {
            Exists = true;
            frame = 1;

            location = loc;

            trajectory = traj;
            Type = type;
            this.owner = owner;
            // Runs after Type is stored so the colour matches the new shot.
            SetColour(Type);

            //Optional
            rotation = GlobalFunctions.GetAngle(new Vector2(), trajectory);

            return; //Required
        }

    }
}
