using System;

namespace Galrono.Core.MIController
{
    /// <summary>
    /// The native MITAB library failed; the message is its last error.
    /// </summary>
    [Serializable]
    public class GalronoMITabException : Exception
    {
        public GalronoMITabException(string message) : base(message) { }
    }
}
