using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PririRex.MapClasses;
using PririRex.CharClasses;
using PririRex.Audio;
using PririRex.Shakes;

namespace PririRex.Particles
{
    /// <summary>
    /// Holds every live particle, updates and draws them, and keeps the dead ones that can be
    /// reused in one pool per particle-type code (Particle.PARTICLE_*).
    /// </summary>
    public class ParticleManager
    {
        /// <summary>
        /// Values equal the Particle.PARTICLE_* code they stand for.
        /// </summary>
        public enum ParticleType
        {
            BOOM = Particle.PARTICLE_FIRE
        }

        // One slot per particle-type code; the codes run 0 to 29.
        const int TYPE_COUNT = 32;
        // How many idle particles of one type a pool keeps until a caller asks for another size.
        const int DEFAULT_POOL_MAX = 512;
        // AddShotsAndHits tops each shot and hit pool up to this many.
        const int SHOTS_AND_HITS = 32;

        SpriteBatch sprite;
        List<Particle> particles = new List<Particle>();
        Stack<Particle>[] recycled = new Stack<Particle>[TYPE_COUNT];
        int[] poolMax = new int[TYPE_COUNT];

        /// <summary>
        /// Idle particles waiting in each type's pool; callers ask for one only when this is above
        /// zero.
        /// </summary>
        public int[] recycleTotal = new int[TYPE_COUNT];

        /// <summary>
        /// The particles in play, for the network game to send the ones made here.
        /// </summary>
        public List<Particle> Particles
        {
            get { return particles; }
        }

        public ParticleManager(SpriteBatch sprite)
        {
            this.sprite = sprite;
            for (int i = 0; i < TYPE_COUNT; i++)
            {
                recycled[i] = new Stack<Particle>();
                poolMax[i] = DEFAULT_POOL_MAX;
            }
        }

        /// <summary>
        /// Takes an idle particle of the type out of its pool and puts it back in play; the caller
        /// Resets it, which makes it exist again. max is how many idle ones the pool may keep.
        /// </summary>
        public Particle getRecycledParticle(int type, int max)
        {
            poolMax[type] = max;
            Particle p = recycled[type].Pop();
            recycleTotal[type] = recycled[type].Count;
            // A reused particle is a new one to the network game, so it may be sent again.
            p.inQueue = false;
            particles.Add(p);
            return p;
        }

        public void AddParticle(Particle newParticle, bool background = false)
        {
            newParticle.Background = background;
            particles.Add(newParticle);
        }

        public void UpdateParticles(float frameTime, Map map, Character[] c)
        {
            // Particles added during the loop (trails, hits, blasts) are updated in the same frame.
            for (int i = 0; i < particles.Count; i++)
            {
                if (particles[i].Exists)
                    particles[i].Update(frameTime, map, this, c);
            }

            // Dead particles leave the list; the reusable ones wait in their type's pool.
            int live = 0;
            for (int i = 0; i < particles.Count; i++)
            {
                Particle p = particles[i];
                if (p.Exists)
                    particles[live++] = p;
                else if (p.Recycle && recycled[p.PType].Count < poolMax[p.PType])
                {
                    recycled[p.PType].Push(p);
                    recycleTotal[p.PType] = recycled[p.PType].Count;
                }
            }
            particles.RemoveRange(live, particles.Count - live);
        }

        /// <summary>
        /// background true draws the pass behind the characters, false the one in front.
        /// Refracting particles are left to DrawRefractParticles.
        /// </summary>
        public void DrawParticles(Texture2D spritesTex, bool background)
        {
            // Particle colours are given unpremultiplied, so the plain pass blends them that way.
            sprite.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            foreach (Particle p in particles)
            {
                if (p.Exists && !p.refract && !p.Additive && p.Background == background)
                    p.Draw(sprite, spritesTex);
            }
            sprite.End();

            sprite.Begin(SpriteSortMode.Deferred, BlendState.Additive);
            foreach (Particle p in particles)
            {
                if (p.Exists && !p.refract && p.Additive && p.Background == background)
                    p.Draw(sprite, spritesTex);
            }
            sprite.End();
        }

        /// <summary>
        /// Draws the refracting particles into the refraction target, which Game1 clears to black
        /// first; overlapping shimmer adds up.
        /// </summary>
        public void DrawRefractParticles(Texture2D spritesTex)
        {
            sprite.Begin(SpriteSortMode.Deferred, BlendState.Additive);
            foreach (Particle p in particles)
            {
                if (p.Exists && p.refract)
                    p.Draw(sprite, spritesTex);
            }
            sprite.End();
        }

