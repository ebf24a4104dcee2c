/*
 * Draws a glowing additive sparkle that fades in, drifts along a random trajectory, may fall under
 * gravity and shrinks as its frame time runs out. The constructor, Reset and the packet
 * constructor each roll the trajectory between MinTraj and MaxTraj and the size between 0.1 and
 * MaxSize. The network carries only these ranges with colour, frame time and gravity, so a remote
 * copy rolls its own trajectory, size and icon and won't match the sender's exactly.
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
    class SparkleMote : Particle
    {
        /// <summary>
        /// Upper bound of the random size roll; the lower bound is fixed at 0.1.
        /// </summary>
        private float maxSize;
        private float TFrame;
        private int Icon;
        private Vector2 maxTraj;
        private Vector2 minTraj;
        private bool Gravity;

        /// <summary>
        /// The size as first rolled, kept so Draw can scale from it without losing the original.
        /// </summary>
        private float startSize = 0;
        /// <summary>
        /// Time the fade-in has run; the fade lasts until this reaches 0.25.
        /// </summary>
        private float FadeIn = 0;

        //Random size and timer but you set transparancy
        public SparkleMote(Vector2 loc, float r, float g, float b, float a, float MaxSize, float Frame, Vector2 MinTraj, Vector2 MaxTraj, bool gravity)
        {
            PType = Particle.PARTICLE_SPARKLE_MOTE; //Required.

            maxSize = MaxSize;
            TFrame = Frame;
            maxTraj = MaxTraj;
            minTraj = MinTraj;
            Gravity = gravity;

            //Required
            location = loc;

            trajectory = new Vector2(Rand.GetRandomFloat(minTraj.X, maxTraj.X), Rand.GetRandomFloat(minTraj.Y, maxTraj.Y));

            size = Rand.GetRandomFloat(0.1f, maxSize);

            Owner = -1;

            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;

            Exists = true;
            frame = TFrame;

            Additive = true;

            startSize = size;

            Recycle = true;

            // Picks one of the 64 pixel icons laid out from x 256 in the sheet.
            Icon = Rand.GetRandomInt(0, 4);
        }

        /// <summary>
        /// The field order must match NetWrite.
        /// </summary>
        public SparkleMote(PacketReader reader)
        {

            //Required
            location = new Vector2(NetPacker.ShortToBigFloat(reader.ReadInt16()), NetPacker.ShortToBigFloat(reader.ReadInt16()));

            r = NetPacker.ByteToTinyFloat(reader.ReadByte());
            g = NetPacker.ByteToTinyFloat(reader.ReadByte());
            b = NetPacker.ByteToTinyFloat(reader.ReadByte());
            a = NetPacker.ByteToTinyFloat(reader.ReadByte());
            
            minTraj = new Vector2(NetPacker.ShortToBigFloat(reader.ReadInt16()), NetPacker.ShortToBigFloat(reader.ReadInt16()));
            maxTraj = new Vector2(NetPacker.ShortToBigFloat(reader.ReadInt16()), NetPacker.ShortToBigFloat(reader.ReadInt16()));

            TFrame = NetPacker.ByteToTinyFloat(reader.ReadByte());
            maxSize = NetPacker.ByteToTinyFloat(reader.ReadByte());
            Gravity = reader.ReadBoolean();

            // The same rolls the main constructor makes, done again on the receiving side from the
            // sent ranges.
            trajectory = new Vector2(Rand.GetRandomFloat(minTraj.X, maxTraj.X), Rand.GetRandomFloat(minTraj.Y, maxTraj.Y));
            size = Rand.GetRandomFloat(0.1f, maxSize);
            startSize = size;

            Owner = -1;

            Exists = true;
            frame = TFrame;

            Additive = true;

            Icon = Rand.GetRandomInt(0, 4);
        }

        public override void NetWrite(PacketWriter writer)
        {
            //Required
            writer.Write((byte)PacketType.Particle);
            writer.Write(PType);
            writer.Write(Background);

            writer.Write(NetPacker.BigFloatToShort(location.X));
            writer.Write(NetPacker.BigFloatToShort(location.Y));

            writer.Write(NetPacker.TinyFloatToByte(r));
            writer.Write(NetPacker.TinyFloatToByte(g));
            writer.Write(NetPacker.TinyFloatToByte(b));
            writer.Write(NetPacker.TinyFloatToByte(a));

            writer.Write(NetPacker.BigFloatToShort(minTraj.X));
            writer.Write(NetPacker.BigFloatToShort(minTraj.Y));
            writer.Write(NetPacker.BigFloatToShort(maxTraj.X));
            writer.Write(NetPacker.BigFloatToShort(maxTraj.Y));

            writer.Write(NetPacker.TinyFloatToByte(TFrame));
            writer.Write(NetPacker.TinyFloatToByte(maxSize));
            writer.Write(Gravity);
        }

        public override void Draw(SpriteBatch sprite, Texture2D spritesTex)
        {
            // Icon 2, for example, gives a source rectangle starting at x 384.
            Rectangle rect = new Rectangle(256 + Icon * 64, 0, 64, 64);

            //Draw fade in spike
            if (FadeIn < 0.25f)
            {
                // Grows linearly from 0 to startSize, so at FadeIn 0.125 the mote is at half size;
                // this runs in Draw, so the fade follows draw calls rather than updates.
                size = startSize * (FadeIn * 4);
                FadeIn += Game1.FrameTime;
            }

            // Checked after the fade-in, so once frame drops below 1 this shrink wins; at frame
            // 0.5 the mote is drawn at half of startSize.
            if (frame < 1)
            {
                size = startSize * frame;
            }

            // frame doubles as the rotation, so the mote turns as its time counts down.
            sprite.Draw(spritesTex, GameLoction, rect, new Color(r, g, b, a), frame, new Vector2(32,32), size, SpriteEffects.None, 1);
        }

        public override void Update(float gameTime, Map map, ParticleManager pMan, Character[] c)
        {

            // Gravity builds up in trajectory.Y on each update, so the fall speeds up over time.
            if (Gravity) trajectory.Y += Game1.FrameTime * Game1.Gravity;

            base.Update(gameTime, map, pMan, c);
        }

        /// <summary>
        /// Resets this particle for reuse
        /// </summary>
        /// <param name="loc">Locaton</param>
        /// <param name="traj">Trajectory</param>
        public override void Reset(Vector2 loc, float r, float g, float b, float a, float MaxSize, float Frame, Vector2 MinTraj, Vector2 MaxTraj, bool gravity)
        {
            maxSize = MaxSize;
            TFrame = Frame;
            maxTraj = MaxTraj;
            minTraj = MinTraj;
            Gravity = gravity;

            Exists = true;

            //Required
            location = loc;

            // Rerolls trajectory and size from the new ranges just as the constructor does; Icon
            // keeps its first roll.
            trajectory = new Vector2(Rand.GetRandomFloat(minTraj.X, maxTraj.X), Rand.GetRandomFloat(minTraj.Y, maxTraj.Y));

            size = Rand.GetRandomFloat(0.1f, maxSize);

            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;

            frame = TFrame;

            startSize = size;

            return; //Required
        }

    }
}
