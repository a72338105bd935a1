/*
 * Exception type that carries an optional message and adds no data or behaviour of its own.
 */
using System;

namespace TableValidator.Exceptions
{
    class DSPSException : System.Exception
    {
        public DSPSException(string message)
            : base(message)
        {

        }

        public DSPSException()
        {
        }
    }
}
