/*
 * A bullet particle that is created locally or rebuilt from a network packet, and written back in
 * the same field order. Each update it tests for hits on characters, then items, then map
 * geometry. Any hit zeroes frame, and a wall hit also spawns dust, before the base particle update
 * runs. Reset lets a recycled instance be reused with a new position, trajectory and owner.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using PririRex.Net;
using PririRex.CharClasses;
using PririRex.MapClasses;

namespace PririRex.Particles
{
    public class Bullet : Particle
    {
        #region Constructors

        public Bullet(Vector2 loc, Vector2 traj, int owner)
        {
            PType = Particle.PARTICLE_BULLET;
            location = loc;
            trajectory = traj;
            this.owner = owner;
            // Rotation follows the trajectory's direction, so Draw stretches the sprite along the
            // line of travel.
            rotation = GlobalFunctions.GetAngle(Vector2.Zero,traj);
            Exists = true;
            frame = 0.5f;
            Additive = true;
            Recycle = true;
        }

        /// <summary>
        /// Reads the two position shorts, two trajectory shorts and owner short that NetWrite
        /// writes after its type and background bytes, so the reader must already be past those
        /// bytes.
        /// </summary>
        public Bullet(PacketReader reader)
        {
            //1 float
            location = new Vector2(NetPacker.ShortToBigFloat(reader.ReadInt16()), NetPacker.ShortToBigFloat(reader.ReadInt16()));

            //1 float
            trajectory = new Vector2(NetPacker.ShortToBigFloat(reader.ReadInt16()), NetPacker.ShortToBigFloat(reader.ReadInt16()));

            //1 short 
            owner = NetPacker.ShortToInt(reader.ReadInt16());

            rotation = GlobalFunctions.GetAngle(new Vector2(), trajectory);

            Exists = true;
            frame = 0.5f;
            Additive = true;
        }
        #endregion


        //NetSize = 1 + 1 + 1 + 4 + 4 + 2 = 13

        #region Lime Methods
        public override void NetWrite(PacketWriter writer)
        {
            //1 byte/bool
            writer.Write((byte)PacketType.Particle);
            //1 byte/bool
            writer.Write(Particle.PARTICLE_BULLET);
            //1 byte/bool
            //also 1 byte
            writer.Write(Background);

            //1 floats
            writer.Write(NetPacker.BigFloatToShort(location.X));
            writer.Write(NetPacker.BigFloatToShort(location.Y));

            //1 floats
            writer.Write(NetPacker.BigFloatToShort(trajectory.X));
            writer.Write(NetPacker.BigFloatToShort(trajectory.Y));

            //1 short
            writer.Write(NetPacker.IntToShort(owner));
        }
        #endregion

        public override void Draw(SpriteBatch sprite, Texture2D spritesTex)
        {
            // Draws the 64 by 64 cell at (0,128) around its centre, scaled 1 by 0.1 into a 64 by
            // 6.4 streak with 0.2 alpha.
            sprite.Draw(spritesTex, GameLoction, 
                new Rectangle(0, 128, 64, 64), new Color(new Vector4(1, 0.8f, 0.6f, 0.2f)), rotation, new Vector2(32, 32), new Vector2(1, 0.1f), SpriteEffects.None, 1f);
        }

        public override void Update(float gameTime, Map map, ParticleManager pMan, Character[] c)
        {
            if (HitManager.CheckHit(this, c, pMan))
            {
                frame = 0;
            }
            if (HitManager.CheckItemHit(this, Game1.iManager.Items, pMan))
            {
                frame = 0;
            }
            // All three checks run even after an earlier hit, and only the map collision adds dust
            // at the current location and trajectory.
            if (map.CheckParticleCol(this.location))
            {
                frame = 0;
                pMan.MakeBulletDust(location, trajectory);
            }

            base.Update(gameTime, map, pMan, c);
        }

        /// <summary>
        /// Restores only the per-shot fields; PType, Additive and Recycle keep the values the
        /// recycled instance already had.
        /// </summary>
        public override void Reset(Vector2 loc, Vector2 traj, int owner)
        {
            location = loc;
            trajectory = traj;
            this.owner = owner;
            rotation = GlobalFunctions.GetAngle(Vector2.Zero, traj);
            Exists = true;
            frame = 0.5f;
        }
    }
}
