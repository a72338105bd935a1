/*
 * Declares ODBC constants and P/Invoke entry points into odbc32.dll for allocating handles,
 * connecting with a connection string, browsing connection attributes, listing tables, fetching
 * rows and freeing handles. Under the ODBC standard, handles nest: an environment comes first,
 * then connections allocated from it, then statements from a connection, and they are released in
 * reverse order.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Data.Odbc;

namespace BraneTra.Database
{
    /// <summary>
    /// Interop functions for using MI Connections, by introspecting the ODBC parameters
    /// contained in the DSN
    /// </summary>
    public class ODBCInterop
    {
        /// <summary>
        /// Values for the fDriverCompletion argument of SQLDriverConnect; under ODBC, NOPROMPT
        /// returns an error instead of showing a dialog when the string is incomplete, while the
        /// prompting modes need a window handle in hwnd.
        /// </summary>
        public const ushort SQL_DRIVER_NOPROMPT = 0;
        public const ushort SQL_DRIVER_COMPLETE = 1;
        public const ushort SQL_DRIVER_PROMPT = 2;
        public const ushort SQL_DRIVER_COMPLETE_REQUIRED = 3;

        /// <summary>
        /// Return codes shared by the calls below; SQL_SUCCESS_WITH_INFO still counts as success,
        /// so a success test should accept both 0 and 1.
        /// </summary>
        public const short SQL_SUCCESS = 0;
        public const short SQL_SUCCESS_WITH_INFO = 1;
        public const short SQL_STILL_EXECUTING = 2;
        public const short SQL_NEED_DATA = 99;
        public const short SQL_NO_DATA = 100;
        public const short SQL_ERROR = -1;
        public const short SQL_INVALID_HANDLE = -2;

        /// <summary>
        /// Handle type codes for SQLAllocHandle and SQLFreeHandle; SQLFreeHandle declares its type
        /// as short, so these ushort values need a cast there.
        /// </summary>
        public const ushort SQL_HANDLE_ENV = 1;
        public const ushort SQL_HANDLE_DBC = 2;
        public const ushort SQL_HANDLE_STMT = 3;
        public const ushort SQL_HANDLE_DESC = 4;        

        private const short SQL_NTS = -3;  //240 LSB, 255 MSB. That's -3, for a short.
        /// <summary>
        /// Option codes for SQLFreeStmt: CLOSE ends the open cursor but keeps the statement, DROP
        /// frees it, UNBIND and RESET_PARAMS clear column and parameter bindings.
        /// </summary>
        private const int SQL_CLOSE = 0;
        private const int SQL_DROP = 1;
        private const int SQL_UNBIND = 2;
        private const int SQL_RESET_PARAMS = 3;
        /// <summary>
        /// Passed as InputHandle to SQLAllocHandle when the handle being allocated is an
        /// environment, which has no parent.
        /// </summary>
        private const int SQL_NULL_HANDLE = 0;

        #region ODBC Declarations

        [DllImport("odbc32.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern short SQLBindCol(
            System.Runtime.InteropServices.HandleRef StatementHandle,
            short ColumnNumber,
            short TargetType,
            System.Runtime.InteropServices.HandleRef TargetValue,
            IntPtr BufferLength,
            out IntPtr StrLen_or_Ind);

        /// <summary>
        /// szConnStrOut must be constructed with at least cbConnStrOutMax characters of capacity,
        /// e.g. new StringBuilder(1024) with 1024; pcbConnStrOut reports the full completed length,
        /// and a larger value means the output was cut short.
        /// </summary>
        [DllImport("odbc32.dll", CharSet = CharSet.Ansi)]
        public static extern short SQLDriverConnect(
            IntPtr hdbc, IntPtr hwnd, 
            string szConnStrIn, short cbConnStrIn,
            System.Text.StringBuilder szConnStrOut, 
            Int16 cbConnStrOutMax,
            out Int16 pcbConnStrOut, UInt16 fDriverCompletion);

        /// <summary>
        /// Allocates a connection handle within an ODBC environment.
        /// </summary>
        /// <param name="EnvironmentHandle">Environment handle.</param>
        /// <param name="ConnectionHandle">Connection handle.</param>
        /// <returns>SQL_SUCCESS or SQL_ERROR</returns>
        [DllImport("odbc32.dll")]
        private static extern short SQLAllocConnect
            (IntPtr EnvironmentHandle,
            out IntPtr ConnectionHandle);

        /// <summary>
        /// Allocates an ODBC environment and retrieves a handle to that environment.
        /// </summary>
        /// <param name="EnvironmentHandle">Environment handle.</param>
        /// <returns>SQL_SUCCESS or SQL_ERROR</returns>
        [DllImport("odbc32.dll")]
        private static extern short SQLAllocEnv(
            out IntPtr EnvironmentHandle);

        [DllImport("odbc32.dll", CharSet = CharSet.Unicode)]
        private static extern short SQLAllocHandle(
            ushort HandleType,
            int InputHandle,
            out IntPtr OutputHandle);

        /// <summary>
        /// Under ODBC 3 the environment's ODBC version attribute must be set here before any
        /// connection handle is allocated from it.
        /// </summary>
        [DllImport("odbc32.dll")]
        private static extern short SQLSetEnvAttr(
            IntPtr henv, int attribute, IntPtr valuePtr, int strLength);

        [DllImport("odbc32.dll")]
        private static extern short SQLFreeHandle(
            short hType, IntPtr handle);

        /// <summary>
        /// Browsing is iterative: SQL_NEED_DATA returns the still-missing attributes in outString,
        /// and the caller resubmits a completed inString until SQL_SUCCESS.
        /// </summary>
        [DllImport("odbc32.dll", CharSet = CharSet.Ansi)]
        private static extern short SQLBrowseConnect(
            IntPtr hconn,
            StringBuilder inString,
            short inStringLength,
            StringBuilder outString,
            short outStringLength,
            out short outLengthNeeded);

        /// <summary>
        /// A connection must be disconnected before its handle is freed.
        /// </summary>
        [DllImport("odbc32.dll", CharSet = CharSet.Ansi)]
        public static extern short SQLDisconnect(
            IntPtr ConnectionHandle);

        /// <summary>
        /// Produces a result set on the statement handle; each string argument pairs with a length,
        /// where SQL_NTS marks it as null-terminated.
        /// </summary>
        [DllImport("odbc32.dll", CharSet = CharSet.Ansi)]
        private static extern short SQLTables(IntPtr StatementHandle,
                                                string CatalogName, short NameLength1,
                                                string SchemaName, short NameLength2,
                                                string TableName, short NameLength3,
                                                string TableType, short NameLength4
                                                ) ;

        [DllImport("odbc32.dll", CharSet = CharSet.Ansi)]
        private static extern short SQLFreeStmt(
            IntPtr StatementHandle,
            ushort Option);

        [DllImport("odbc32.dll", CharSet = CharSet.Ansi)]
        private static extern short SQLFreeEnv(
            IntPtr EnvironmentHandle);

        /// <summary>
        /// Advances one row per call and returns SQL_NO_DATA (100) once the last row has been read.
        /// </summary>
        [DllImport("odbc32.dll")]
        private static extern short SQLFetch(
            IntPtr StatementHandle);
        #endregion
    }
}
