using System;
using System.Threading;
using Galrono.Drillholes.Core;
using Galrono.SingleInstance;
using Xunit;

namespace Galrono.Tests.Core
{
    public class SingleInstanceAndBrokerTests
    {
        [Fact]
        public void IsAlreadyRunning_ClaimsTheNameUntilShutDown()
        {
            // A new name each run, so no other process or earlier run already holds it.
            string name = "test" + Guid.NewGuid().ToString("N");
            Assert.False(SingleInstanceCheck.IsAlreadyRunning(name));
            // the name stays claimed by the open handle, so a second check sees a running copy
            Assert.True(SingleInstanceCheck.IsAlreadyRunning(name));
            // ShutDown releases the name. The check with a fresh name claims again, so it is shut
            // down once more.
            SingleInstanceCheck.ShutDown();
            Assert.False(SingleInstanceCheck.IsAlreadyRunning("test" + Guid.NewGuid().ToString("N")));
            SingleInstanceCheck.ShutDown();
        }

        [Fact]
        public void EventBroker_RefusesAThreadWithoutSynchronizationContext()
        {
            SynchronizationContext previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(null);
            try
            {
                // Building the broker with no SynchronizationContext throws; the previous context
                // is restored afterwards.
                Assert.Throws<Exception>(() => new DrillholeEventBroker("test"));
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }
    }
}
