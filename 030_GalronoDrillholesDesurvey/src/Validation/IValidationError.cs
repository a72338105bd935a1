using System;

using Galrono.IO.Drillholes;

namespace Galrono.Drillholes.Desurvey.Validation
{
    /// <summary>
    /// The base interface that structural validation errors must use.
    /// </summary>
    /// <para>
    /// <see cref="IValidationEngine.Validate"/> is required to report
    /// an array of "structural" problems found in the drilling project.
    /// Any such structural problems must be reported through classes that
    /// implement this interface.
    /// </para>
    public interface IValidationError
    {
        /// <summary>
        /// Collar in which this error occurred.
        /// </summary>
        string Collar { get; set; }
        /// <summary>
        /// Rows in which the error occurred.
        /// </summary>
        int[] Rows { get; set; }
        /// <summary>
        /// Table in which the error occurred.
        /// </summary>
        string Table { get; set; }
        /// <summary>
        /// Boolean flag to flag the error for corrective action.
        /// </summary>
        bool Flag { get; set; }
        /// <summary>
        /// Used to hold the error specific fixed value.
        /// Example: A value to replace an invalid depth.
        /// </summary>
        object Tag { get; set; }

        /// <summary>
        /// The Name of this validation error.
        /// </summary>
        string Name { get; }
        /// <summary>
        /// True if this validation error has been fixed.
        /// </summary>
        bool Fixed { get; }

        /// <summary>
        ///	Return a query name for this error.
        /// </summary>
        /// <returns>
        /// Query name that the validation engine can use to raise queries
        /// within the MapInfo table that has the error.
        /// </returns>
        string GetQueryName();
        /// <summary>
        /// Load and show this validation error in MapInfo.
        /// </summary>
        /// <returns>True on success. False on failure.</returns>
        bool Show();
        /// <summary>
        /// Selects this validation error on the map window in MapInfo.
        /// </summary>
        /// <returns>True on success. False on failure.</returns>
        bool Select();
        /// <summary>
        /// Close this validation error.
        /// </summary>
        /// <remarks>
        /// Closes all MapInfo tables that were opened and used to show
        /// this validation error.
        /// </remarks>
        void Close();
        /// <summary>
        /// Tests if this validation error can be fixed (automatically)
        /// by calling the <see cref="Fix(MIConnection, IMapInfoDrillholeProject)"/> method.
        /// </summary>
        /// <returns>
        /// True if this validation error can be fixed. False otherwise.
        /// </returns>
        /// <remarks>
        /// This method must be called prior to calling 
        /// <see cref="Fix(MIConnection, IMapInfoDrillholeProject)"/>.
        /// If this method returns true - it also prepares the error for
        /// error fixing therefore all fixes for this error must be performed
        /// prior to calling another <see cref="CanFix"/> method.
        /// </remarks>
        bool CanFix( double tolerance );
        /// <summary>
        /// Tests if this validation error can have a previous fix underone
        /// </summary>
        /// <returns>
        /// True if this validation error can be undone
        /// False otherwise.
        /// </returns>
        bool CanUndo();
        /// <summary>
        /// Returns a text description for the fix that this 
        /// <see cref="IValidationError"/> will perform.
        /// </summary>
        /// <returns>Text description of this error's fix.</returns>
        /// <seealso cref="CanFix"/>
        /// <seealso cref="Fix(MIConnection, IMapInfoDrillholeProject)"/>
        string FixDescription( double tolerance );
        /// <summary>
        /// Fixes this validation error by updating the appropriate MapInfo
        /// table to remove the problem.
        /// </summary>
        /// <param name="mapInfo">
        /// An open connection to MapInfo in which project tables
        /// can be updated.
        /// </param>
        /// <param name="drillholeProject">
        /// The drillhole project holding file path information that is used
        /// to open a MapInfo table and update its records.
        /// </param>
        /// <returns>True on success. False on failure.</returns>
        /// <remarks>
        /// This method must be called before calling 
        /// <see cref="CanFix"/> for another error.
        /// </remarks>
        bool Fix( MIConnection mapInfo, IMapInfoDrillholeProject drillholeProject );
        /// <summary>
        /// Clears the fixed flag.
        /// </summary>
        /// <remarks>
        /// This flag can be reset using this method only.
        /// </remarks>
        void ClearFixed();

        /// <summary>
        /// A fatal error is set apart from other errors by the engine. The flag is read-only here
        /// and fixed by the error itself, so callers cannot change how serious an error is.
        /// </summary>
        bool IsFatalError { get; }
    }
}
