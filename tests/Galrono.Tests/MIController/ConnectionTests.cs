using Xunit;

namespace Galrono.Tests.MIController
{
    using Galrono.Core.MIController;

    public class ConnectionTests
    {
        [Fact]
        public void ConnectingWithoutTheHostFailsFatally()
        {
            // With no host running, the connection fails with a fatal error rather than returning
            // unconnected.
            var ex = Assert.Throws<GalronoFatalErrorException>(() => new GalronoConnection(true));
            Assert.StartsWith("Could not connect to MapInfo:", ex.Message);
        }
    }
}
