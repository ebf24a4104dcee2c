/*
 * Particle is the base for short-lived sprite effects: it holds position, velocity, a countdown in
 * frame and draw flags, and subclasses set their fields in constructors and override Draw,
 * NetWrite and the one Reset overload they use. Update moves location by trajectory scaled by
 * elapsed time and clears Exists once frame drops below zero. NetWrite writes a packet type byte,
 * a particle type byte and the Background flag, then subclass fields packed into 16-bit shorts.
 * The PacketReader constructors start reading at the location, so the header bytes must already be
 * consumed when they run.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Net;
using PririRex.MapClasses;
using PririRex.CharClasses;
using PririRex.Net;

namespace PririRex.Particles
{
    public class Particle
    {
        //Flags all particle types
        public const byte PARTICLE_NONE = 0,
            PARTICLE_BLOOD = 1,
            PARTICLE_BLOOD_DUST = 2,
            PARTICLE_BULLET = 3,
            PARTICLE_FIRE = 4,
            PARTICLE_FOG = 5,
            PARTICLE_HEAT = 6,
            PARTICLE_HIT = 7,
            PARTICLE_MUZZLEFLASH = 8,
            PARTICLE_ROCKET = 9,
            PARTICLE_SHOCKWAVE = 10,
            PARTICLE_SMOKE = 11,
            PARTICLE_SPIT = 12,
            PARTICLE_FROST = 13,
            PARTICLE_SMALL_LEAF = 14,
            PARTICLE_MOTE = 15,
            PARTICLE_GOO = 16,
            PARTICLE_SNOW = 17,
            PARTICLE_BOMB = 18,
            PARTICLE_MULTI_MOTE = 19,
            PARTICLE_SPIRAL = 20,
            PARTICLE_BLASTWAVE = 21,
            PARTICLE_STAR = 22,
            PARTICLE_FAIRY_TWINKLE = 23,
            PARTICLE_THORN_SHOT = 24,
            PARTICLE_FINDER = 25,
            PARTICLE_WEBS = 26,
            PARTICLE_WEBSHOT = 27,
            PARTICLE_HITPLAYERS = 28,
            PARTICLE_SPARKLE_MOTE = 29;

        public Vector2 location;
        public Vector2 trajectory;
        public bool refract;            // refracts the world
        /// <summary>
        /// Remaining life, counted down by the elapsed time passed to Update; subclasses also use
        /// it in Draw to fade, shrink or spin.
        /// </summary>
        protected float frame;
        protected float r, g, b, a;
        protected float size;
        protected float rotation;
        public bool Recycle;
        /// <summary>
        /// Set and read by network code, not by anything here.
        /// </summary>
        public bool inQueue;         // used by nets to make sure we don't try to add particle more than once
        public byte PType;
        public bool netSend;

        protected int flag;
        protected int owner;

        public int Flag
        {
            get { return this.flag; }
            set { this.flag = value; }
        }

        public int Owner
        {
            get { return this.owner; }
            set { this.owner = value; }
        }
        public bool Exists;
        public bool Background;
        private bool additive;

        public bool Additive
        {
            get { return additive; }
            protected set { additive = value; }
        }

        /// <summary>
        /// Converts world position to screen position, e.g. location (500,300) with Game1.Scroll
        /// (100,50) draws at (400,250).
        /// </summary>
        public Vector2 GameLoction
        {
            get
            {
                return location - Game1.Scroll;
            }
        }

        public Particle()
        {
            Exists = false;
            refract = false;
        }

        /// <summary>
        /// With trajectory (20,50) and gameTime 0.5 the particle moves (10,25) and loses 0.5 of
        /// frame; a frame of exactly 0 survives until the next update pushes it negative. The base
        /// ignores map, pMan and c.
        /// </summary>
        public virtual void Update(float gameTime, Map map, ParticleManager pMan, Character[] c)
        {
            location += trajectory * gameTime;
            frame -= gameTime;
            if (frame < 0f) KillMe();
        }

        public virtual void UpdateMenuParticle(float gameTime)
        {
            location += trajectory * gameTime;
            frame -= gameTime;
            if (frame < 0f) KillMe();
        }

        public virtual void KillMe()
        {
            this.Exists = false;
        }

        public virtual void Draw(SpriteBatch sprite, Texture2D spritesTex)
        {
        }

        /// <summary>
        /// Subclasses override this to write their own type code and fields; the base writes
        /// PARTICLE_NONE and no payload.
        /// </summary>
        public virtual void NetWrite(PacketWriter writer)
        {
            writer.Write((byte)PacketType.Particle);
            writer.Write(PARTICLE_NONE);
            writer.Write(this.Background);

        }
        /// <summary>
        /// Every Reset overload is empty here, so each subclass overrides only the shape it reuses;
        /// calling any other overload leaves the particle unchanged.
        /// </summary>
        public virtual void Reset(Vector2 Location) { }

        public virtual void Reset(Vector2 loc, Vector2 traj, int owner) { }

        public virtual void Reset(Vector2 loc, Vector2 traj, float size) { }

        public virtual void Reset(Vector2 loc, bool refract, float size) { }

        public virtual void Reset(Vector2 loc, Vector2 traj, float r, float g, float b, float a, float size, int icon) { }

        public virtual void Reset(Vector2 loc, Vector2 traj, int owner, int flag) { }

        public virtual void Reset(Vector2 loc, float r, float g, float b, float a) { }

        public virtual void Reset(Vector2 Location, Vector2 traj, float size, int icon) { }

        public virtual void Reset(Vector2 loc, float r, float g, float b, float a, float MaxSize, float Frame, Vector2 MinTraj, Vector2 MaxTraj, bool gravity) { }

    }

    class SmallLeaf : Particle
    {
        /// <summary>
        /// Spin speed for this leaf, multiplied by frame in Draw.
        /// </summary>
        float rotationAdd = Rand.GetRandomFloat(1.5f, 3);

        public SmallLeaf(Vector2 loc)
        {
            this.PType = Particle.PARTICLE_SMALL_LEAF;
            this.location = loc;
            this.trajectory = new Vector2(Rand.GetRandomFloat(15f, 25f), Rand.GetRandomFloat(40f, 70f));
            this.size = Rand.GetRandomFloat(0.3f, 0.6f);
            this.Owner = -1;
            this.Exists = true;
            // Lifetime of 10π, about 31.4 time units.
            frame = (float)Math.PI * 10;
            Additive = false;
            this.rotation = Rand.GetRandomFloat(0, 6.28f);
            Recycle = true;
        }

        /// <summary>
        /// Only the location comes from the packet; trajectory, size and rotation are rolled again
        /// here, so a receiving machine's leaf differs from the sender's.
        /// </summary>
        public SmallLeaf(PacketReader reader)
        {
            this.location = new Vector2(NetPacker.ShortToBigFloat(reader.ReadInt16()), NetPacker.ShortToBigFloat(reader.ReadInt16()));
            this.trajectory = new Vector2(Rand.GetRandomFloat(15f, 25f), Rand.GetRandomFloat(40f, 70f));
            this.size = Rand.GetRandomFloat(0.3f, 0.6f);
            this.Owner = -1;
            this.Exists = true;
            frame = (float)Math.PI * 10;
            Additive = false;
            this.rotation = Rand.GetRandomFloat(0, 6.28f);
        }

        public override void NetWrite(PacketWriter writer)
        {
            writer.Write((byte)PacketType.Particle);
            writer.Write(Particle.PARTICLE_SMALL_LEAF);
            writer.Write(this.Background);
            writer.Write(NetPacker.BigFloatToShort(this.location.X));
            writer.Write(NetPacker.BigFloatToShort(this.location.Y));
        }

        public override void Draw(SpriteBatch sprite, Texture2D spritesTex)
        {
            // The angle changes as frame counts down, which makes the leaf spin; the 64x64 source
            // cell is centred by the (32,32) origin.
            sprite.Draw(spritesTex, this.GameLoction, new Rectangle(320, 64, 64, 64), Color.White, rotation + frame * rotationAdd, new Vector2(32, 32), size, SpriteEffects.None, 1f);
            // Once remaining life falls below the size (0.3 to 0.6), size follows frame down to
            // zero, so the leaf shrinks away at the end of its life; it takes effect on the next
            // draw.
            if (size > frame) size = frame;
        }

        /// <summary>
        /// Reuses a pooled leaf; rotation, rotationAdd and Additive keep their earlier values.
        /// </summary>
        public override void Reset(Vector2 loc)
        {
            location = loc;
            trajectory = new Vector2(Rand.GetRandomFloat(15f, 25f), Rand.GetRandomFloat(40f, 70f));
            size = Rand.GetRandomFloat(0.3f, 0.6f);
            this.Exists = true;
            frame = (float)Math.PI * 10;
        }
    }

    public class MuzzleFlash : Particle
    {
        public MuzzleFlash(Vector2 loc, Vector2 traj, float size)
        {
            this.PType = Particle.PARTICLE_MUZZLEFLASH;
            this.location = loc;
            this.trajectory = traj;
            this.size = size;
            this.rotation = Rand.GetRandomFloat(0, 6.28f);
            this.Exists = true;
            // Lives only 0.05 time units, so it usually shows for one or two updates.
            frame = 0.05f;
            Additive = true;
        }

        public MuzzleFlash(PacketReader reader)
        {
            this.location = new Vector2(NetPacker.ShortToBigFloat(reader.ReadInt16()), NetPacker.ShortToBigFloat(reader.ReadInt16()));
            this.trajectory = new Vector2(NetPacker.ShortToBigFloat(reader.ReadInt16()), NetPacker.ShortToBigFloat(reader.ReadInt16()));
            // Size uses the small-float packing while position and trajectory use the big-float
            // packing; this must match the order and packing in NetWrite.
            this.size = NetPacker.ShortToSmallFloat(reader.ReadInt16());
            this.rotation = Rand.GetRandomFloat(0, 6.28f);
            this.Exists = true;
            frame = 0.05f;
            Additive = true;
        }

        /// <summary>
        /// Field order here must match the PacketReader constructor: location X, Y, trajectory X,
        /// Y, then size.
        /// </summary>
        public override void NetWrite(PacketWriter writer)
        {
            writer.Write((byte)PacketType.Particle);
            writer.Write(Particle.PARTICLE_MUZZLEFLASH);
            writer.Write(this.Background);
            writer.Write(NetPacker.BigFloatToShort(this.location.X));
            writer.Write(NetPacker.BigFloatToShort(this.location.Y));
            writer.Write(NetPacker.BigFloatToShort(this.trajectory.X));
            writer.Write(NetPacker.BigFloatToShort(this.trajectory.Y));
            writer.Write(NetPacker.SmallFloatToShort(this.size));
        }

        public override void Draw(SpriteBatch sprite, Texture2D spritesTex)
        {
            // Alpha is frame*8, starting at 0.4 and fading to 0; scale is size minus frame, so a
            // size of 1 grows from 0.95 to 1 as the flash dies.
            sprite.Draw(spritesTex, this.GameLoction, new Rectangle(64, 128, 64, 64), new Color(new Vector4(1f, 0.8f, 0.6f, frame * 8)), rotation, new Vector2(32, 32), this.size - frame, SpriteEffects.None, 1f);
        }

        /// <summary>
        /// Additive stays true from the constructor and is not set again here.
        /// </summary>
        public override void Reset(Vector2 loc, Vector2 traj, float size)
        {
            this.location = loc;
            this.trajectory = traj;
            this.size = size;
            this.rotation = Rand.GetRandomFloat(0, 6.28f);
            this.Exists = true;
            frame = 0.05f;
        }
    }
}
