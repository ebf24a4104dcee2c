/*
 * Moves a rocket particle each frame and turns it into an explosion once it connects or stops
 * existing. Update calls the character, item and map checks, puts out one smoke puff, then lets
 * base.Update run. A strike, or Exists cleared, then leads to DetonateBomb, MakeExplosion and
 * KillMe in that order. NetWrite and the PacketReader constructor are a matching pair that send
 * position, heading and owner packed into shorts and a signed byte.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Net;
using PririRex.Net;
using PririRex.MapClasses;
using PririRex.CharClasses;

namespace PririRex.Particles
{
    /// <summary>
    /// A rocket an item fires. It trails smoke and explodes where it strikes a character, an item
    /// or the map, or when it runs out of fuel.
    /// </summary>
    class Rocket : Particle
    {
        public Rocket(Vector2 loc, Vector2 traj, int owner)
        {
            PType = Particle.PARTICLE_ROCKET;
            location = loc;
            trajectory = traj;
            this.owner = owner;
            // The sprite's rotation is the angle of the launch heading, taken from the origin to
            // traj.
            rotation = GlobalFunctions.GetAngle(Vector2.Zero, traj);
            frame = 2f;
            Exists = true;
        }

        /// <summary>
        /// Reads the fields in the order NetWrite writes them after the header.
        /// </summary>
        public Rocket(PacketReader reader)
        {
            // Each coordinate is rebuilt from one 16-bit value through ShortToBigFloat.
            location = new Vector2(NetPacker.ShortToBigFloat(reader.ReadInt16()), NetPacker.ShortToBigFloat(reader.ReadInt16()));
            trajectory = new Vector2(NetPacker.ShortToBigFloat(reader.ReadInt16()), NetPacker.ShortToBigFloat(reader.ReadInt16()));
            owner = NetPacker.SbyteToInt(reader.ReadSByte());
            // Rotation is not in the packet, so it is rebuilt from the received trajectory the
            // same way the local constructor does it.
            rotation = GlobalFunctions.GetAngle(Vector2.Zero, trajectory);
            frame = 2f;
            Exists = true;
        }

        public override void NetWrite(PacketWriter writer)
        {
            // These first three writes are the header, which the reader constructor does not read
            // back. The fields after them must stay in the same order as its reads.
            writer.Write((byte)PacketType.Particle);
            writer.Write(Particle.PARTICLE_ROCKET);
            writer.Write(Background);

            writer.Write(NetPacker.BigFloatToShort(location.X));
            writer.Write(NetPacker.BigFloatToShort(location.Y));
            writer.Write(NetPacker.BigFloatToShort(trajectory.X));
            writer.Write(NetPacker.BigFloatToShort(trajectory.Y));
            writer.Write(NetPacker.IntToSbyte(owner));
        }

        public override void Update(float gameTime, Map map, ParticleManager pMan, Character[] c)
        {
            // Each of the three checks is called every frame, even when an earlier one has already
            // struck.
            bool struck = HitManager.CheckHit(this, c, pMan);
            if (HitManager.CheckItemHit(this, Game1.iManager.Items, pMan)) struck = true;
            if (map.CheckParticleCol(location)) struck = true;

            // Exhaust drifts back from the tail.
            Vector2 exhaust = -trajectory * 0.1f + Rand.GetRandomVector2(-30f, 30f, -30f, 30f);
            // A recycled smoke particle is reused when one is waiting; only otherwise is a new
            // Smoke allocated.
            if (pMan.recycleTotal[Particle.PARTICLE_SMOKE] > 0)
                pMan.getRecycledParticle(Particle.PARTICLE_SMOKE, 512).Reset(location, exhaust, 0.8f, 0.8f, 0.8f, 0.6f, Rand.GetRandomFloat(0.2f, 0.4f), Rand.GetRandomInt(0, 4));
            else
                pMan.AddParticle(new Smoke(location, exhaust, 0.8f, 0.8f, 0.8f, 0.6f, Rand.GetRandomFloat(0.2f, 0.4f), Rand.GetRandomInt(0, 4)));

            base.Update(gameTime, map, pMan, c);

            // base.Update can clear Exists, which this test treats the same as a hit.
            if (struck || !Exists)
            {
                pMan.DetonateBomb(location, owner, 1f);
                pMan.MakeExplosion(location, 1f);
                KillMe();
            }
        }

        public override void Draw(SpriteBatch sprite, Texture2D spritesTex)
        {
            // The 64-pixel source is centred on (32, 32) so it turns about its middle, and the 0.5
            // scale draws it 32 pixels wide.
            sprite.Draw(spritesTex, GameLoction, new Rectangle(320, 128, 64, 64), Color.White, rotation, new Vector2(32, 32), 0.5f, SpriteEffects.None, 1f);
        }
    }
}
