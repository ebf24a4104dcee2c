/*
 * Using a Viewable item switches the game to display mode. Sixty real frames later, the InfoScreen
 * it opens sits at (640, 360), with its anchor at half the 400x300 size the Viewable was given,
 * unrotated and at least full scale.
 */
using Microsoft.Xna.Framework;
using PririRex;
using PririRex.DisplayClasses;
using PririRex.ItemClasses;
using Xunit;

namespace PririRex.Tests
{
    [Collection("Game")]
    public class DisplayTests
    {
        readonly GameFixture fixture;

        public DisplayTests(GameFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void UsingAViewableShowsItsPageSettledInTheMiddleOfTheScreen()
        {
            fixture.Run(() =>
            {
                fixture.Game.NewGame();
                Viewable map = new Viewable(Game1.map, Vector2.Zero, true, 0, new Vector2(400, 300));
                // The page starts its flight from this inventory spot toward the screen middle.
                map.InventoryLocation = new Vector2(265, 300);
                map.UseItem();
            });
            // Long enough to fly in, stop spinning and grow to full size.
            fixture.Step(60);

            fixture.Run(() =>
            {
                Assert.Equal(GameModes.Display, Game1.GameMode);
                DisplayItem scroll = Assert.IsType<InfoScreen>(Game1.dManager.TheCurrentItem);
                Assert.Equal(new Vector2(640, 360), scroll.Location);
                Assert.Equal(new Vector2(200, 150), scroll.Anchor);
                Assert.Equal(0f, scroll.Rotation);
                Assert.True(scroll.Scaling.X >= 1f);
            });
        }
    }
}
