using System;
using Xunit;

namespace Belratia.Tests
{
    /// <summary>
    /// The military jobs of the domain, the arena, practice and random war (33-36) from the Player's typed lines.
    /// </summary>
    [Collection("Tables")]
    public class MilitaryTwoJobTests : IDisposable
    {
        readonly Game game = new Game();

        public void Dispose()
        {
            game.Dispose();
        }

        [Fact]
        public void Job36_TheDomainMapShowsProvincesCountiesAndCitiesWithTheirHolders()
        {
            game.EnterManor("device-lord", "Lord");
            string screen = game.Type("button GoToDomain", "wait 2", "click domain_FrameWindow/worldWindow/grid/item00000",
                "click domain_FrameWindow/provinceWindow/grid/item00000", "wait 1", "show");

            Assert.Contains("scene Domain", screen);
            Assert.Contains("worldWindow/grid/item00001/labName  label \"South\"", screen);
            Assert.Contains("provinceWindow/grid/item00000/labOwner  label \"Lord\"", screen);
            Assert.Contains("countyWindow/grid/item00000/labName  label \"North town 1-1\"", screen);
            Assert.Contains("countyWindow/grid/item00000/labOwner  label \"Lord\"", screen);
            Assert.DoesNotContain("countyWindow/grid/item00001/labOwner", screen);
        }
    }
}
