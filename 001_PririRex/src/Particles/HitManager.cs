using System;
using Microsoft.Xna.Framework;
using PririRex.CharClasses;
using PririRex.ItemClasses;
using PririRex.Audio;

namespace PririRex.Particles
{
    /// <summary>
    /// Works out what a damaging particle touches. A particle's owner is the index of the
    /// character that made it, -(MyItemRef + 1) for an item, or a ParticleSubTypes hit for the
    /// map's hazards.
    /// </summary>
    static class HitManager
    {
        /// <summary>
        /// Hurts every living character the particle is inside, except its owner and, unless
        /// Game1.FreindlyFire is on, the owner's team mates. True when it struck someone, which
        /// spends the particle.
        /// </summary>
        public static bool CheckHit(Particle p, Character[] c, ParticleManager pMan)
        {
            bool hit = false;
            Character owner = null;
            if (p.Owner >= 0 && p.Owner < c.Length) owner = c[p.Owner];

            for (int i = 0; i < c.Length; i++)
            {
                Character ch = c[i];
                if (ch == null || i == p.Owner) continue;
                if (ch.HP <= 0 || ch.DyingFrame > -1f || ch.Etheral) continue;
                if (owner != null && owner.Team == ch.Team && !Game1.FreindlyFire) continue;
                // HitPlayers leave the monsters alone.
                if (p.PType == Particle.PARTICLE_HITPLAYERS && ch.Team != 0) continue;
                if (!InCharacter(ch, p.location, Reach(p))) continue;

                ch.HP -= Damage(p);
                ch.Trajectory.X += Push(p, ch.Location) * Knockback(p);
                if (p.PType == Particle.PARTICLE_WEBSHOT) ch.Webbed = true;

                MakeBlood(p, ch.Location + new Vector2(0f, -64f), pMan);
                if (p.Owner != (int)ParticleSubTypes.QuietHit) Sound.PlayCue("Hit");
                hit = true;
            }
            return hit;
        }

        /// <summary>
        /// Knocks BreakPoints off every breakable item the particle is inside; a staged item (a
        /// smash block) steps one stage on for each hit. The map's hazards and the hits aimed at
        /// players leave items alone, and an item's own shots pass it by. True when it struck one.
        /// </summary>
        public static bool CheckItemHit(Particle p, Item[] items, ParticleManager pMan)
        {
            if (p.Owner == (int)ParticleSubTypes.Hit || p.Owner == (int)ParticleSubTypes.QuietHit) return false;
            if (p.PType == Particle.PARTICLE_HITPLAYERS) return false;

            bool hit = false;
            for (int i = 0; i < items.Length; i++)
            {
                Item item = items[i];
                if (item == null || !item.Exists || !item.OnMap || item.Etheral) continue;
                if (!item.Breakable && !item.StagedAnimation) continue;
                if (p.Owner == -(item.MyItemRef + 1)) continue;
                if (!item.InPickupBounds(p.location) &&
                    Vector2.Distance(item.MapLocation, p.location) >= Reach(p)) continue;

                if (item.Breakable) item.BreakPoints -= Damage(p);
                if (item.StagedAnimation)
                {
                    item.AnimFrame++;
                    item.AEFlag = false;
                }
                if (!item.Immovable && !item.UnYeilding)
                    item.Trajectory.X += Push(p, item.MapLocation) * Knockback(p);

                pMan.MakeBulletDust(p.location, p.trajectory);
                Sound.PlayCue("Hit");
                hit = true;
            }
            return hit;
        }

        /// <summary>
        /// A character's body, 40 pixels either side of its feet and 130 up, widened by reach.
        /// </summary>
        static bool InCharacter(Character ch, Vector2 loc, float reach)
        {
            return loc.X > ch.Location.X - 40f - reach && loc.X < ch.Location.X + 40f + reach &&
                loc.Y > ch.Location.Y - 130f - reach && loc.Y < ch.Location.Y + 10f + reach;
        }

        /// <summary>
        /// How far from its point a particle strikes: a bomb's flag is its blast reach (set by
        /// DetonateBomb); every other particle must touch.
        /// </summary>
        static float Reach(Particle p)
        {
            if (p.PType == Particle.PARTICLE_BOMB) return p.Flag;
            return 0f;
        }

        /// <summary>
        /// A hit's flag is its damage; the shots carry theirs by type.
        /// </summary>
        static int Damage(Particle p)
        {
            switch (p.PType)
            {
                case Particle.PARTICLE_HIT:
                case Particle.PARTICLE_HITPLAYERS: return p.Flag;
                case Particle.PARTICLE_BULLET: return 12;
                case Particle.PARTICLE_ROCKET: return 25;
                case Particle.PARTICLE_BOMB: return 40;
                case Particle.PARTICLE_BLASTWAVE: return 20;
                case Particle.PARTICLE_FAIRY_TWINKLE: return 8;
                case Particle.PARTICLE_SPIT:
                case Particle.PARTICLE_THORN_SHOT: return 6;
                case Particle.PARTICLE_WEBSHOT: return 2;
            }
            return 0;
        }

        static float Knockback(Particle p)
        {
            switch (p.PType)
            {
                case Particle.PARTICLE_BOMB:
                case Particle.PARTICLE_BLASTWAVE:
                case Particle.PARTICLE_ROCKET: return 600f;
                case Particle.PARTICLE_WEBSHOT: return 0f;
            }
            return 200f;
        }

        /// <summary>
        /// -1 or 1: the way the particle travels, or away from it when it stands still.
        /// </summary>
        static float Push(Particle p, Vector2 target)
        {
            if (p.trajectory.X != 0f) return Math.Sign(p.trajectory.X);
            return target.X < p.location.X ? -1f : 1f;
        }

        static void MakeBlood(Particle p, Vector2 loc, ParticleManager pMan)
        {
            for (int i = 0; i < 6; i++)
            {
                Vector2 t = new Vector2(Push(p, loc) * Rand.GetRandomFloat(50f, 400f), Rand.GetRandomFloat(-300f, 50f));
                if (pMan.recycleTotal[Particle.PARTICLE_BLOOD] > 0)
                    pMan.getRecycledParticle(Particle.PARTICLE_BLOOD, 512).Reset(loc, t, 1f, 0f, 0f, 1f, Rand.GetRandomFloat(0.1f, 0.3f), Rand.GetRandomInt(0, 4));
                else
                    pMan.AddParticle(new Blood(loc, t, 1f, 0f, 0f, 1f, Rand.GetRandomFloat(0.1f, 0.3f), Rand.GetRandomInt(0, 4)));
            }
        }
    }
}
