using System;

namespace Galrono.Core.MIController
{
    /// <summary>
    /// The call does not apply to the object as it is (e.g. a font property of a bitmap symbol).
    /// </summary>
    [Serializable]
    public class GalronoInvalidOperationException : InvalidOperationException
    {
        public GalronoInvalidOperationException() { }

        public GalronoInvalidOperationException(string message) : base(message) { }
    }
}
