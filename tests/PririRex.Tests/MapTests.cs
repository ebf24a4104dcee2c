/*
 * Checks the shipped map data and the map script: every .pmp map reads with its script ready, the
 * torch's animated-segment definition, what the start level's script sets, where signs and gem
 * plants can be reached, a gas pickup, and how MapScriptLine parses. Tests that need the running
 * game go through fixture.Run and Step; the parsing tests build Map and MapScriptLine objects
 * directly.
 */
using System;
using System.IO;
using PririRex;
using PririRex.MapClasses;
using Xunit;

namespace PririRex.Tests
{
    [Collection("Game")]
    public class MapTests
    {
        readonly GameFixture fixture;

        public MapTests(GameFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void EveryShippedMapReadsAndItsScriptStartsAtInit()
        {
            // The maps are counted in the build output's data/maps, so adding or removing a map
            // changes the expected 22.
            string[] files = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "data", "maps"), "*.pmp");
            // start, guff1 to guff20 and arena
            Assert.Equal(22, files.Length);
            foreach (string file in files)
            {
                Map map = new Map();
                map.Path = Path.GetFileNameWithoutExtension(file);
                // An unknown command word would throw in MapScriptLine while the map is read.
                map.Read();
                // Straight after Read the script is still reading, and each map must contain a
                // Stop line.
                Assert.True(map.mapScript.IsReading, map.Path);
                Assert.Contains(map.mapScript.Lines, l => l != null && l.Command == MapComands.Stop);
            }
        }

        [Fact]
        public void AnimatedSegmentsTakeTheirFlagAndReplayFrameFromTheirOwnLines()
        {
            // data/animaps.msf gives the torch flag 4 (burning), replay frame 0 and 4 state frames.
            AnimatedMapSegment torch = new Map().AnimatedSegmentDefinitions[0];
            Assert.Equal(4, torch.Flag);
            Assert.Equal(0, torch.ReplayFrame);
        }

        [Fact]
        public void StartsScriptPlacesThePlayerNamesTheLevelAndSetsItsExit()
        {
            fixture.Run(() => fixture.Game.StartSelectedLevel("start"));
            // A single frame runs the start script to its end, which the final check confirms.
            fixture.Step(1);
            Map map = Game1.map;
            Assert.Equal("First Steps", map.Name);
            Assert.Equal("guff1", map.TransitionDestination[(int)TransitionDirection.Right]);
            Assert.Equal(300f, Game1.Characters[0].Location.X);
            Assert.Equal(2, map.ThingsToDestroy);
            Assert.False(map.mapScript.IsReading);
        }

        [Fact]
        public void SignsAndGemPlantsAreInReachOfAPlayerOnTheFloorAndTheSignStays()
        {
            // Each level is started in turn. Every sign and gem plant must be in pickup reach of a
            // player standing on the floor at its own x.
            foreach (string level in new[] { "start", "guff3", "guff13" })
            {
                fixture.Run(() => fixture.Game.StartSelectedLevel(level));
                fixture.Step(1);
                fixture.Run(() =>
                {
                    foreach (PririRex.ItemClasses.Item item in Game1.iManager.Items)
                        if (item is PririRex.ItemClasses.Reminder || item is PririRex.ItemClasses.GemPlant)
                            Assert.True(item.InPickupBounds(new Microsoft.Xna.Framework.Vector2(item.MapLocation.X, 640f)), level);
                });
            }

            // Standing by the start's sign (the player arrives beside it) keeps its panel up:
            // each touch renews it before it runs out.
            fixture.Run(() => fixture.Game.StartSelectedLevel("start"));
            // After half a second the player is beside the sign. Each of the next 30 frames must
            // still show an active info panel.
            fixture.Step(30);
            for (int f = 0; f < 30; f++)
            {
                fixture.Step(1);
                fixture.Run(() =>
                    Assert.Contains(Game1.DecorManager.InfoDecorations, d => d != null && d.Active));
            }
        }

        [Fact]
        public void TouchingOneGasGivesOneGas()
        {
            fixture.Run(() => fixture.Game.StartSelectedLevel("start"));
            fixture.Step(1);
            fixture.Run(() =>
            {
                // Zeroing the power first makes a gain of exactly 1 visible.
                Game1.Characters[0].GuffPower = 0;
                PririRex.ItemClasses.Gas gas = new PririRex.ItemClasses.Gas(Game1.map, Game1.Characters[0].Location);
                gas.CloseEnough = 1;
                gas.pickupOrActivate();
                Assert.Equal(1, Game1.Characters[0].GuffPower);
            });
        }

        [Fact]
        public void ScriptLinesReadOptionalWordsOnlyWhenGivenAndRejectUnknownCommands()
        {
            // Every optional word is given here, so the second flag and number are read too.
            MapScriptLine monster = new MapScriptLine("Monster faun 900 500 True boss True 2");
            Assert.Equal(MapComands.Monster, monster.Command);
            Assert.Equal("faun", monster.sParam[1]);
            Assert.Equal(new Microsoft.Xna.Framework.Vector2(900, 500), monster.vParam);
            Assert.True(monster.bParam2);
            Assert.Equal(2, monster.iParam2);

            // A fan flower's fourth word is its flip; other items take a number there.
            Assert.True(new MapScriptLine("AddItem fanflower 700 620 True").bParam);
            // The lower-case command word still parses, and the number comes before the flag.
            MapScriptLine shooter = new MapScriptLine("additem shootflower 1100 620 3 True");
            Assert.Equal(3, shooter.iParam);
            Assert.True(shooter.bParam);

            // An unknown command word throws ArgumentException rather than being skipped.
            Assert.Throws<ArgumentException>(() => new MapScriptLine("Teleport guff2"));
        }
    }
}
