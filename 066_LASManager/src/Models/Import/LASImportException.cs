/*
 * Exception type for LAS import failures; its constructors are internal, so only this assembly can
 * create it.
 */
using System;

namespace LASManager.Models.Import
{
    public class LASImportException : SystemException
    {
        internal LASImportException(string message)  : base(message) { }

        internal LASImportException(String message, Exception ex) : base(message, ex) { }

        internal LASImportException() { }
    }
}
