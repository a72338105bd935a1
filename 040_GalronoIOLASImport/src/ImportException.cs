/*
 * Signals import failures; its constructors are internal, so it is created only within this
 * assembly, with a message and an optional inner exception.
 */
using System;

namespace Galrono.IO.LASImport
{
    public class ImportException : SystemException
    {
        #region Construstor(s)

        internal ImportException(string message)
            : base(message)
        { }

        internal ImportException(string message, Exception ex)
            : base(message, ex)
        { }

        internal ImportException() { }

        #endregion
    }
}
