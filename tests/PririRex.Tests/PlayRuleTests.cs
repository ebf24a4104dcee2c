/*
 * Drives the shared game through the fixture to check four play rules: finishing level 20 sets
 * Game1.Victory, a released Piercer stops existing once it lands, a key taken with CloseEnough 2
 * goes to the second inventory and is spent on a door, and the HUD's hearts shade by HP. Changes
 * to game state go through fixture.Run, and fixture.Step runs whole frames between them. Globals
 * that a test turns on, such as Victory, are put back so later tests in the "Game" collection
 * start from the default.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PririRex;
using PririRex.CharClasses;
using PririRex.GUI;
using PririRex.ItemClasses;
using PririRex.MapClasses;
using PririRex.Particles;
using Xunit;

namespace PririRex.Tests
{
    /// <summary>
    /// Rules that gave wrong results in play: the last level's victory, the piercer's landing,
    /// player 2's pickups and the hearts.
    /// </summary>
    [Collection("Game")]
    public class PlayRuleTests
    {
        /// <summary>
        /// The one GameFixture that xUnit hands to every class in the "Game" collection, so the
        /// game and its globals carry over from test to test.
        /// </summary>
        readonly GameFixture fixture;

        public PlayRuleTests(GameFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void FinishingTheLastLevelStartsTheVictory()
        {
            fixture.Run(() =>
            {
                fixture.Game.StartSelectedLevel("guff20");
                // Entering level 20 after the 19 before it leaves these as the map change sets them.
                Game1.CurrentLevel = 20;
                Game1.LevelsCompleted = 20;
            });
            // Two frames let the freshly started level update before its goal is met.
            fixture.Step(2);
            // Making the destroyed count equal the count to destroy meets the level's goal without
            // playing it; the next frame is where the game reacts.
            fixture.Run(() => Game1.map.ThingsDestroyed = Game1.map.ThingsToDestroy);
            fixture.Step(1);
            fixture.Run(() =>
            {
                Assert.True(Game1.Victory);
                // Cleared so later tests on the shared game do not start in the victory state.
                Game1.Victory = false;
            });
        }

        [Fact]
        public void APiercerThatLandsIsRemoved()
        {
            fixture.Run(() =>
            {
                fixture.Game.StartSelectedLevel("start");
                Piercer piercer = new Piercer(Game1.map, new Vector2(900, 300));
                // Event 2 is the release that lets it fall.
                piercer.AnimationEvent(2);
                // Update needs a particle manager; this one exists only for the test.
                ParticleManager pMan = new ParticleManager(null);
                // With a fixed 1/60 s frame, the 240 updates below give the piercer four seconds
                // to fall and land.
                Game1.FrameTime = 1f / 60f;
                // The loop ends as soon as Exists goes false, and the 240 bound keeps a piercer
                // that never lands from looping forever.
                for (int i = 0; i < 240 && piercer.Exists; i++)
                    piercer.Update(new GameTime(), pMan);
                Assert.False(piercer.Exists);
            });
        }

        [Fact]
        public void AKeyPlayerTwoPicksUpOpensADoorForPlayerTwo()
        {
            fixture.Run(() =>
            {
                fixture.Game.StartSelectedLevel("start");
                Key key = new Key(Game1.map, new Vector2(600, 300));
                Game1.iManager.AddItem(key);
                key.AutoPickUp = true;
                key.CloseEnough = 2;
                // InventoryContains gives -1 when the item is absent and an index otherwise, so
                // the two asserts place the key in the second inventory only.
                key.pickupOrActivate();
                Assert.Equal(-1, Game1.iManager.InventoryContains("Key"));
                Assert.True(Game1.iManager.Inventory2Contains("Key") > -1);

                Door door = new Door(Game1.map, new Vector2(700, 300), 2);
                door.CloseEnough = 2;
                // Using the door must open it and spend the key, which leaves the second inventory
                // without it.
                door.UseItem();
                Assert.True(door.Activated);
                Assert.Equal(-1, Game1.iManager.Inventory2Contains("Key"));
            });
        }

        [Fact]
        public void TheHeartsFillAsFarAsTheHitPoints()
        {
            fixture.Run(() => fixture.Game.StartSelectedLevel("start"));
            // Past the fade-in, which the HUD draws over everything.
            fixture.Step(90);
            fixture.Run(() =>
            {
                GraphicsDevice device = fixture.Game.GraphicsDevice;
                Texture2D sprites = fixture.Game.Content.Load<Texture2D>("gfx/sprites");
                Character[] c = Game1.Characters;
                // Half of the maximum: 50 of 100 fills two and a half of the five hearts.
                c[0].MHP = 100;
                c[0].HP = 50;
                HUD hud = new HUD(new SpriteBatch(device), sprites,
                    fixture.Game.Content.Load<Texture2D>("gfx/1x1"),
                    fixture.Game.Content.Load<Texture2D>("gfx/AlphabetTex"), c, Game1.map);

                // Same size as the pixel array below, so a pixel at (x, y) is at index y * 1280 +
                // x.
                RenderTarget2D target = new RenderTarget2D(device, 1280, 720);
                device.SetRenderTarget(target);
                device.Clear(Color.Black);
                hud.Draw();
                // The target has to be unbound before GetData can read it back.
                device.SetRenderTarget(null);
                Color[] pixels = new Color[1280 * 720];
                target.GetData(pixels);
                target.Dispose();

                // Five hearts from x 96, 32 apart: half the hit points fill two and a half.
                Color second = pixels[66 * 1280 + 128];
                // The second heart sits at 96 + 32 = 128 and is full; the fourth sits at 96 + 3 *
                // 32 = 192 and is empty.
                Color fourth = pixels[66 * 1280 + 192];
                // A full heart must be clearly redder, by more than 40, than an empty one; the
                // message shows both colours if it is not.
                Assert.True(second.R > fourth.R + 40, second + " " + fourth);
            });
        }
    }
}
