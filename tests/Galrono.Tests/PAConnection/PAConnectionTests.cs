using System.Runtime.InteropServices;
using Galrono.PAConnection;
using Xunit;

namespace Galrono.Tests.PAConnection
{
    public class PAConnectionTests
    {
        // CO_E_CLASSSTRING: the viewer's ProgIds are not registered here.
        private const int NotRegistered = unchecked((int)0x800401F3);

        [Fact]
        public void InterfaceConnectorFailsWithComExceptionWhenTheViewerIsNotRegistered()
        {
            // Construction itself fails when the ProgIds are not registered.
            COMException e = Assert.Throws<COMException>(() => new PAInterfaceConnector());
            Assert.Equal(NotRegistered, e.ErrorCode);
        }

        [Fact]
        public void OldApiCreatesTheObjectsAndFailsOnConnect()
        {
            // Boundary2Feature creates both before its try block and connects inside it.
            Features features = PAConnectionOLD.CreateFeatures();
            // Creating the objects succeeds without registration; only connecting fails.
            PAApplicationOLD application = PAConnectionOLD.CreateApplication();
            Assert.NotNull(application);
            COMException e = Assert.Throws<COMException>(() => features.Connect());
            Assert.Equal(NotRegistered, e.ErrorCode);
        }
    }
}
