/*
 * Fires a spinning thorn that lasts 0.75 of frame time, shrinks over its last quarter and ends
 * when it hits a character, an item or the map; map hits also leave bullet dust. It is drawn from
 * one fixed 64 pixel sprite without additive blending. Its packet carries location, trajectory and
 * owner, and the receiver works out the rotation from the trajectory.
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
    class ThornShot : Particle
    {
        /// <summary>
        /// Starts at half size; Update overwrites it as the shot runs out, so Reset has to restore
        /// it.
        /// </summary>
        Vector2 Scale = new Vector2(0.5f, 0.5f);

        public ThornShot(Vector2 loc, Vector2 traj, int owner)
        {
            PType = Particle.PARTICLE_THORN_SHOT; //Required.

            //Required
            location = loc;
            trajectory = traj;
            this.owner = owner;

            //Optional
            rotation = GlobalFunctions.GetAngle(Vector2.Zero, traj);

            Exists = true;
            frame = 0.75f;
            Additive = false;

            Recycle = true;
        }

        public ThornShot(PacketReader reader)
        {
            //Required
            location = new Vector2(NetPacker.ShortToBigFloat(reader.ReadInt16()), NetPacker.ShortToBigFloat(reader.ReadInt16()));
            trajectory = new Vector2(NetPacker.ShortToBigFloat(reader.ReadInt16()), NetPacker.ShortToBigFloat(reader.ReadInt16()));
            owner = NetPacker.ShortToInt(reader.ReadInt16());

            //Optional
            rotation = GlobalFunctions.GetAngle(new Vector2(), trajectory);

            Exists = true;
            frame = 0.75f;
            Additive = false;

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
        }

        public override void Draw(SpriteBatch sprite, Texture2D spritesTex)
        {
            sprite.Draw(spritesTex, GameLoction, new Rectangle(448, 128, 64, 64), Color.White, rotation, new Vector2(32, 32), Scale, SpriteEffects.None, 1);
        }

        public override void Update(float gameTime, Map map, ParticleManager pMan, Character[] c)
        {
            // The spin is a fixed 0.25 radians per update and is not scaled by frame time.
            rotation += 0.25f;

            // Below 0.25 the scale is frame times 2, which meets the usual 0.5 at the switch; at
            // frame 0.1 the thorn is drawn at 0.2, and it reaches 0 when frame does.
            if (frame < 0.25f)
            {
                Scale.X = frame * 2;
                Scale.Y = frame * 2;
            }

            // Every check runs on each update and any hit zeroes frame, so a thorn that hits a
            // character at a wall still makes dust.
            if (HitManager.CheckHit(this, c, pMan)) frame = 0;
            if (HitManager.CheckItemHit(this, Game1.iManager.Items, pMan)) frame = 0;
            if (map.CheckParticleCol(location)) { frame = 0; pMan.MakeBulletDust(location, trajectory); }
            base.Update(gameTime, map, pMan, c);
        }

        /// <summary>
        /// Resets this particle for reuse
        /// </summary>
        /// <param name="loc">Locaton</param>
        /// <param name="traj">Trajectory</param>
        public override void Reset(Vector2 loc, Vector2 traj, int owner)
        {

             //Required
            location = loc;
            trajectory = traj;
            this.owner = owner;

            //Optional
            rotation = GlobalFunctions.GetAngle(Vector2.Zero, traj);

            Exists = true;
            frame = 0.75f;
            // A recycled thorn may have been shrunk by Update before it ended, so its scale goes
            // back to half size here.
            Scale = new Vector2(0.5f, 0.5f);
        }
    }
}
