using PririRex;
using Xunit;

namespace PririRex.Tests
{
    [Collection("Game")]
    public class StartTests
    {
        readonly GameFixture fixture;

        public StartTests(GameFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void TheGameLoadsItsContentAndRunsFrames()
        {
            // The fixture has run Initialize, LoadContent (which builds the menu last of its
            // screens) and a first frame; more frames update and draw whatever screen is up.
            Assert.NotNull(Game1.Menu);
            fixture.Step(3);
        }
    }
}
