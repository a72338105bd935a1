/*
 * Exception type for size constraint failures; it only passes an optional message on to the base
 * Exception.
 */
using System;
using System.Windows.Forms;

namespace TableValidator.Exceptions
{
    // Exception class for control size matter
    class SizeConstraintException : Exception  
    {
        public SizeConstraintException() : base() {}
        public SizeConstraintException(string message)
            : base(message)
        {
        }
    }
}
