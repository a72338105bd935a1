using System;
using System.Collections;

using Galrono.IO.Drillholes;

namespace Galrono.Drillholes.Desurvey.Validation
{
	/// <summary>
	/// Interface for classes that perform structural validation of a Drilling
	/// project. Such a validator would typically examine the project database
	/// files and raise <see cref="IValidationError"/>s for the project.
	/// </summary>
	public interface IValidationEngine
	{
		/// <summary>
        /// The drillhole project to validate.
        /// </summary>
        IMapInfoDrillholeProject DrillholeProject { get; set; }
        /// <summary>
        /// Table names to ignore when validating the drillhole project
        /// </summary>
        string[] ExcludeTables { get; set; }
        /// <summary>
        /// Collar names to ignore while validating the drillhole project
        /// </summary>
        string[] ExcludeCollars { get; set; }
        /// <summary>
        /// Stops validation on next check iteration if set to true.
        /// </summary>
        bool Abort { get; set; }
        /// <summary>
        /// Validate the collar section of the project
        /// </summary>
        bool CollarValid { get; set; }
        /// <summary>
        /// Flag duplicate collar locations
        /// </summary>
        bool CollarDuplicateLocations { get; set; }
       	/// <summary>
       	/// Flag duplicate collar names
       	/// </summary>
        bool CollarDuplicatesNames { get; set; }
       	/// <summary>
       	/// Flag collar locations with invalid surface points
       	/// </summary>
        bool CollarInvalidPoints { get; set; }
       	/// <summary>
       	/// Flag collar names with invalid characters.
       	/// </summary>
        bool CollarInvalidChars { get; set; }
        /// <summary>
        /// Flag collars with surveys that have duplicate depth values
        /// </summary>
        bool SurveyDuplicateDepthValues { get; set; }
        /// <summary>
        /// Flag survey points with dip values outside the valid range
        /// </summary>
        bool SurveyDipRange { get; set; }
        /// <summary>
        /// Flag survey points with azimuth values outside the valid range
        /// </summary>
        bool SurveyAzimuthRange { get; set; }
        /// <summary>
        /// Flag survey points with dip values that do not match the expected
        /// value
        /// </summary>
        bool SurveyDipSignMismatch { get; set; }
        /// <summary>
        /// Flag survey points with a dip change greater than the specified
        /// threshold
        /// </summary>
        bool SurveyLargeDipChanges { get; set; }
        /// <summary>
        /// The smallest dip change (in degrees) that triggers flagging
        /// </summary>
        double SurveyDipThresholdDeg { get; set; }
        /// <summary>
        /// Flag survey points with an azimuth change greater than the specified
        /// threshold
        /// </summary>
        bool SurveyLargeAzimuthChanges { get; set; }
        /// <summary>
        /// The smallest azimuth change (in degrees) that triggers flagging
        /// </summary>
        double SurveyAzimuthThresholdDeg { get; set; }
        /// <summary>
        /// Flag collars in the survey table that also don't have a collar
        /// </summary>
        bool SurveyCollarNameMismatch { get; set; }
        /// <summary>
        /// Flag array collars that don't match the last survey reading
        /// at EOH (End of Hole)
        /// </summary>
        bool SurveyCollarEOHMismatch { get; set; }
        /// <summary>
        /// Flag overlapping sample intervals
        /// </summary>
        bool AssayOverlappingSampleIntervals { get; set; }
        /// <summary>
        /// Flag sample intervals with gaps greater than the specified value
        /// </summary>
        bool AssaySampleIntervalGaps { get; set; }
        /// <summary>
        /// The size of the smallest gap (in metres) to flag
        /// </summary>
        double AssaySampleIntervalMaxGap { get; set; }
        /// <summary>
        /// Flag collars in the assay table that don't have collars
        /// </summary>
        bool AssayCollarNameMismatch { get; set; }
        /// <summary>
        /// Flag assay intervals with EOH (End of hole) values that don't
        /// match the collar (End of hole) values
        /// </summary>
        bool AssayCollarEOHMismatch { get; set; }
        /// <summary>
        /// Flag multiple records that have the same sample number (within a hole)
        /// </summary>
        bool DuplicateSampleNumbers { get; set; }
        /// <summary>
        /// Field(s) that uniquely(hopefully) identify a sample interval.
        /// This is required to allow a user to double-click on an error instance
        /// and view the record with the error.
        /// This is also used to identify which sample that needs to be deleted
        /// when a user requests the sample to be removed.
        /// </summary>
        TableField[] SampleFields { get; set; }
        /// <summary>
        /// If the validation engine returns false then this will tell you why.
        /// </summary>
        string LastError { get; }
        /// <summary>
        /// Array of validation error objects created during project validation
        /// and has not been closed by calling <see cref="CloseValidationErrors"/>.
        /// </summary>
        IValidationError[] ValidationErrors { get; }

		/// <summary>
		/// Executes a structural validation of the project.
		/// </summary>
		/// <returns>Returns False if there was some problem</returns>
		bool Validate(IProgressCallback progress);

		/// <summary>
		/// Perform validation of the drillhole project.
		/// </summary>
		/// <param name="progress">Used to report validation progress.</param>
		/// <returns>False if validation could not be completed</returns>
		bool ValidateDrillholes(IProgressCallback progress);

		/// <summary>
		/// Perform validation of the costean project.
		/// </summary>
		/// <param name="progress">Used to report validation progress.</param>
		/// <returns>False if validation could not be completed.</returns>
        bool ValidateCosteans(IProgressCallback progress);

        /// <summary>
        /// Takes the collar names and per-collar lengths found by the collar pass, so the collar
        /// check has to run first to give the assay checks a list to match names and end-of-hole
        /// depths against.
        /// </summary>
        IValidationError[] ValidateAssays(string[] collars, Hashtable collarLengths);


        /// <summary>
        /// Both outputs are filled here for the survey and assay passes to use. The non-generic
        /// Hashtable holds untyped values, so readers must cast each entry to the type the collar
        /// pass stored.
        /// </summary>
        IValidationError[] ValidateDrillholeCollar(
            out string[] collars, out Hashtable collarLengths );

        /// <summary>
        /// Expects the same collar list and length table that ValidateDrillholeCollar produced.
        /// Passing lists from another project or an earlier run would compare surveys against the
        /// wrong holes.
        /// </summary>
        IValidationError[] ValidateDrillholeSurvey(
            string[] collars, Hashtable collarLengths );

        /// <summary>
        /// Closes and releases any resources held by any instances of 
        /// <see cref="IValidationError"/> that were created and are still
        /// being held by this instance of the validation engine.
        /// </summary>
        void CloseValidationErrors();

        /// <summary>
        /// Releases Resources
        /// </summary>
        void Close();
    }

}
