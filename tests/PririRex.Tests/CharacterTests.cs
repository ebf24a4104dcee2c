/*
 * Drives characters, items and particles frame by frame on a small hand-built map, except for the
 * death test, which steps the whole game until the death menu opens. Make puts a character on a
 * map, and Frames advances every character in the array and then the particles at a fixed 1/60 s
 * step, so each test can check state, location, animation and HP after a known number of frames.
 * All work goes through fixture.Run so that it runs on the game's thread. Game1's item manager is
 * shared by all tests, so a test that adds items to it removes them again.
 */
using System;
using Microsoft.Xna.Framework;
using PririRex;
using PririRex.CharClasses;
using PririRex.ItemClasses;
using PririRex.MapClasses;
using PririRex.Particles;
using Xunit;

namespace PririRex.Tests
{
    /// <summary>
    /// The shared "Game" collection gives every test the one GameFixture, so these tests run one at
    /// a time against the same Game1.
    /// </summary>
    [Collection("Game")]
    public class CharacterTests
    {
        readonly GameFixture fixture;

        public CharacterTests(GameFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// A 20x20 map whose row 10 (y 640 to 704) is solid floor.
        /// </summary>
        static Map FloorMap()
        {
            Map map = new Map();
            // Only row 10 is set, so the floor has no walls or steps unless a test adds them.
            for (int x = 0; x < 20; x++)
                map.Grid[x, 10] = 1;
            return map;
        }

        /// <summary>
        /// The map is set after construction. Frames reads the particle map from slot 0, so that
        /// slot must always be filled.
        /// </summary>
        static Character Make(Map map, Vector2 loc, int def, int id, int team)
        {
            Character c = new Character(loc, Game1.charDefs[def], id, team);
            c.map = map;
            return c;
        }

        /// <summary>
        /// Each frame updates the slots in index order and skips nulls, and every character sees
        /// the whole array. The particles then move once per frame. For example, 90 frames is 1.5 s
        /// of game time.
        /// </summary>
        static void Frames(Character[] c, ParticleManager pMan, int frames)
        {
            Game1.FrameTime = 1f / 60f;
            for (int f = 0; f < frames; f++)
            {
                for (int i = 0; i < c.Length; i++)
                    if (c[i] != null) c[i].Update(new GameTime(), pMan, c);
                pMan.UpdateParticles(Game1.FrameTime, c[0].map, c);
            }
        }

        [Fact]
        public void EachDefinitionReadsAndItsInitSetsTheCharacterUp()
        {
            fixture.Run(() =>
            {
                // Index 0 is the player, so the AI check expects no AI only there. The fairy is
                // the only one that starts in flyidle.
                string[] names = { "guff", "gnome", "fairy", "gnomefork", "gnomespade", "spidron", "faun" };
                for (int i = 0; i < names.Length; i++)
                {
                    CharDef def = new CharDef();
                    def.Path = "chars/" + names[i];
                    def.Read();
                    Assert.Equal("chars/" + names[i], def.Path);

                    // Every definition gets the same id and team, because only the init's effects
                    // are checked.
                    Character c = new Character(new Vector2(300f, 100f), def, 1, 1);
                    Assert.True(c.HP > 0 && c.HP == c.MHP, names[i]);
                    Assert.True(c.RunSpeed > 0f, names[i]);
                    // The player has no AI; every monster's init names one.
                    Assert.Equal(i != 0, c.Ai != null);
                    Assert.Equal(names[i] == "fairy" ? "flyidle" : "idle", c.AnimName);
                }
            });
        }

        [Fact]
        public void APlayerFallsToTheFloorRunsOnAHeldStickAndJumpsOnA()
        {
            fixture.Run(() =>
            {
                Character[] c = new Character[24];
                // It starts 540 px above the floor and must land within 1.5 s exactly on y 640,
                // the top of row 10.
                c[0] = Make(FloorMap(), new Vector2(300f, 100f), 0, 0, 0);
                ParticleManager pMan = new ParticleManager(null);

                Frames(c, pMan, 90);
                Assert.Equal(CharState.Grounded, c[0].State);
                Assert.Equal(640f, c[0].Location.Y);

                c[0].keyRight = true;
                // Half a second with right held must carry it more than 150 px from x 300.
                Frames(c, pMan, 30);
                Assert.Equal("run", c[0].AnimName);
                Assert.True(c[0].Location.X > 450f);
                c[0].keyRight = false;

                // Jump is held for one frame only. A third of a second later it must still be
                // airborne and at least 80 px above the floor.
                c[0].keyJump = true;
                Frames(c, pMan, 1);
                c[0].keyJump = false;
                Frames(c, pMan, 20);
                Assert.Equal(CharState.Air, c[0].State);
                Assert.True(c[0].Location.Y < 560f);

                // Another 1.5 s with no key held brings it down to idle.
                Frames(c, pMan, 90);
                Assert.Equal(CharState.Grounded, c[0].State);
                Assert.Equal("idle", c[0].AnimName);
            });
        }

        [Fact]
        public void APlayersAttackOnYHurtsTheMonsterInFront()
        {
            fixture.Run(() =>
            {
                Map map = FloorMap();
                Character[] c = new Character[24];
                c[0] = Make(map, new Vector2(300f, 640f), 0, 0, 0);
                // The gnome walks on about 10 px before the strike, which reaches 64 px ahead.
                c[1] = Make(map, new Vector2(340f, 640f), 1, 1, 1);
                ParticleManager pMan = new ParticleManager(null);
                // This first frame lets both characters settle, so the HP taken next is the
                // baseline for the strike.
                Frames(c, pMan, 1);
                int hp = c[1].HP;

                // The attack key is down for a single frame.
                c[0].keyAttack = true;
                Frames(c, pMan, 1);
                c[0].keyAttack = false;
                Assert.Equal("attack", c[0].AnimName);
                // The monster reacts to the HP it lost on its next update.
                Frames(c, pMan, 1);

                // One strike takes exactly 10 HP.
                Assert.Equal(hp - 10, c[1].HP);
                Assert.Equal("hit", c[1].AnimName);
            });
        }

        [Fact]
        public void AGnomesAiClosesOnThePlayer()
        {
            fixture.Run(() =>
            {
                Map map = FloorMap();
                Character[] c = new Character[24];
                c[0] = Make(map, new Vector2(300f, 640f), 0, 0, 0);
                c[1] = Make(map, new Vector2(500f, 640f), 1, 1, 1);
                // The gnome starts 200 px away and facing the player. After 3 s it must have
                // closed to within 100 px.
                c[1].Face = CharDir.Left;
                ParticleManager pMan = new ParticleManager(null);

                Frames(c, pMan, 180);

                Assert.True(c[1].Location.X < 400f);
            });
        }

        [Fact]
        public void APatrollingGnomeTurnsBackAtATeamMateJustAboveItsWay()
        {
            fixture.Run(() =>
            {
                Map map = FloorMap();
                Character[] c = new Character[24];
                // The player is out of the gnome's sight, so it patrols, facing left.
                c[0] = Make(map, new Vector2(100f, 640f), 0, 0, 0);
                c[1] = Make(map, new Vector2(800f, 640f), 1, 1, 1);
                c[1].Face = CharDir.Left;
                // A team-mate 80 above and 40 ahead; it is not updated, so it stays there.
                c[2] = Make(map, new Vector2(760f, 560f), 1, 2, 1);
                ParticleManager pMan = new ParticleManager(null);

                // Only the player and the patrolling gnome are updated, and no particles run.
                // Frames would also update c[2], which would then fall from its spot.
                Game1.FrameTime = 1f / 60f;
                for (int f = 0; f < 120; f++)
                {
                    c[0].Update(new GameTime(), pMan, c);
                    c[1].Update(new GameTime(), pMan, c);
                }

                // Staying right of the team-mate's x shows the gnome turned back before passing
                // under it.
                Assert.True(c[1].Location.X > 760f);
            });
        }

        [Fact]
        public void AKilledMonsterDropsTheItemItCarriesAndABone()
        {
            fixture.Run(() =>
            {
                Map map = FloorMap();
                Character[] c = new Character[24];
                c[0] = Make(map, new Vector2(300f, 640f), 0, 0, 0);
                c[1] = Make(map, new Vector2(600f, 640f), 1, 1, 1);
                // The key goes into the item cache first, and the monster is given its cache slot
                // through dropItemRef.
                Key key = new Key(map, Vector2.Zero);
                Game1.iManager.AddCacheItem(key);
                c[1].dropItem = true;
                c[1].dropItemRef = key.MyCatcheRef;
                // Each item slot is marked 1 if it is occupied before the kill, so new drops can
                // be told apart afterwards.
                int[] before = Array.ConvertAll(Game1.iManager.Items, i => i == null ? 0 : 1);

                // One frame after HP reaches 0, the monster starts dying and the key leaves the
                // cache for its own item slot. It is placed 60 px above the monster's feet.
                c[1].HP = 0;
                Frames(c, new ParticleManager(null), 1);

                Assert.Equal("dying", c[1].AnimName);
                Assert.Null(Game1.iManager.ItemCache[key.MyCatcheRef]);
                Assert.Same(key, Game1.iManager.Items[key.MyItemRef]);
                Assert.Equal(new Vector2(600f, 580f), key.MapLocation);
                int dropped = 0;
                // Every item that appeared counts as a drop. Each one is removed so that later
                // tests start with the same item slots; the two drops are the key and a bone.
                for (int i = 0; i < before.Length; i++)
                {
                    if (before[i] == 0 && Game1.iManager.Items[i] != null)
                    {
                        dropped++;
                        Game1.iManager.RemoveFromItems(i);
                    }
                }
                Assert.Equal(2, dropped);
            });
        }

        [Fact]
        public void BonesTakenAgainWhenTheirPoolWrapsAreNeverInTwoItemSlots()
        {
            fixture.Run(() =>
            {
                // Starting a level and filling the drops cache gives a bone pool to draw from.
                fixture.Game.StartSelectedLevel("start");
                Game1.iManager.PopulateMonsterDropsCache();
                int before = Array.FindAll(Game1.iManager.Items, i => i is Bone).Length;
                Game1.iManager.GenerateStandardDrop(new Vector2(600f, 600f), 1, 100);
                // The cursor is at 100, so these 50 come round to the first 50 bones, still on
                // the map.
                Game1.iManager.GenerateStandardDrop(new Vector2(600f, 600f), 1, 50);

                // The second call takes bones that are already placed, so the count rises by the
                // first 100 only, not 150.
                Assert.Equal(before + 100, Array.FindAll(Game1.iManager.Items, i => i is Bone).Length);
            });
        }

        [Fact]
        public void APlayerAtNoHpDiesAndTheDeathMenuOpensAfterTheReload()
        {
            fixture.Run(() =>
            {
                fixture.Game.NewGame(false);
                // From here the whole game loop runs. Up to 300 frames (5 s) are allowed, and the
                // loop stops as soon as the menu opens.
                Game1.character[0].HP = 0;
            });

            // About 1.4 s of game time: a second of dying, then the fade and the reload.
            for (int i = 0; i < 300 && Game1.GameMode != GameModes.Menu; i++)
                fixture.Step(1);

            fixture.Run(() =>
            {
                // The dying frame has run past 1, so the death animation played before the reload.
                Assert.True(Game1.character[0].DyingFrame > 1f);
                Assert.Equal(GameModes.Menu, Game1.GameMode);
                Assert.Equal(MenuMode.Dead, Game1.Menu.menuMode);
            });

            // The dead player's Back and Start leave the death menu up.
            fixture.Run(() =>
            {
                TestPad.Attach(fixture.Game);
                TestPad.Button(fixture.Game, 4, true);
                TestPad.Button(fixture.Game, 6, true);
                // The buttons are held during one direct DoInput call for the player and released
                // straight after.
                Game1.character[0].DoInput(0);
                TestPad.Button(fixture.Game, 4, false);
                TestPad.Button(fixture.Game, 6, false);
                Assert.Equal(GameModes.Menu, Game1.GameMode);
                Assert.Equal(MenuMode.Dead, Game1.Menu.menuMode);
            });
        }

        [Fact]
        public void APatrollingGnomeTurnsBackAtAWall()
        {
            fixture.Run(() =>
            {
                Map map = FloorMap();
                // This builds a wall three tiles high in column 15, standing on the floor row.
                for (int y = 7; y < 10; y++)
                    map.Grid[15, y] = 1;
                Character[] c = new Character[24];
                // The player is out of the gnome's sight, so it patrols.
                c[0] = Make(map, new Vector2(100f, 640f), 0, 0, 0);
                c[1] = Make(map, new Vector2(800f, 640f), 1, 1, 1);
                ParticleManager pMan = new ParticleManager(null);

                Frames(c, pMan, 120);

                // After 2 s it must face left and be short of x 850, so it has turned at the wall
                // and walked back.
                Assert.Equal(CharDir.Left, c[1].Face);
                Assert.True(c[1].Location.X < 850f);
            });
        }

        [Fact]
        public void AWalkIntoATrolleyPushesItAtAThirdOfTheRun()
        {
            fixture.Run(() =>
            {
                Map map = FloorMap();
                Character[] c = new Character[24];
                c[0] = Make(map, new Vector2(300f, 640f), 0, 0, 0);
                // The trolley stands 50 px to the player's right on the same floor. It is added to
                // the live item list, where the character's update meets it.
                Trolley trolley = new Trolley(map, new Vector2(350f, 640f), 0);
                Game1.iManager.AddItem(trolley);
                try
                {
                    ParticleManager pMan = new ParticleManager(null);
                    Frames(c, pMan, 1);

                    c[0].keyRight = true;
                    // One frame of running into it gives both the trolley's ColMove and the
                    // player's own speed 400/3, about 133.333, to three places.
                    Frames(c, pMan, 1);
                    Assert.Equal(400f / 3f, trolley.ColMove, 3);
                    Assert.Equal(400f / 3f, c[0].Trajectory.X, 3);

                    c[0].keyRight = false;
                    Frames(c, pMan, 30);
                    // With the key released, the push stops within half a second.
                    Assert.Equal(0f, trolley.ColMove);
                }
                finally
                {
                    // The trolley is removed even when an assertion fails, so it does not stay in
                    // the shared item list.
                    Game1.iManager.RemoveFromItems(trolley.MyItemRef);
                }
            });
        }

        [Fact]
        public void APlayerBittenByATrapPlantStrikesBackAndHitsIt()
        {
            fixture.Run(() =>
            {
                Map map = FloorMap();
                Character[] c = new Character[24];
                c[0] = Make(map, new Vector2(400f, 640f), 0, 0, 0);
                // The plant pins Guff to its own spot.
                TrapPlant plant = new TrapPlant(map, new Vector2(400f, 640f));
                Game1.iManager.AddItem(plant);
                try
                {
                    ParticleManager pMan = new ParticleManager(null);
                    Frames(c, pMan, 1);
                    // Taking 6 HP by hand makes the player react on the next update with the hit
                    // animation.
                    c[0].HP -= 6;
                    Frames(c, pMan, 1);
                    Assert.Equal("hit", c[0].AnimName);

                    c[0].keyAttack = true;
                    Frames(c, pMan, 1);
                    c[0].keyAttack = false;

                    Assert.Equal("attack", c[0].AnimName);
                    // A single strike from the pinned player leaves the plant at 90 break points.
                    Assert.Equal(90, plant.BreakPoints);
                }
                finally
                {
                    Game1.iManager.RemoveFromItems(plant.MyItemRef);
                }
            });
        }
    }
}
