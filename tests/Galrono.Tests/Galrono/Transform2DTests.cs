using Galrono;
using Xunit;

namespace Galrono.Tests.Library
{
    public class Transform2DTests
    {
        [Fact]
        public void AStepDueWestHasABearingOf270()
        {
            // Going from (5,5) to (2,5) moves only along -X, so the bearing is due west.
            Assert.Equal(270.0, Transform2D.GetRotation(5, 5, 2, 5), 6);
        }
    }
}
