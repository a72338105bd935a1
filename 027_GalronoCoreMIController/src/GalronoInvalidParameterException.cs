using System;

namespace Galrono.Core.MIController
{
    /// <summary>
    /// A value handed to this library does not fit (a style clause, a column type, a layer setting).
    /// </summary>
    [Serializable]
    public class GalronoInvalidParameterException : ArgumentException
    {
        public GalronoInvalidParameterException() { }

        public GalronoInvalidParameterException(string message) : base(message) { }
    }
}
