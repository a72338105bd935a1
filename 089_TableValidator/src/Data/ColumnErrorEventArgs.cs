/*
 * Carries a row index, a column index and an error message as event data; the constructor sets all
 * three and the properties only read them back.
 */
using System;

namespace TableValidator.Data
{
    public class ColumnErrorEventArgs : EventArgs
    {
        private Int32 _column;  
        private Int32 _row;
        private String _errorMessage;

        public Int32 Column
        {
            get
            { return this._column; }
        }

        public Int32 Row
        {
            get { return this._row; }
        }

        #region "Constructor"
        /// <summary>
        /// The argument order is row, then column, so callers must not pass them in the order the
        /// fields are declared.
        /// </summary>
        public ColumnErrorEventArgs(Int32 row, Int32 col, String errorMessage )
        {
            this._row = row;  
            this._column = col;
            this._errorMessage = errorMessage;
        }
        #endregion

        public String ErrorMessage
        {
            get { return this._errorMessage; }
        }
    }
}
