/*
 * Runs particles through a ParticleManager of their own against the live map. The tests cover a
 * bullet hitting a monster, a bomb's blast against a flower, and spent particles taken back from
 * the manager's recycle pool before new ones are made. A probe particle that only counts its draws
 * shows which of the three draw passes (background, foreground, refraction) reaches which
 * particle.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PririRex;
using PririRex.CharClasses;
using PririRex.ItemClasses;
using PririRex.Particles;
using Xunit;

namespace PririRex.Tests
{
    [Collection("Game")]
    public class ParticleTests
    {
        readonly GameFixture fixture;

        public ParticleTests(GameFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void ABulletFiredAtAMonsterTakesItsHpAndIsSpent()
        {
            fixture.Run(() =>
            {
                ParticleManager pMan = new ParticleManager(null);
                Character[] c = new Character[24];
                // The monster's location is 10 to the right of and 50 below the bullet's start.
                // One 0.01 update, with the bullet moving 2000 to the right, is enough for the
                // hit.
                c[1] = new Character(new Vector2(1000f, 500f), Game1.charDefs[1], 1, 1);
                c[1].HP = 50;

                pMan.MakeBullet(new Vector2(990f, 450f), new Vector2(2000f, 0f), CharDir.Right, 0);
                pMan.UpdateParticles(0.01f, Game1.map, c);

                // 50 - 38: one bullet hit takes 12 HP.
                Assert.Equal(38, c[1].HP);
                // Spent at once: it already waits in the bullet pool.
                Assert.Equal(1, pMan.recycleTotal[Particle.PARTICLE_BULLET]);
            });
        }

        [Fact]
        public void ABombsExplosionBreaksAFlower()
        {
            fixture.Run(() =>
            {
                ParticleManager pMan = new ParticleManager(null);
                Flower flower = new Flower(Game1.map, new Vector2(1000f, 500f), 1);
                // The flower stands 80 left of the bomb. It goes into the game's item manager so
                // the blast can reach it, and is taken out in finally so it does not stay on the
                // shared map.
                Game1.iManager.AddItem(flower);
                try
                {
                    pMan.DetonateBomb(new Vector2(1080f, 500f), 0, 1f);
                    pMan.UpdateParticles(0.01f, Game1.map, new Character[24]);
                    // A flower starts with 14 break points here, so any fewer means the blast
                    // struck it.
                    Assert.True(flower.BreakPoints < 14);
                }
                finally
                {
                    Game1.iManager.RemoveFromItems(flower.MyItemRef);
                }
            });
        }

        [Fact]
        public void RecycledParticlesAreReusedBeforeNewOnesAreMade()
        {
            fixture.Run(() =>
            {
                ParticleManager pMan = new ParticleManager(null);
                Bullet first = new Bullet(new Vector2(100f, 100f), Vector2.Zero, 0);
                pMan.AddParticle(first);
                // A one-second update outlives the bullet, so it is spent and goes into the bullet
                // pool.
                pMan.UpdateParticles(1f, Game1.map, new Character[24]);
                Assert.False(first.Exists);
                Assert.Equal(1, pMan.recycleTotal[Particle.PARTICLE_BULLET]);

                // MakeBullet takes the pooled bullet: the same object lives again at the new
                // place, and the pool is empty again.
                pMan.MakeBullet(new Vector2(200f, 100f), Vector2.Zero, CharDir.Left, 0);

                Assert.True(first.Exists);
                Assert.Equal(new Vector2(200f, 100f), first.location);
                Assert.Equal(0, pMan.recycleTotal[Particle.PARTICLE_BULLET]);
            });
        }

        [Fact]
        public void EachDrawPassDrawsOnlyItsOwnParticles()
        {
            fixture.Run(() =>
            {
                // A real SpriteBatch, since the draw passes use one. Probe only counts its Draw
                // calls.
                ParticleManager pMan = new ParticleManager(new SpriteBatch(fixture.Game.GraphicsDevice));
                Probe back = new Probe(false), front = new Probe(false), shimmer = new Probe(true);
                // back and shimmer are added with true, front with the default. Only shimmer is
                // marked as refracting.
                pMan.AddParticle(back, true);
                pMan.AddParticle(front);
                pMan.AddParticle(shimmer, true);

                // The background pass draws only back, the non-refracting particle added with
                // true. The foreground pass then adds only front, and the refraction pass only
                // shimmer, which neither other pass drew.
                pMan.DrawParticles(null, true);
                Assert.Equal(new[] { 1, 0, 0 }, new[] { back.Drawn, front.Drawn, shimmer.Drawn });
                pMan.DrawParticles(null, false);
                Assert.Equal(new[] { 1, 1, 0 }, new[] { back.Drawn, front.Drawn, shimmer.Drawn });
                pMan.DrawRefractParticles(null);
                Assert.Equal(new[] { 1, 1, 1 }, new[] { back.Drawn, front.Drawn, shimmer.Drawn });
            });
        }

        /// <summary>
        /// A particle that only counts how often it is drawn. It is made live, with the refract
        /// flag it is given.
        /// </summary>
        class Probe : Particle
        {
            public int Drawn;

            public Probe(bool refract)
            {
                Exists = true;
                this.refract = refract;
            }

            public override void Draw(SpriteBatch sprite, Texture2D spritesTex)
            {
                Drawn++;
            }
        }
    }
}
