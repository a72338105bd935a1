using System;

namespace Galrono.Core.MIController
{
    /// <summary>
    /// The connection to the host could not be made; nothing can go on without it.
    /// </summary>
    [Serializable]
    public class GalronoFatalErrorException : Exception
    {
        public GalronoFatalErrorException(string message) : base(message) { }
    }
}