        /// <summary>
        /// Drops every particle, live or pooled.
        /// </summary>
        public void Reset()
        {
            particles.Clear();
            for (int i = 0; i < TYPE_COUNT; i++)
            {
                recycled[i].Clear();
                recycleTotal[i] = 0;
                poolMax[i] = DEFAULT_POOL_MAX;
            }
        }

        /// <summary>
        /// Fills the pools of the shots and hits that fights make many of, so the first fight of a
        /// map reuses particles instead of making them.
        /// </summary>
        public void AddShotsAndHits()
        {
            while (recycled[Particle.PARTICLE_BULLET].Count < SHOTS_AND_HITS)
                Pool(new Bullet(Vector2.Zero, Vector2.Zero, -1));
            while (recycled[Particle.PARTICLE_HIT].Count < SHOTS_AND_HITS)
                Pool(new Hit(Vector2.Zero, Vector2.Zero, -1, 0));
            while (recycled[Particle.PARTICLE_HITPLAYERS].Count < SHOTS_AND_HITS)
                Pool(new HitPlayers(Vector2.Zero, Vector2.Zero, -1, 0));
            while (recycled[Particle.PARTICLE_BOMB].Count < SHOTS_AND_HITS)
                Pool(new Bomb(Vector2.Zero, Vector2.Zero, -1));
            while (recycled[Particle.PARTICLE_THORN_SHOT].Count < SHOTS_AND_HITS)
                Pool(new ThornShot(Vector2.Zero, Vector2.Zero, -1));
        }

        void Pool(Particle p)
        {
            p.Exists = false;
            recycled[p.PType].Push(p);
            recycleTotal[p.PType] = recycled[p.PType].Count;
        }

        /// <summary>
        /// A bullet with a muzzle flash; face is the side the shooter faces, which the flash
        /// drifts toward.
        /// </summary>
        public void MakeBullet(Vector2 loc, Vector2 traj, CharDir face, int owner)
        {
            if (recycleTotal[Particle.PARTICLE_BULLET] > 0)
                getRecycledParticle(Particle.PARTICLE_BULLET, DEFAULT_POOL_MAX).Reset(loc, traj, owner);
            else
                AddParticle(new Bullet(loc, traj, owner));

            AddParticle(new MuzzleFlash(loc, new Vector2(face == CharDir.Right ? 50f : -50f, 0f), Rand.GetRandomFloat(0.5f, 1f)));
        }

        /// <summary>
        /// Grey puffs and sparks thrown back off a wall that a shot struck.
        /// </summary>
        public void MakeBulletDust(Vector2 loc, Vector2 traj)
        {
            Vector2 back = Vector2.Zero;
            if (traj != Vector2.Zero) back = -Vector2.Normalize(traj);

            for (int i = 0; i < 4; i++)
            {
                Vector2 t = back * Rand.GetRandomFloat(20f, 100f) + Rand.GetRandomVector2(-40f, 40f, -60f, 10f);
                if (recycleTotal[Particle.PARTICLE_SMOKE] > 0)
                    getRecycledParticle(Particle.PARTICLE_SMOKE, DEFAULT_POOL_MAX).Reset(loc, t, 0.6f, 0.6f, 0.6f, 0.8f, Rand.GetRandomFloat(0.1f, 0.3f), Rand.GetRandomInt(0, 4));
                else
                    AddParticle(new Smoke(loc, t, 0.6f, 0.6f, 0.6f, 0.8f, Rand.GetRandomFloat(0.1f, 0.3f), Rand.GetRandomInt(0, 4)));
            }
            for (int i = 0; i < 4; i++)
            {
                Vector2 t = back * Rand.GetRandomFloat(200f, 400f) + Rand.GetRandomVector2(-150f, 150f, -150f, 150f);
                if (recycleTotal[Particle.PARTICLE_BLOOD] > 0)
                    getRecycledParticle(Particle.PARTICLE_BLOOD, DEFAULT_POOL_MAX).Reset(loc, t, 1f, 0.8f, 0.5f, 1f, Rand.GetRandomFloat(0.05f, 0.15f), 0);
                else
                    AddParticle(new Blood(loc, t, 1f, 0.8f, 0.5f, 1f, Rand.GetRandomFloat(0.05f, 0.15f), 0));
            }
        }

