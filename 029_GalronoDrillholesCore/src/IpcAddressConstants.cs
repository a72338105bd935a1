namespace Galrono.Drillholes.Core
{
    /// <summary>
    /// The address convention for inter-process communications using named pipe
    /// </summary>
    /// <example>net.pipe://pbencomdiscover/drillhole.rem64</example>
    public static class IpcAddressConstants
    {
        /// <summary>
        /// Port name of named pipe
        /// </summary>
        public const string PortName = "pbencomdiscover";

        /// <summary>
        /// Object URI of the service or client. The size of IntPtr will be appended in
        /// the end since there is dependencies to GDI+ resources, for example, icon etc.
        /// </summary>
        public const string ObjectUri = "drillhole.rem";
    }
}
