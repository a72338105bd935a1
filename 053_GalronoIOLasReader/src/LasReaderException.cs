/*
 * Raised for malformed or unsupported LAS content; internal constructors mean callers can catch it
 * but only this assembly creates it.
 */
using System;
using Galrono.IO.LasReader.Properties;

namespace Galrono.IO.LasReader
{
    public class LasReaderException : SystemException
    {
        internal LasReaderException(string message) : base(message)
        {
        }

        internal LasReaderException(string message, Exception ex) : base(message, ex)
        {
        }

        internal LasReaderException() : base()
        {
        }
    }
}