        /// <summary>
        /// What an explosion looks and sounds like: flame, smoke, a shock ring, heat shimmer, a
        /// screen quake and blast blur. The damage is DetonateBomb's.
        /// </summary>
        public void MakeExplosion(Vector2 loc, float mag)
        {
            for (int i = 0; i < (int)(12 * mag); i++)
            {
                Vector2 t = Rand.GetRandomVector2(-300f, 300f, -300f, 200f) * mag;
                if (recycleTotal[Particle.PARTICLE_FIRE] > 0)
                    getRecycledParticle(Particle.PARTICLE_FIRE, DEFAULT_POOL_MAX).Reset(loc, t, Rand.GetRandomFloat(0.5f, 1.5f) * mag, Rand.GetRandomInt(0, 4));
                else
                    AddParticle(new Fire(loc, t, Rand.GetRandomFloat(0.5f, 1.5f) * mag, Rand.GetRandomInt(0, 4)));
            }
            for (int i = 0; i < (int)(8 * mag); i++)
            {
                Vector2 t = Rand.GetRandomVector2(-150f, 150f, -250f, 50f) * mag;
                if (recycleTotal[Particle.PARTICLE_SMOKE] > 0)
                    getRecycledParticle(Particle.PARTICLE_SMOKE, DEFAULT_POOL_MAX).Reset(loc, t, 0.4f, 0.4f, 0.4f, 1f, Rand.GetRandomFloat(0.5f, 1f) * mag, Rand.GetRandomInt(0, 4));
                else
                    AddParticle(new Smoke(loc, t, 0.4f, 0.4f, 0.4f, 1f, Rand.GetRandomFloat(0.5f, 1f) * mag, Rand.GetRandomInt(0, 4)));
            }
            for (int i = 0; i < (int)(4 * mag); i++)
            {
                Vector2 t = Rand.GetRandomVector2(-100f, 100f, -300f, -100f);
                if (recycleTotal[Particle.PARTICLE_HEAT] > 0)
                    getRecycledParticle(Particle.PARTICLE_HEAT, DEFAULT_POOL_MAX).Reset(loc, t, Rand.GetRandomFloat(1f, 2f) * mag);
                else
                    AddParticle(new Heat(loc, t, Rand.GetRandomFloat(1f, 2f) * mag));
            }
            AddShockwaves(loc, 4f * mag);

            QuakeManager.Quake.Value = 0.5f * mag;
            QuakeManager.Blast.Centre = loc;
            QuakeManager.Blast.Magnitude = mag;
            QuakeManager.Blast.Value = mag;

            Sound.PlayCue("Explode");
        }

        void AddShockwaves(Vector2 loc, float size)
        {
            if (recycleTotal[Particle.PARTICLE_SHOCKWAVE] > 1)
            {
                getRecycledParticle(Particle.PARTICLE_SHOCKWAVE, DEFAULT_POOL_MAX).Reset(loc, true, size);
                getRecycledParticle(Particle.PARTICLE_SHOCKWAVE, DEFAULT_POOL_MAX).Reset(loc, false, size);
            }
            else
            {
                AddParticle(new Shockwave(loc, true, size));
                AddParticle(new Shockwave(loc, false, size));
            }
        }

        /// <summary>
        /// The damaging part of an explosion: a bomb where it goes off, whose flag is its reach,
        /// 120 pixels at mag 1. owner is the item or character that set it off.
        /// </summary>
        public void DetonateBomb(Vector2 loc, int owner, float mag)
        {
            Particle bomb;
            if (recycleTotal[Particle.PARTICLE_BOMB] > 0)
            {
                bomb = getRecycledParticle(Particle.PARTICLE_BOMB, DEFAULT_POOL_MAX);
                bomb.Reset(loc, Vector2.Zero, owner);
            }
            else
            {
                bomb = new Bomb(loc, Vector2.Zero, owner);
                AddParticle(bomb);
            }
            bomb.Flag = (int)(120f * mag);
        }

