/*
 * Holds a nested enum of three date and time display formats.
 */
using System;

namespace TableValidator.General
{
    class Enumerators
    {
        internal enum DateTimeDisplayFormat
        {
            DateTime = 0,
            Time = 1,
            Date = 2
        }
    }
}
