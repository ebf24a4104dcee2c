/*
 * Defines a twinkle particle that flies toward a character and leaves star trails behind it. It
 * sends and receives its location, trajectory and owner as packed values. A hit on a character or
 * item, or contact with the map, sets its frame to 0.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PririRex.MapClasses;
using PririRex.CharClasses;
using Microsoft.Xna.Framework.Net;
using PririRex.Net;

namespace PririRex.Particles
{
    class FairyTwinkle : Particle
    {
        /// <summary>
        /// Index of the character the twinkle homes in on; it stays 0 here.
        /// </summary>
        int Chase = 0;
        public FairyTwinkle(Vector2 loc, Vector2 traj, int owner)
        {
            PType = Particle.PARTICLE_FAIRY_TWINKLE;
            location = loc;
            trajectory = traj;
            this.owner = owner;
            frame = 3;
            Exists = true;
            Recycle = true;
        }
        /// <summary>
        /// Reads location, trajectory and owner in the order that NetWrite writes them after its
        /// header.
        /// </summary>
        public FairyTwinkle(PacketReader reader)//netpack
        {
            location = new Vector2(NetPacker.ShortToBigFloat(reader.ReadInt16()), NetPacker.ShortToBigFloat(reader.ReadInt16()));
            trajectory = new Vector2(NetPacker.ShortToBigFloat(reader.ReadInt16()), NetPacker.ShortToBigFloat(reader.ReadInt16()));
            owner = NetPacker.SbyteToInt(reader.ReadSByte());
            frame = 3;
            Exists = true;
        }

        public override void NetWrite(PacketWriter writer)
        {
            writer.Write((byte)PacketType.Particle);
            writer.Write(Particle.PARTICLE_FAIRY_TWINKLE);
            writer.Write(Background);

            writer.Write(NetPacker.BigFloatToShort(location.X));
            writer.Write(NetPacker.BigFloatToShort(location.Y));

            writer.Write(NetPacker.BigFloatToShort(trajectory.X));
            writer.Write(NetPacker.BigFloatToShort(trajectory.Y));

            writer.Write(NetPacker.IntToSbyte(owner));

        }

        public override void Update(float gameTime, Map map, ParticleManager pMan, Character[] c)
        {
            if (HitManager.CheckHit(this, c, pMan)) frame = 0;
            if (HitManager.CheckItemHit(this, Game1.iManager.Items, pMan)) frame = 0;
            // The homing trajectory is set before the base update and overrides any trajectory
            // given at creation.
            setTrajectory();
            // Touching the map sets frame to 0 and adds a star trail of type 1; a type 2 trail
            // follows the twinkle on every update.
            if (map.CheckParticleCol(location))
            {
                frame = 0;
                pMan.AddStarTrail(1, location);
            }
            pMan.AddStarTrail(2, location);
            base.Update(gameTime, map, pMan, c);
            
        }
        void setTrajectory()
        {
           
            // Each axis moves at a fixed 200 toward the character, and an axis whose coordinates
            // match keeps its last speed. For example, a twinkle at x 100 chasing x 300 gets +200.
            if (location.X > Game1.Characters[Chase].Location.X) trajectory.X = -200;
            if (location.X < Game1.Characters[Chase].Location.X) trajectory.X = 200;

            if (location.Y > Game1.Characters[Chase].Location.Y) trajectory.Y = -200;
            if (location.Y < Game1.Characters[Chase].Location.Y) trajectory.Y = 200;
        }
        public override void Reset(Vector2 loc, Vector2 traj, int owner)
        {
            location = loc;
            trajectory = traj;
            this.owner = owner;
            frame = 3;
            Exists = true;
        }

    }
}