        /// <summary>
        /// Hell breaking out around the player once a level's flowers are all destroyed: a ring
        /// of flame and dark red spirals, shock rings and a long quake.
        /// </summary>
        public void HellArrives(Vector2 loc)
        {
            for (int i = 0; i < 48; i++)
            {
                Vector2 at = loc + Rand.GetRandomVector2(-640f, 640f, -400f, 100f);
                AddParticle(new Fire(at, Rand.GetRandomVector2(-50f, 50f, -300f, -150f), Rand.GetRandomFloat(1f, 2f), Rand.GetRandomInt(0, 4)));
            }
            for (int i = 0; i < 16; i++)
            {
                Vector2 at = loc + Rand.GetRandomVector2(-640f, 640f, -400f, 100f);
                AddParticle(new Spiral(at, Rand.GetRandomVector2(-20f, 20f, -60f, -20f), 0.8f, 0.1f, 0f, 1f, Rand.GetRandomFloat(1f, 3f), 1), true);
            }
            AddShockwaves(loc, 12f);
            QuakeManager.Quake.Value = 2f;
        }

        /// <summary>
        /// One puff of the glowing motes an item gives off; type picks the look:
        /// 1 green glow, 2 lift pad updraught, 5 fuse sparks, 13/14 fan wind right/left,
        /// 15/16 fan wind down/up, 17 finder trail, 18 explosion burst, 19 broken flower burst,
        /// 20-22 piercer glints, 23 piercer thud dust, 26-28 red/blue/yellow gem glow.
        /// </summary>
        public void AddMoteTrail(int type, Vector2 loc)
        {
            switch (type)
            {
                case 1: AddMotes(1, loc, 0.3f, 1f, 0.3f, 0.6f, 0.5f, 1f, new Vector2(-20f, -60f), new Vector2(20f, -30f), false); break;
                case 2: AddMotes(1, loc, 0.6f, 0.8f, 1f, 0.6f, 0.5f, 0.8f, new Vector2(-10f, -300f), new Vector2(10f, -150f), false); break;
                case 5: AddMotes(1, loc, 1f, 0.6f, 0.2f, 0.9f, 0.3f, 0.4f, new Vector2(-40f, -120f), new Vector2(40f, -40f), true); break;
                case 13: AddMotes(1, loc, 0.8f, 1f, 0.8f, 0.5f, 0.4f, 0.6f, new Vector2(200f, -20f), new Vector2(400f, 20f), false); break;
                case 14: AddMotes(1, loc, 0.8f, 1f, 0.8f, 0.5f, 0.4f, 0.6f, new Vector2(-400f, -20f), new Vector2(-200f, 20f), false); break;
                case 15: AddMotes(1, loc, 0.8f, 1f, 0.8f, 0.5f, 0.4f, 0.6f, new Vector2(-20f, 200f), new Vector2(20f, 400f), false); break;
                case 16: AddMotes(1, loc, 0.8f, 1f, 0.8f, 0.5f, 0.4f, 0.6f, new Vector2(-20f, -400f), new Vector2(20f, -200f), false); break;
                case 17: AddMotes(1, loc, 1f, 1f, 0.6f, 0.7f, 0.4f, 0.5f, new Vector2(-20f, -20f), new Vector2(20f, 20f), false); break;
                case 18: AddMotes(24, loc, 1f, 0.5f, 0.1f, 1f, 0.8f, 1f, new Vector2(-400f, -500f), new Vector2(400f, 100f), true); break;
                case 19: AddMotes(24, loc, 1f, 0.6f, 0.9f, 1f, 0.6f, 1.2f, new Vector2(-200f, -400f), new Vector2(200f, -50f), true); break;
                case 20: AddMotes(1, loc, 1f, 0.3f, 0.3f, 0.8f, 0.3f, 0.5f, new Vector2(-10f, -10f), new Vector2(10f, 10f), false); break;
                case 21: AddMotes(1, loc, 1f, 1f, 0.3f, 0.8f, 0.3f, 0.5f, new Vector2(-10f, -10f), new Vector2(10f, 10f), false); break;
                case 22: AddMotes(1, loc, 0.3f, 0.3f, 1f, 0.8f, 0.3f, 0.5f, new Vector2(-10f, -10f), new Vector2(10f, 10f), false); break;
                case 23: AddMotes(12, loc, 0.7f, 0.6f, 0.5f, 0.8f, 0.6f, 0.8f, new Vector2(-250f, -200f), new Vector2(250f, -20f), true); break;
                case 26: AddMotes(1, loc, 1f, 0.2f, 0.2f, 0.7f, 0.5f, 0.8f, new Vector2(-20f, -80f), new Vector2(20f, -30f), false); break;
                case 27: AddMotes(1, loc, 0.2f, 0.3f, 1f, 0.7f, 0.5f, 0.8f, new Vector2(-20f, -80f), new Vector2(20f, -30f), false); break;
                case 28: AddMotes(1, loc, 1f, 1f, 0.2f, 0.7f, 0.5f, 0.8f, new Vector2(-20f, -80f), new Vector2(20f, -30f), false); break;
            }
        }

