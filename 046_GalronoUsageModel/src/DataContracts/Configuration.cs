/*
 * Shared string constants: a service name, the service executable names with and without the .exe
 * suffix plus a vshost variant, and a local net.pipe base address.
 */
namespace Galrono.UsageModel.DataContracts
{
    public class Configuration
    {
        public const string SERVICE_NAME = "PipedReportingService";

        public const string SERVICE_EXE_NAME = "Galrono.UsageService.ClientSideService";
        public const string SERVICE_EXE = "Galrono.UsageService.ClientSideService.exe";
        public const string DEBUG_SERVICE_EXE = "Galrono.UsageService.ClientSideService.vshost.exe";

        /// <summary>
        /// Base address only; it contains no path to a particular endpoint.
        /// </summary>
        public const string PIPE_FORMAT = @"net.pipe://localhost";
    }
}
