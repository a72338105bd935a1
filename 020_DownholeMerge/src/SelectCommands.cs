/*
 * Bundles four commands created from one connection so they can be passed around and disposed
 * together. No command text or parameters are set here, so callers must configure each command
 * before running it.
 */
using System;
using System.Data.Common;

namespace DownholeMerge
{
    /// <summary>
    /// A packaging class to wrap some command objects
    /// </summary>
    public class SelectCommands : IDisposable
    {

        #region Fields (4)

        public DbCommand SelectCOUNTCommand;
        public DbCommand SelectEqualCommand;
        public DbCommand SelectGELECommand;
        public DbCommand SelectGTLTCommand;
        #endregion Fields

        #region  Construction
        /// <summary>
        /// A packaging class to wrap some command object
        /// </summary>
        public SelectCommands(DbConnection connection)
        {
            // All four commands share the caller's connection, and a null connection throws on the
            // first CreateCommand.
            SelectEqualCommand = connection.CreateCommand();
            SelectGELECommand = connection.CreateCommand();
            SelectGTLTCommand = connection.CreateCommand();
            SelectCOUNTCommand = connection.CreateCommand();
        }
        #endregion

        #region" Public Methods"
        /// <summary>
        /// Disposes only the commands; the connection stays open and remains the caller's to close.
        /// </summary>
        public void Dispose()
        {
            SelectEqualCommand.Dispose();
            SelectGELECommand.Dispose();
            SelectGTLTCommand.Dispose();
            SelectCOUNTCommand.Dispose();
        }
        #endregion
    }
}