        void AddMotes(int count, Vector2 loc, float r, float g, float b, float a, float maxSize, float frame, Vector2 minTraj, Vector2 maxTraj, bool gravity)
        {
            for (int i = 0; i < count; i++)
            {
                if (recycleTotal[Particle.PARTICLE_MULTI_MOTE] > 0)
                    getRecycledParticle(Particle.PARTICLE_MULTI_MOTE, DEFAULT_POOL_MAX).Reset(loc, r, g, b, a, maxSize, frame, minTraj, maxTraj, gravity);
                else
                    AddParticle(new MultiMote(loc, r, g, b, a, maxSize, frame, minTraj, maxTraj, gravity));
            }
        }

        /// <summary>
        /// Stars: 1 a burst where a fairy's twinkle strikes a wall, 2 the twinkle's trail, 3 the
        /// stars a flower tosses up.
        /// </summary>
        public void AddStarTrail(int type, Vector2 loc)
        {
            switch (type)
            {
                case 1: AddStars(12, loc, 1f, 1f, 0.6f, 1f, 0.6f, 0.8f, new Vector2(-300f, -300f), new Vector2(300f, 300f), true); break;
                case 2: AddStars(1, loc, 1f, 0.9f, 1f, 0.8f, 0.3f, 0.4f, new Vector2(-30f, -30f), new Vector2(30f, 30f), false); break;
                case 3: AddStars(3, loc, 1f, 1f, 0.5f, 1f, 0.5f, 1f, new Vector2(-150f, -400f), new Vector2(150f, -200f), true); break;
            }
        }

        void AddStars(int count, Vector2 loc, float r, float g, float b, float a, float maxSize, float frame, Vector2 minTraj, Vector2 maxTraj, bool gravity)
        {
            for (int i = 0; i < count; i++)
            {
                if (recycleTotal[Particle.PARTICLE_STAR] > 0)
                    getRecycledParticle(Particle.PARTICLE_STAR, DEFAULT_POOL_MAX).Reset(loc, r, g, b, a, maxSize, frame, minTraj, maxTraj, gravity);
                else
                    AddParticle(new Star(loc, r, g, b, a, maxSize, frame, minTraj, maxTraj, gravity));
            }
        }

        /// <summary>
        /// One sparkle over a coloured switch, barrier or key timer: 1 blue and 2 red buttons,
        /// 3 blue, 4 red, 5 yellow and 6 blue barriers, 7 red, 8 blue and 9 yellow key timers.
        /// </summary>
        public void AddSparkleTrail(int type, Vector2 loc)
        {
            float r = 1f, g = 1f, b = 1f;
            switch (type)
            {
                case 1: case 3: case 6: case 8: r = 0.3f; g = 0.5f; b = 1f; break;
                case 2: case 4: case 7: r = 1f; g = 0.3f; b = 0.3f; break;
                case 5: case 9: r = 1f; g = 1f; b = 0.3f; break;
            }
            // Barriers (3-6) glitter along their length, the others rise from one point.
            Vector2 min = new Vector2(-30f, -60f), max = new Vector2(30f, -10f);
            Vector2 at = loc;
            if (type >= 3 && type <= 6)
            {
                at += type == 3 ? Rand.GetRandomVector2(-64f, 64f, -8f, 8f) : Rand.GetRandomVector2(-8f, 8f, -64f, 64f);
                min = new Vector2(-10f, -10f);
                max = new Vector2(10f, 10f);
            }
            if (recycleTotal[Particle.PARTICLE_SPARKLE_MOTE] > 0)
                getRecycledParticle(Particle.PARTICLE_SPARKLE_MOTE, DEFAULT_POOL_MAX).Reset(at, r, g, b, 0.8f, 0.4f, 0.8f, min, max, false);
            else
                AddParticle(new SparkleMote(at, r, g, b, 0.8f, 0.4f, 0.8f, min, max, false));
        }
    }
}
