/*
 * Checks a drillhole project's collar, survey and assay tables through a database connection and
 * gathers every problem found as an IValidationError. The collar pass runs first and returns two
 * things: the kept collar names in row order and a map from collar name to end-of-hole length. The
 * survey and assay passes use that list and map, querying their tables one collar at a time
 * through QueryEnumerator and running per-hole checks on each result. Boolean switches and
 * thresholds set through properties choose which checks run, and the top-level methods collect the
 * results in one shared error list that CloseValidationErrors closes and empties at the start of
 * each run. AutoFixErrors later asks each error to repair itself, and RunProjectValidation starts
 * a separate validation executable.
 */
using System;
using System.IO;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Galrono.Core.Geometry;
using Galrono.IO;
using Galrono.IO.Drillholes;

namespace Galrono.Drillholes.Desurvey.Validation
{
	/// <summary>
	/// Holds the check switches and thresholds, the connection and project every pass reads, and
	/// the shared error list filled by Validate, ValidateDrillholes and ValidateCosteans.
	/// </summary>
	public class ValidationEngine : IValidationEngine
	{
		/// <summary>
		/// The validation methods dereference this without a null check, so it must be set before
		/// any of them runs.
		/// </summary>
		public IMapInfoDrillholeProject DrillholeProject
		{
			get { return _drillholeProject; }
			set { _drillholeProject = value; }
		}

		/// <summary>
		/// Every query in this class goes through this connection; Close disposes it and sets it to
		/// null.
		/// </summary>
		public DbConnection Connection
		{
			get { return _connection; }
			set { _connection = value; }
		}

		/// <summary>
		/// Holds the message of the exception caught by the last top-level validation call, and is
		/// reset to empty at the start of each.
		/// </summary>
		public string LastError
		{
			get { return _lastError; }
		}

		public bool Abort
		{
			get { return _abort; }
			set { _abort = value; }
		}

		/// <summary>
		/// Survey and assay tables whose names appear here are skipped whole, matched by exact
		/// MapInfo table name.
		/// </summary>
		public string[] ExcludeTables
		{
			get { return _excludeTables; }
			set { _excludeTables = value; }
		}

		/// <summary>
		/// Collars named here are left out of the collar list, so no survey or assay query is built
		/// for them; rowID still counts their rows.
		/// </summary>
		public string[] ExcludeCollars
		{
			get { return _excludeCollars; }
			set { _excludeCollars = value; }
		}

		// Drillhole collar
		public bool CollarValid
		{
			// Turns on the null, zero and non-numeric checks on X, Y and length in both collar
			// passes.
			get { return _collarValid; }
			set { _collarValid = value; }
		}

		public bool CollarDuplicateLocations
		{
			// Flags a collar lying within 0.01 units of an earlier one in the same table.
			get { return _collarDuplicateLocations; }
			set { _collarDuplicateLocations = value; }
		}

		public bool CollarInvalidPoints
		{
			// Compares the X and Y columns with the point object stored on the same MapInfo row.
			get { return _collarInvalidPoints; }
			set { _collarInvalidPoints = value; }
		}

		public bool CollarInvalidChars
		{
			// Applies to drillhole collars only; the costean pass checks special characters
			// whatever this holds.
			get { return _collarInvalidChars; }
			set { _collarInvalidChars = value; }
		}

		public bool CollarDuplicatesNames
		{
			// Also turns on the check for names shared between the drillhole and costean collar
			// tables in Validate.
			get { return _collarDuplicateNames; }
			set { _collarDuplicateNames = value; }
		}

		// Drillhole survey
		public bool SurveyDuplicateDepthValues
		{
			// Used by the drillhole survey pass only; the costean survey pass has no
			// duplicate-depth check.
			get { return _surveyDuplicateDepthValues; }
			set { _surveyDuplicateDepthValues = value; }
		}

		public bool SurveyDipRange
		{
			// The range is -90 to 90 inclusive, checked on the collar dip column and on each
			// survey row.
			get { return _surveyDipRange; }
			set { _surveyDipRange = value; }
		}

		public bool SurveyAzimuthRange
		{
			// The range is 0 to 360 inclusive, checked on the collar azimuth or bearing and on
			// each survey row.
			get { return _surveyAzimuthRange; }
			set { _surveyAzimuthRange = value; }
		}

		public bool SurveyDipSignMismatch
		{
			// Compares Math.Sign of each dip with the sign chosen from IsNegativeDipDown; a dip of
			// exactly zero has sign 0 and is always reported.
			get { return _surveyDipSignMismatch; }
			set { _surveyDipSignMismatch = value; }
		}

		public bool SurveyLargeDipChanges
		{
			// Compares each pair of consecutive survey rows in depth order against
			// SurveyDipThresholdDeg.
			get { return _surveyLargeDipChanges; }
			set { _surveyLargeDipChanges = value; }
		}

		public double SurveyDipThresholdDeg
		{
			// Defaults to 5 degrees; only a change strictly greater than this is reported.
			get { return _surveyDipThresholdDeg; }
			set { _surveyDipThresholdDeg = value; }
		}

		public bool SurveyLargeAzimuthChanges
		{
			// Compares each pair of consecutive survey rows against SurveyAzimuthThresholdDeg,
			// measuring the change the short way round north.
			get { return _surveyLargeAzimuthChanges; }
			set { _surveyLargeAzimuthChanges = value; }
		}

		public double SurveyAzimuthThresholdDeg
		{
			// Defaults to 5 degrees; only a change strictly greater than this is reported.
			get { return _surveyAzimuthThresholdDeg; }
			set { _surveyAzimuthThresholdDeg = value; }
		}

		public bool SurveyCollarNameMismatch
		{
			// Reports a collar with no survey rows and survey rows that name collars missing from
			// the collar list.
			get { return _surveyCollarNameMismatch; }
			set { _surveyCollarNameMismatch = value; }
		}

		public bool SurveyCollarEOHMismatch
		{
			// Besides the survey check, this makes the drillhole collar pass record lengths when
			// the project maps a length field.
			get { return _surveyCollarEOHMismatch; }
			set { _surveyCollarEOHMismatch = value; }
		}

		// Drillhole assays
		public bool AssayOverlappingSampleIntervals
		{
			// Reports intervals whose from-depth exceeds their to-depth, and intervals that start
			// before the previous one ends.
			get { return _assayOverlappingSampleIntervals; }
			set { _assayOverlappingSampleIntervals = value; }
		}

		public bool AssaySampleIntervalGaps
		{
			// Reports a gap between consecutive intervals wider than AssaySampleIntervalMaxGap.
			get { return _assaySampleIntervalGaps; }
			set { _assaySampleIntervalGaps = value; }
		}

		public double AssaySampleIntervalMaxGap
		{
			// Defaults to 0, so any positive gap between intervals is reported.
			get { return _assaySampleIntervalMaxGap; }
			set { _assaySampleIntervalMaxGap = value; }
		}

		public bool AssayCollarNameMismatch
		{
			// Reports collars with no rows in an assay table and assay rows whose collar is
			// missing from the list.
			get { return _assayCollarNameMismatch; }
			set { _assayCollarNameMismatch = value; }
		}

		public bool AssayCollarEOHMismatch
		{
			// Also makes both collar passes record lengths; for costeans this flag alone decides
			// whether lengths are kept.
			get { return _assayCollarEOHMismatch; }
			set { _assayCollarEOHMismatch = value; }
		}

		// Assay sample number duplicates
		public bool DuplicateSampleNumbers
		{
			// Runs only when SampleFields is set, and only on the fields whose Table matches an
			// assay table being checked.
			get { return _duplicateSampleNumbers; }
			set { _duplicateSampleNumbers = value; }
		}

		public TableField[] SampleFields
		{
			// Each entry pairs a table name with a field name; entries for tables that are not
			// assay tables are never queried.
			get { return _sampleFields; }
			set { _sampleFields = value; }
		}

		public IValidationError[] ValidationErrors
		{
			// Returns a fresh array each call, but it holds the same error objects as the list,
			// which CloseValidationErrors closes.
			get { return _validationErrors.ToArray(); }
		}


		///////////////////////////////////////////////////////////
		#region Static methods

		public static Process RunProjectValidation(string projectName, bool triggerImport, EventHandler callbackWhenComplete = null)
		{
			// Exited is raised only while EnableRaisingEvents is true, so it is switched on only
			// when a callback is given.
			Process process = new Process();
			process.EnableRaisingEvents = false;

			process.StartInfo.FileName = Path.Combine(MIConnection.Instance.GetDiscoverProgramDirectory(),
				"DrillholeValidation.exe");

			// For project "A" with triggerImport set, the arguments become -project "A"
			// -triggerImport; with no project name they start with a space.
			System.Text.StringBuilder sbCommandlineArgs = new System.Text.StringBuilder();
			if (!string.IsNullOrEmpty(projectName))
			{
				sbCommandlineArgs.AppendFormat("-project \"{0}\"", projectName);
			}
			if (triggerImport)
			{
				sbCommandlineArgs.AppendFormat(" -triggerImport", projectName);
			}
			process.StartInfo.Arguments = sbCommandlineArgs.ToString();

			if (callbackWhenComplete != null)
			{
				process.Exited += callbackWhenComplete;
				process.EnableRaisingEvents = true;
			}

			// Process.Start returns false when no new process was started, and the caller then
			// gets null instead of a Process.
			if (process.Start())
			{
				return process;
			}
			else
			{
				return null;
			}
		}

		#endregion


		///////////////////////////////////////////////////////////
		#region Constructors

		public ValidationEngine()
		{
		}

		/// <summary>
		/// The connection and project can also be set later through the properties before any
		/// validation runs.
		/// </summary>
		public ValidationEngine(DbConnection connection, IMapInfoDrillholeProject drillholeProject)
		{
			_connection = connection;
			_drillholeProject = drillholeProject;
		}

		#endregion


		///////////////////////////////////////////////////////////
		#region Validation

		public bool Validate(IProgressCallback progress)
		{
			// Runs the drillhole collar, drillhole survey, costean collar and costean survey
			// passes, then all assay tables, in that order, because later passes need the collar
			// names and lengths the collar passes return.
			bool bSuccess = true;
			// Progress total: two steps for each collar table present plus one per assay table;
			// with both collar tables and three assay tables, step is 2 + 2 + 3 = 7.
			int step = 0;
			IMapInfoDrillholeProject drillholeProject = this.DrillholeProject;
			int numberOfAssayTables = drillholeProject.AssayTables.Length;
			IProgressCallback progressGroup = null;
			_lastError = string.Empty;

			// Set the step for collars and surveys
			if (drillholeProject.DrillholeCollarTable != null)
			{
				step += 2;
			}
			if (drillholeProject.CosteanCollarTable != null)
			{
				step += 2;
			}
			step += numberOfAssayTables;

			// Closes and drops the previous run's errors before anything is added, so
			// ValidationErrors only ever shows one run's results.
			CloseValidationErrors();
			try
			{
				// Merges both tables' name-to-length maps for the assay pass; when a name is in
				// both tables, the drillhole length is kept.
				Hashtable collarLengths = new Hashtable();
				List<string> collars = new List<string>();

				if (progress != null)
				{
					// A group is created under the caller's progress, but aborting is read from
					// the caller's progress itself.
					progressGroup = progress.CreateProgressGroup();
					progressGroup.Begin(0, step);
				}

				if (bSuccess)
				{
					if (drillholeProject.DrillholeCollarTable != null)
					{
						Hashtable locations = null;
						string[] drillholeCollars = null;

						// Drillhole Collar
						if (bSuccess) _validationErrors.AddRange(ValidateDrillholeCollar(out drillholeCollars, out locations));
						// Abort is checked after each step; once bSuccess is false, later steps
						// are skipped and the method returns false.
						if (progressGroup != null)
						{
							progressGroup.Increment(1);
							if (progress.IsAborting) bSuccess = false;
						}

						// Drillhole Survey
						if (bSuccess) _validationErrors.AddRange(ValidateDrillholeSurvey(drillholeCollars, locations));
						if (progressGroup != null)
						{
							progressGroup.Increment(1);
							if (progress.IsAborting) bSuccess = false;
						}

						// The out arrays are always assigned when the collar pass returns, but the
						// length map is null when no end-of-hole check needs it.
						if (drillholeCollars != null)
						{
							collars.AddRange(drillholeCollars);
						}
						if (locations != null)
						{
							foreach (object key in locations.Keys)
							{
								// Plain Add cannot clash here, because the drillhole map holds
								// each name once and collarLengths is still empty.
								collarLengths.Add(key, locations[key]);
							}
						}
					}

					if (bSuccess && drillholeProject.CosteanCollarTable != null)
					{
						Hashtable locations = null;
						string[] costeanCollars = null;

						// Costean collar
						if (bSuccess) _validationErrors.AddRange(ValidateCosteanCollar(out costeanCollars, out locations));
						if (progressGroup != null)
						{
							progressGroup.Increment(1);
							if (progress.IsAborting) bSuccess = false;
						}

						// Costean Survey
						if (bSuccess) _validationErrors.AddRange(ValidateCosteanSurvey(costeanCollars, locations));
						if (progressGroup != null)
						{
							progressGroup.Increment(1);
							if (progress.IsAborting) bSuccess = false;
						}

						// Check for duplicate collar names between the drillhole and costean tables
						if (_collarDuplicateNames && drillholeProject.DrillholeCollarTable != null)
						{
							// At this point collars holds only the drillhole names, because the
							// costean names are appended just below.
							_validationErrors.AddRange(CheckDrillholeCosteanCollarDuplicates(
								drillholeProject.DrillholeCollarTable.Name, collars.ToArray(),
								drillholeProject.CosteanCollarTable.Name, costeanCollars));
						}

						if (costeanCollars != null)
						{
							collars.AddRange(costeanCollars);
						}
						if (locations != null)
						{
							foreach (object key in locations.Keys)
							{
								// Skips names already taken from the drillhole map, which also
								// keeps Add from throwing on a shared name.
								if (!collarLengths.ContainsKey(key))
								{
									collarLengths.Add(key, locations[key]);
								}
							}
						}
					}

					// Assays
					if (bSuccess && numberOfAssayTables > 0)
					{
						// The bar moves one step before the assay pass and numberOfAssayTables - 1
						// after it, because ValidateAssays covers every assay table in one call.
						if (progressGroup != null)
						{
							progressGroup.Increment(1);
							if (progress.IsAborting) bSuccess = false;
						}
						_validationErrors.AddRange(ValidateAssays(collars.ToArray(), collarLengths));

						if (progressGroup != null)
						{
							progressGroup.Increment(numberOfAssayTables - 1);
							if (progress.IsAborting) bSuccess = false;
						}
					}
				}

			}
			catch (Exception e)
			{
				// Errors found before the exception stay in the list; the message is kept for
				// callers in LastError.
				_lastError = e.Message;
				bSuccess = false;
			}
			finally
			{
				if (progressGroup != null)
				{
					progressGroup.End();
				}
			}

			// False means either that errors were found or that the run was aborted or failed;
			// LastError and ValidationErrors tell these apart.
			if (!bSuccess || _validationErrors.Count > 0)
			{
				return false;
			}
			else
			{
				return true;
			}
		}

		/// <summary>
		/// Runs the drillhole collar, survey and assay passes against the drillhole collar names
		/// only, with progress stepped 1 to 4; when the project has no drillhole collar table it
		/// returns true and leaves earlier errors in place.
		/// </summary>
		public bool ValidateDrillholes(IProgressCallback progress)
		{
			bool bSuccess = true;
			IMapInfoDrillholeProject drillholeProject = this.DrillholeProject;
			_lastError = string.Empty;

			try
			{
				if (drillholeProject.DrillholeCollarTable != null)
				{
					Hashtable locations = null;
					CloseValidationErrors();

					if (progress != null)
					{
						progress.Begin(0, 4);
					}

					// Drillhole Collar
					if (progress != null)
					{
						progress.StepTo(1);
					}
					string[] collars;
					_validationErrors.AddRange(ValidateDrillholeCollar(out collars, out locations));

					// Drillhole Survey
					if (progress != null)
					{
						progress.StepTo(2);
					}
					_validationErrors.AddRange(ValidateDrillholeSurvey(collars, locations));

					// Assays
					if (progress != null)
					{
						progress.StepTo(3);
					}
					// The length map given to the assay pass is null unless an end-of-hole check
					// set it up, and then the assay end-of-hole check is skipped.
					_validationErrors.AddRange(ValidateAssays(collars, locations));

					if (progress != null)
					{
						progress.StepTo(4);
					}

					if (_validationErrors.Count > 0)
					{
						bSuccess = false;
					}
					else
					{
						bSuccess = true;
					}
				}
			}
			catch (Exception e)
			{
				_lastError = e.Message;
				bSuccess = false;
			}
			finally
			{
				if (progress != null)
				{
					progress.End();
				}
			}

			return bSuccess;
		}

		/// <summary>
		/// Reads the whole collar query in one forward pass and runs the enabled per-row checks,
		/// using columns by position: 1 name, 2 X, 3 Y, 5 dip, 6 azimuth and 7 length. It returns
		/// the kept names in row order, and a name-to-length map when end-of-hole checks need one,
		/// otherwise null. rowID counts every row read, excluded ones too, and is what errors
		/// report.
		/// </summary>
		public IValidationError[] ValidateDrillholeCollar(out string[] collars, out Hashtable collarLengths)
		{
			List<IValidationError> errors = new List<IValidationError>();
			IMapInfoDrillholeProject drillholeProject = this.DrillholeProject;
			object collarX = null, collarY = null;
			List<Point2D> samePoints = new List<Point2D>();
			// Created before the early return so that a project without a collar table yields an
			// empty map rather than an unassigned out value.
			collarLengths = new Hashtable();

			if (drillholeProject.DrillholeCollarTable == null)
			{
				collars = new string[0];
				return errors.ToArray();
			}

			bool checkDip, checkAzimuth;
			bool checkEOHLengthMismatch;
			string miBaseTable = drillholeProject.DrillholeCollarTable.Name;
			// Lengths are recorded only when a survey or assay end-of-hole check is on and the
			// project maps a collar length field.
			if ((_surveyCollarEOHMismatch || _assayCollarEOHMismatch)
				&& drillholeProject[DrillholeCollarFields.Length] != null)
			{
				checkEOHLengthMismatch = true;
			}
			else
			{
				checkEOHLengthMismatch = false;
			}
			// Dip and azimuth checks run only when the project maps those fields.
			checkDip = !string.IsNullOrEmpty(drillholeProject[DrillholeCollarFields.Dip]);
			checkAzimuth = !string.IsNullOrEmpty(drillholeProject[DrillholeCollarFields.Azimuth]);
			int sign;
			// sign is the Math.Sign a valid dip must have: -1 when the project stores downward
			// dips as negative, +1 otherwise.
			if (drillholeProject.IsNegativeDipDown)
			{
				sign = -1;
			}
			else
			{
				sign = 1;
			}

			using (DbCommand command = _connection.CreateCommand())
			{
				int rowID = 0;
				string collar;
				List<string> collarList = new List<string>();
				command.CommandText = QueryFactory.CollarsAll();
				// With sequential access, column reads within a row should keep rising column
				// order when new checks are added.
				DbDataReader reader = command.ExecuteReader(CommandBehavior.SequentialAccess);
				try
				{
					while (reader.Read())
					{
						// The name is cast straight to string, so a null name throws here and ends
						// the whole pass, which the top-level methods report through LastError.
						collar = (string)reader[1];
						if (_excludeCollars != null && _excludeCollars.Contains(collar))
						{
							// Advancing rowID for skipped rows keeps it equal to the row's
							// position in the collar table.
							rowID++;
							continue;
						}

						collarList.Add(collar);

						// Check for special characters
						if (CollarInvalidChars)
						{
							errors.AddRange(CheckStringFieldContainsSpecialChar(miBaseTable, collar,
								DrillholeTable.TableUsage.CollarNormal, rowID));
						}

						// Get X and Y
						if (_collarDuplicateLocations || _collarValid || _collarInvalidPoints)
						{
							// X and Y are refreshed only when a check uses them; otherwise they
							// keep the null they started with.
							collarX = reader[2];
							collarY = reader[3];
						}

						// Check X and Y is not empty
						if (_collarValid)
						{
							// CheckFieldNull reports a null, a zero or a non-numeric value, each
							// as its own error kind.
							errors.AddRange(CheckFieldNull(miBaseTable, collarX, collar, rowID));
							errors.AddRange(CheckFieldNull(miBaseTable, collarY, collar, rowID));
						}

						// Check the collar exists; a collar with no numeric X or Y is left to the
						// null check.
						if (_collarInvalidPoints && collarX is double && collarY is double)
						{
							// Reads the MapInfo object on row rowID and compares its location with
							// these column values.
							errors.AddRange(CheckCollarPoints(MIConnection.Instance, miBaseTable, collar, (double)collarX, (double)collarY, rowID));
						}

						// Check for duplicate locations
						if (_collarDuplicateLocations)
						{
							// Two collars within 0.01 units of each other count as the same
							// location. The error holds the list index of the earlier point and
							// the current rowID, and these two indices are counted differently
							// once collars are excluded. A collar with no numeric X or Y keeps its
							// place in the list at NaN, which matches no point.
							Point2D location = collarX is double && collarY is double
								? new Point2D((double)collarX, (double)collarY) : new Point2D(double.NaN, double.NaN);
							// Each new point is compared with every earlier one. For example, (0,
							// 0) and (0.003, 0.004) are 0.005 apart and are flagged, but (0.03,
							// 0.04) is 0.05 away and is not.
							int col = samePoints.FindIndex((point) =>
							{
								return Math.Sqrt((point.X - location.X) * (point.X - location.X) + (point.Y - location.Y) * (point.Y - location.Y)) < 0.01;
							});

							// FindIndex returns the first match, so a third collar on the same
							// spot is paired with the first one again.
							if (col > -1)
							{
								errors.Add(new ValidationErrorDuplicateCollarLocation(miBaseTable, collar,
									new int[] { col, rowID }));
							}
							samePoints.Add(location);
						}

						// Check for negative down sign mismatch
						if (_surveyDipSignMismatch)
						{
							if (checkDip)
							{
								// Column 5 is the collar dip; this overload also reports null and
								// non-numeric dips.
								errors.AddRange(CheckForDipSign(miBaseTable, reader[5], collar, sign, rowID));
							}
						}

						// Check for dip range
						if (_surveyDipRange)
						{
							if (checkDip)
							{
								// The bounds are inclusive, so -90 and 90 pass.
								errors.AddRange(CheckFieldRange(miBaseTable, reader[5], -90.0, 90.0, collar, rowID));
							}
						}

						// Check for azimuth range
						if (_surveyAzimuthRange)
						{
							if (checkAzimuth)
							{
								errors.AddRange(CheckFieldRange(miBaseTable, reader[6], 0.0, 360.0, collar, rowID));
							}
						}

						// Check collar lengths
						if (_collarValid)
						{
							// Column 7 is the collar length, checked for null, zero and
							// non-numeric values.
							errors.AddRange(CheckFieldNull(miBaseTable, reader[7], collar, rowID));
						}

						// Check for duplicate collar names
						if (_collarDuplicateNames)
						{
							// Add a hash entry so we can look it up later to check for EOH offsets
							if (collarLengths.Contains(collar))
							{
								// IndexOf finds the first occurrence in collarList, so every later
								// repeat of a name is paired with that first one.
								int lastIndex = collarList.IndexOf(collar);
								errors.Add(new ValidationErrorDuplicateCollar(miBaseTable, collar,
									new int[] { lastIndex, rowID }));
							}
							else if (checkEOHLengthMismatch)
							{
								// A collar with no numeric length gets NaN, which the EOH checks pass
								// over. Duplicate names keep the length of the first occurrence.
								collarLengths.Add(collar, reader[7] is double ? (double)reader[7] : double.NaN);
							}
							else
							{
								// Stores NaN only to mark the name as seen for later duplicate
								// detection; the map is dropped at the end when lengths are not
								// needed.
								collarLengths.Add(collar, double.NaN);
							}
						}
						else if (checkEOHLengthMismatch && !collarLengths.Contains(collar))
						{
							collarLengths.Add(collar, reader[7] is double ? (double)reader[7] : double.NaN);
						}

						rowID++;
					}
				}
				finally
				{
					if (reader != null)
					{
						reader.Dispose();
					}
				}

				// collars keeps repeated names, so the later passes query a repeated collar once
				// per occurrence.
				collars = collarList.ToArray();
				if (!checkEOHLengthMismatch && collarLengths != null)
				{
					// A null map tells the survey and assay passes to skip their end-of-hole
					// checks.
					collarLengths = null;
				}
			}

			return errors.ToArray();
		}

		/// <summary>
		/// For each collar name, loads that collar's survey rows ordered by depth into a DataTable
		/// and runs the enabled per-hole checks on it. QueryEnumerator yields one query per name in
		/// order, so collarid indexes collars in step with the queries. Row keys come from
		/// __Key_DB.
		/// </summary>
		public IValidationError[] ValidateDrillholeSurvey(string[] collars, Hashtable collarLengths)
		{
			string collar;
			IMapInfoDrillholeProject drillholeProject = this.DrillholeProject;
			List<IValidationError> errors = new List<IValidationError>();

			if (drillholeProject.DrillholeSurveyTable != null)
			{
				// Check for an excluded table
				if (_excludeTables != null
					&& _excludeTables.Contains(drillholeProject.DrillholeSurveyTable.Name))
				{
					return errors.ToArray();
				}

				////////////////////////////
				int totalSurveys = 0, collarid = 0, numSurveys = 0;
				HashSet<string> counted = new HashSet<string>();

				// Set up
				numSurveys = DbUtilities.GetTableRowCount(_connection, "Survey");
				// Errors name the MapInfo table, while the queries use the database table Survey.
				string miBaseTable = drillholeProject.DrillholeSurveyTable.Name;
				int sign;
				if (drillholeProject.IsNegativeDipDown)
				{
					sign = -1;
				}
				else
				{
					sign = 1;
				}

				// Loop through the table the old way for speed
				using (DbCommand command = _connection.CreateCommand())
				{
					// The arguments are the table, the order-by text, the filter column, the names
					// to filter on, then the columns to select.
					foreach (string query in QueryEnumerator("Survey", "Depth_DB", "CollarID_DB",
						collars,
						"__Key_DB",
						"CollarID_DB",
						"Depth_DB",
						"Azimuth_DB",
						"Dip_DB"))
					{
						collar = collars[collarid];

						if (!string.IsNullOrEmpty(query))
						{
							command.CommandText = query;
							DbDataReader reader = command.ExecuteReader();
							try
							{
								// The DataTable takes its column names from the selected fields,
								// so the checks below look columns up by those names.
								DataTable table = new DataTable(collar);
								table.Load(reader, LoadOption.OverwriteChanges);

								if (_surveyDuplicateDepthValues)
								{
									// Both metadata values are parsed as integers and handed to
									// the error in place of row keys; int.Parse throws if the
									// stored text is not an integer.
									int indexCol = int.Parse(MIConnection.Instance.GetTableMetadata(miBaseTable,
										MapInfoDrillholeProject.MetaDataKey(DrillholeSurveyFields.HoleID)));
									int indexDepth = int.Parse(MIConnection.Instance.GetTableMetadata(miBaseTable,
										MapInfoDrillholeProject.MetaDataKey(DrillholeSurveyFields.Depth)));
									errors.AddRange(CheckDuplicateDepthValues(table, miBaseTable, "Depth_DB", collar, indexCol, indexDepth));
								}

								if (_surveyCollarNameMismatch)
								{
									errors.AddRange(CheckCollarNameMismatch(table, miBaseTable, collar,
										DrillholeTable.TableUsage.Survey));
								}

								if (_surveyCollarEOHMismatch && collarLengths != null)
								{
									// Whenever the map is non-null it has an entry for every name
									// in collars, because the collar pass adds each kept name; a
									// NaN length makes the depth comparison false, so no error is
									// raised.
									errors.AddRange(CheckCollarEOHMismatch(table, (double)collarLengths[collar], miBaseTable,
										collar, "Depth_DB", true, true));
								}

								if (_surveyDipRange)
								{
									errors.AddRange(CheckFieldRange(table, miBaseTable, collar, "Dip_DB", -90.0, 90.0));
								}

								if (_surveyAzimuthRange)
								{
									errors.AddRange(CheckFieldRange(table, miBaseTable, collar, "Azimuth_DB", 0.0, 360.0));
								}

								if (_surveyDipSignMismatch)
								{
									errors.AddRange(CheckForDipSign(table, miBaseTable, collar, "Dip_DB", sign));
								}

								if (_surveyLargeDipChanges)
								{
									errors.AddRange(CheckForLargeChangeDip(table, miBaseTable, collar, "Dip_DB", _surveyDipThresholdDeg));
								}

								if (_surveyLargeAzimuthChanges)
								{
									errors.AddRange(CheckForLargeChangeAzimuth(table, miBaseTable, collar, "Azimuth_DB",
										_surveyAzimuthThresholdDeg));
								}

								// counted makes a repeated name add its rows only once; for
								// collars A, A, B with 3 and 2 rows, totalSurveys is 3 + 2 = 5.
								totalSurveys += counted.Add(collar) ? table.Rows.Count : 0;
							}
							finally
							{
								if (reader != null)
								{
									reader.Dispose();
								}
							}
						}
						collarid++;
					}
				}

				// Fewer matched rows than table rows means some survey rows name collars outside
				// the list, so only then are the distinct names queried.
				if (_surveyCollarNameMismatch && totalSurveys < numSurveys)
				{
					errors.AddRange(CheckCollarNameAdded(_connection, "Survey", miBaseTable, "CollarID_DB", collars));
				}
			}

			return errors.ToArray();
		}

		/// <summary>
		/// Checks each non-excluded assay table in turn: per-collar queries ordered by from-depth
		/// and then to-depth, the per-hole interval and end-of-hole checks, then table-wide
		/// unknown-collar and duplicate-sample checks. The database table and the MapInfo table
		/// share the same name here.
		/// </summary>
		public IValidationError[] ValidateAssays(string[] collars, Hashtable collarLengths)
		{
			string collar;
			IMapInfoDrillholeProject drillholeProject = this.DrillholeProject;
			List<IValidationError> errors = new List<IValidationError>();

			// Validate all asssays
			foreach (DrillholeTable assayTable in drillholeProject.AssayTables)
			{
				// Check for an excluded table
				if (_excludeTables != null
					&& _excludeTables.Contains(assayTable.Name))
				{
					continue;
				}

				int assays = 0, collarid = 0;
				HashSet<string> counted = new HashSet<string>();
				int numAssays = DbUtilities.GetTableRowCount(_connection, assayTable.Name);

				string miBaseTable = assayTable.Name;

				// Loop through the table the old way for speed
				using (DbCommand command = _connection.CreateCommand())
				{
					// The order-by text passed to QueryEnumerator holds two columns, so rows sort
					// by from-depth and ties by to-depth.
					string selectFields = string.Format("{0}, {1}",
						"FromDepth_DB", "ToDepth_DB");

					foreach (string query in QueryEnumerator(miBaseTable, selectFields, "CollarID_DB",
						collars,
						"__Key_DB",
						"CollarID_DB",
						"FromDepth_DB",
						"ToDepth_DB"))
					{
						collar = collars[collarid];

						if (!string.IsNullOrEmpty(query))
						{
							command.CommandText = query;
							DbDataReader reader = command.ExecuteReader(CommandBehavior.SequentialAccess);
							try
							{
								DataTable table = new DataTable(collar);
								table.Load(reader, LoadOption.OverwriteChanges);

								if (_assayCollarNameMismatch)
								{
									errors.AddRange(CheckCollarNameMismatch(table, miBaseTable, collar,
										DrillholeTable.TableUsage.Assay));
								}

								// ContainsKey matters here, because Validate hands in a merged map
								// that may cover only one collar table's names.
								if (_assayCollarEOHMismatch && collarLengths != null
									&& collarLengths.ContainsKey(collar)) // EOH may not be in there
								{
									// The deepest to-depth is compared with the collar length, and
									// only a deeper value is reported.
									errors.AddRange(CheckCollarEOHMismatch(table, (double)collarLengths[collar], miBaseTable,
										collar, "ToDepth_DB", false, true));
								}

								if (_assayOverlappingSampleIntervals)
								{
									// This relies on the query's from-depth ordering so that each
									// row's neighbour is the previous interval.
									errors.AddRange(CheckOverlappingSampleIntervals(table,
										miBaseTable, collar,
										"FromDepth_DB", "ToDepth_DB"));
								}

								if (_assaySampleIntervalGaps)
								{
									errors.AddRange(CheckSampleIntervalGaps(table,
										miBaseTable, collar,
										"FromDepth_DB", "ToDepth_DB",
										_assaySampleIntervalMaxGap));
								}

								// As in the survey pass, counted makes a repeated collar name add
								// its rows only once.
								assays += counted.Add(collar) ? table.Rows.Count : 0;
							}
							finally
							{
								if (reader != null)
								{
									reader.Dispose();
								}
							}
						}
						collarid++;
					}
				}

				// Check to see if there are assays without collars
				if (_assayCollarNameMismatch && assays < numAssays)
				{
					errors.AddRange(CheckCollarNameAdded(_connection, miBaseTable,
						miBaseTable, "CollarID_DB", collars));
				}

				// Check for duplicate sample numbers
				if (_duplicateSampleNumbers && _sampleFields != null)
				{
					// The duplicate query covers the whole table, whatever the collar list or
					// exclusions hold.
					foreach (TableField sampleField in _sampleFields)
					{
						if (sampleField.Table == miBaseTable)
						{
							errors.AddRange(CheckForDuplicates(_connection, miBaseTable, sampleField.Field));
						}
					}
				}
			}

			return errors.ToArray();
		}

		/// <summary>
		/// Mirrors ValidateDrillholes for the costean collar and survey tables, passing the costean
		/// names and length map to the assay pass.
		/// </summary>
		public bool ValidateCosteans(IProgressCallback progress)
		{
			bool bSuccess = true;
			IMapInfoDrillholeProject drillholeProject = this.DrillholeProject;
			_lastError = string.Empty;

			try
			{
				if (drillholeProject.CosteanCollarTable != null)
				{

					Hashtable locations = null;
					CloseValidationErrors();

					if (progress != null)
					{
						progress.Begin(0, 4);
					}

					// Costean Collar
					if (progress != null)
					{
						progress.StepTo(1);
					}
					string[] collars;
					_validationErrors.AddRange(ValidateCosteanCollar(out collars, out locations));

					// Costean Survey
					if (progress != null)
					{
						progress.StepTo(2);
					}
					_validationErrors.AddRange(ValidateCosteanSurvey(collars, locations));

					// Assays
					if (progress != null)
					{
						progress.StepTo(3);
					}
					_validationErrors.AddRange(ValidateAssays(collars, locations));

					if (progress != null)
					{
						progress.StepTo(4);
					}

					if (_validationErrors.Count > 0)
					{
						bSuccess = false;
					}
					else
					{
						bSuccess = true;
					}
				}
			}
			catch (Exception e)
			{
				_lastError = e.Message;
				bSuccess = false;
			}
			finally
			{
				if (progress != null)
				{
					progress.End();
				}
			}

			return bSuccess;
		}

		/// <summary>
		/// Same per-collar loop as the drillhole survey pass, run over the CosteanSurvey database
		/// table, but without the duplicate-depth and dip-sign checks.
		/// </summary>
		public IValidationError[] ValidateCosteanSurvey(string[] collars, Hashtable collarLengths)
		{
			string collar;
			IMapInfoDrillholeProject drillholeProject = this.DrillholeProject;
			List<IValidationError> errors = new List<IValidationError>();

			if (drillholeProject.CosteanSurveyTable != null)
			{
				// Check for an excluded table
				if (_excludeTables != null
					&& _excludeTables.Contains(drillholeProject.CosteanSurveyTable.Name))
				{
					return errors.ToArray();
				}

				////////////////////////////
				int totalSurveys = 0, collarid = 0, numSurveys = 0;
				HashSet<string> counted = new HashSet<string>();

				// Set up
				numSurveys = DbUtilities.GetTableRowCount(_connection, "CosteanSurvey");
				string miBaseTable = drillholeProject.CosteanSurveyTable.Name;

				// Loop through the table the old way for speed
				using (DbCommand command = _connection.CreateCommand())
				{
					foreach (string query in QueryEnumerator("CosteanSurvey", "Depth_DB", "CollarID_DB",
						collars,
						"__Key_DB",
						"CollarID_DB",
						"Depth_DB",
						"Azimuth_DB",
						"Dip_DB"))
					{
						collar = collars[collarid];

						if (!string.IsNullOrEmpty(query))
						{
							command.CommandText = query;
							DbDataReader reader = command.ExecuteReader();
							try
							{
								DataTable table = new DataTable(collar);
								table.Load(reader, LoadOption.OverwriteChanges);

								if (_surveyCollarNameMismatch)
								{
									errors.AddRange(CheckCollarNameMismatch(table, miBaseTable, collar,
										DrillholeTable.TableUsage.CosteanSurvey));
								}

								if (_surveyCollarEOHMismatch && collarLengths != null)
								{
									// The costean map is non-null only when the assay end-of-hole
									// check is on, so this survey check depends on that flag too.
									errors.AddRange(CheckCollarEOHMismatch(table, (double)collarLengths[collar], miBaseTable,
										collar, "Depth_DB", true, true));
								}

								if (_surveyDipRange)
								{
									errors.AddRange(CheckFieldRange(table, miBaseTable, collar, "Dip_DB", -90.0, 90.0));
								}

								if (_surveyAzimuthRange)
								{
									errors.AddRange(CheckFieldRange(table, miBaseTable, collar, "Azimuth_DB", 0.0, 360.0));
								}

								if (_surveyLargeDipChanges)
								{
									errors.AddRange(CheckForLargeChangeDip(table, miBaseTable, collar, "Dip_DB", _surveyDipThresholdDeg));
								}

								if (_surveyLargeAzimuthChanges)
								{
									errors.AddRange(CheckForLargeChangeAzimuth(table, miBaseTable, collar, "Azimuth_DB",
										_surveyAzimuthThresholdDeg));
								}

								totalSurveys += counted.Add(collar) ? table.Rows.Count : 0;
							}
							finally
							{
								if (reader != null)
								{
									reader.Dispose();
								}
							}
						}

						collarid++;
					}
				}

				if (_surveyCollarNameMismatch && totalSurveys < numSurveys)
				{
					errors.AddRange(CheckCollarNameAdded(_connection, "CosteanSurvey", miBaseTable, "CollarID_DB", collars));
				}
			}

			return errors.ToArray();
		}

		/// <summary>
		/// Costean counterpart of ValidateDrillholeCollar, with the same column positions. It has
		/// no dip checks, takes the azimuth from the mapped bearing field, always runs the
		/// special-character check, checks length for null only when a length field is mapped, and
		/// records lengths only for the assay end-of-hole check.
		/// </summary>
		public IValidationError[] ValidateCosteanCollar(out string[] collars, out Hashtable collarLengths)
		{
			List<IValidationError> errors = new List<IValidationError>();
			IMapInfoDrillholeProject drillholeProject = this.DrillholeProject;
			object collarX = null, collarY = null;
			List<Point2D> samePoints = new List<Point2D>();
			collarLengths = new Hashtable();

			if (drillholeProject.CosteanCollarTable == null)
			{
				collars = new string[0];
				return errors.ToArray();
			}

			bool checkLengths, checkAzimuth;
			bool checkEOHLengthMismatch;
			string miBaseTable = drillholeProject.CosteanCollarTable.Name;
			checkAzimuth = !string.IsNullOrEmpty(drillholeProject[CosteanCollarFields.Bearing]);
			checkLengths = !string.IsNullOrEmpty(drillholeProject[CosteanCollarFields.Length]);

			// Unlike the drillhole pass, the survey end-of-hole flag does not make this pass
			// record lengths.
			if (_assayCollarEOHMismatch && checkLengths)
			{
				checkEOHLengthMismatch = true;
			}
			else
			{
				checkEOHLengthMismatch = false;
			}

			using (DbCommand command = _connection.CreateCommand())
			{
				int rowID = 0;
				string collar;
				List<string> collarList = new List<string>();

				command.CommandText = QueryFactory.CosteanCollarsAll();
				DbDataReader reader = command.ExecuteReader(CommandBehavior.SequentialAccess);
				try
				{
					while (reader.Read())
					{
						collar = (string)reader[1];
						if (_excludeCollars != null && _excludeCollars.Contains(collar))
						{
							// Advancing rowID for skipped rows keeps it equal to the row's
							// position in the costean table.
							rowID++;
							continue;
						}

						collarList.Add(collar);

						// Check for special characters
						errors.AddRange(CheckStringFieldContainsSpecialChar(miBaseTable, collar,
							DrillholeTable.TableUsage.CosteanCollar, rowID));

						// Get X and Y
						if (_collarDuplicateLocations || _collarValid || _collarInvalidPoints)
						{
							collarX = reader[2];
							collarY = reader[3];
						}

						// Check for azimuth range
						if (_surveyAzimuthRange)
						{
							if (checkAzimuth)
							{
								errors.AddRange(CheckFieldRange(miBaseTable, reader[6], 0.0, 360.0, collar, rowID));
							}
						}

						// Check X and Y/Length is not empty
						if (_collarValid)
						{
							errors.AddRange(CheckFieldNull(miBaseTable, collarX, collar, rowID));
							errors.AddRange(CheckFieldNull(miBaseTable, collarY, collar, rowID));

							if (checkLengths)
							{
								errors.AddRange(CheckFieldNull(miBaseTable, reader[7], collar, rowID));
							}
						}

						// Check the collar exists
						if (_collarInvalidPoints && collarX is double && collarY is double)
						{
							errors.AddRange(CheckCollarPoints(MIConnection.Instance, miBaseTable, collar, (double)collarX, (double)collarY, rowID));
						}

						// Check for duplicate locations
						if (_collarDuplicateLocations)
						{
							Point2D location = collarX is double && collarY is double
								? new Point2D((double)collarX, (double)collarY) : new Point2D(double.NaN, double.NaN);
							// Same 0.01-unit rule as the drillhole pass, with NaN points never
							// matching.
							int col = samePoints.FindIndex((point) =>
							{
								return Math.Sqrt((point.X - location.X) * (point.X - location.X) + (point.Y - location.Y) * (point.Y - location.Y)) < 0.01;
							});

							if (col > -1)
							{
								errors.Add(new ValidationErrorDuplicateCollarLocation(miBaseTable, collar,
									new int[] { col, rowID }));
							}
							samePoints.Add(location);
						}

						// Check for duplicate collar names
						if (_collarDuplicateNames)
						{
							// But add a hash entry so we can look it up later to check for EOH offsets
							if (collarLengths.Contains(collar))
							{
								int lastIndex = collarList.IndexOf(collar);
								errors.Add(new ValidationErrorDuplicateCollar(miBaseTable, collar,
									new int[] { lastIndex, rowID }));
							}
							else if (checkEOHLengthMismatch)
							{
								// Repeated names keep the first occurrence's length; a non-numeric
								// length is stored as NaN.
								collarLengths.Add(collar, reader[7] is double ? (double)reader[7] : double.NaN);
							}
							else
							{
								collarLengths.Add(collar, double.NaN);
							}
						}
						else if (checkEOHLengthMismatch && !collarLengths.Contains(collar))
						{
							collarLengths.Add(collar, reader[7] is double ? (double)reader[7] : double.NaN);
						}

						rowID++;
					}
				}
				finally
				{
					if (reader != null)
					{
						reader.Dispose();
					}
				}

				collars = collarList.ToArray();
				if (!checkEOHLengthMismatch && collarLengths != null)
				{
					collarLengths = null;
				}
			}

			return errors.ToArray();
		}
		#endregion

		/// <summary>
		/// Puts both name lists into one set, and every name seen a second time, within a list or
		/// across the two, adds two errors with the name's first index in each list. Array.IndexOf
		/// gives -1 where the name is absent; for example, drillhole names [A, A] with no costean
		/// names give a drillhole error at 0 and a costean error at -1.
		/// </summary>
		private static IValidationError[] CheckDrillholeCosteanCollarDuplicates(string drillholeCollarTable, string[] drillholeCollars,
			string costeanCollarTable, string[] costeanCollars)
		{
			List<IValidationError> errors = new List<IValidationError>(1);
			Hashtable allCollars = new Hashtable();
			foreach (string collar in drillholeCollars)
			{
				if (allCollars.ContainsKey(collar))
				{
					errors.Add(new ValidationErrorDuplicateCollar(drillholeCollarTable, collar,
						new int[] { Array.IndexOf(drillholeCollars, collar) }));
					errors.Add(new ValidationErrorDuplicateCollar(costeanCollarTable, collar,
						new int[] { Array.IndexOf(costeanCollars, collar) }));
				}
				else
				{
					allCollars.Add(collar, null);
				}
			}
			foreach (string collar in costeanCollars)
			{
				if (allCollars.ContainsKey(collar))
				{
					errors.Add(new ValidationErrorDuplicateCollar(drillholeCollarTable, collar,
						new int[] { Array.IndexOf(drillholeCollars, collar) }));
					errors.Add(new ValidationErrorDuplicateCollar(costeanCollarTable, collar,
						new int[] { Array.IndexOf(costeanCollars, collar) }));
				}
				else
				{
					allCollars.Add(collar, null);
				}
			}

			return errors.ToArray();
		}

		/// <summary>
		/// DBNull gives a null error, a double of exactly 0.0 gives a zero-value error, and any
		/// other type is not numeric; for example, an Int32 5 is reported as not numeric because
		/// only double passes.
		/// </summary>
		private static IValidationError[] CheckFieldNull(string baseTable, object value, string collar, int rowID)
		{
			List<IValidationError> errors = new List<IValidationError>(1);

			if (value == DBNull.Value)
			{
				errors.Add(new ValidationErrorFieldNull(baseTable, collar, new int[] { rowID }));
			}
			else if (value is double)
			{
				if ((double)value == 0.0)
				{
					errors.Add(new ValidationErrorFieldZeroValue(baseTable, collar, new int[] { rowID }));
				}
			}
			else
			{
				errors.Add(new ValidationErrorFieldNotNumeric(baseTable, collar, new int[] { rowID }));
			}

			return errors.ToArray();
		}

		/// <summary>
		/// Collar names containing a single quote are flagged by the check below; QueryEnumerator
		/// separately doubles quotes when building queries.
		/// </summary>
		private static char[] _fieldSpecialChars = new char[] { '\'' };

		private static IValidationError[] CheckStringFieldContainsSpecialChar(string baseTable, string collar,
			DrillholeTable.TableUsage usuage, int rowID)
		{
			List<IValidationError> errors = new List<IValidationError>(1);

			// Check for special characters
			if (collar.IndexOfAny(_fieldSpecialChars) >= 0)
			{
				errors.Add(new ValidationErrorFieldContainsSpecialChar(baseTable, collar, usuage,
					new int[] { rowID }));
			}

			return errors.ToArray();
		}

		/// <summary>
		/// Moves the MapInfo table to row rowID, loads that row's object into the temporary object
		/// and compares it with the column X and Y. This relies on rowID matching the MapInfo row
		/// of the same collar. Failure to load and a non-point object are both reported as collar
		/// object errors.
		/// </summary>
		private static IValidationError[] CheckCollarPoints(MIConnection mapInfo, string baseTable,
			string collar, double x, double y, int rowID)
		{
			List<IValidationError> errors = new List<IValidationError>(1);

			string temporaryObject = "_collarObj";
			mapInfo.SetTableCurrentRec(baseTable, rowID);
			if (!mapInfo.LoadObject(temporaryObject, baseTable, true, true))
			{
				errors.Add(new ValidationErrorCollarObject(baseTable, collar, new int[] { rowID }));
			}
			else if (mapInfo.GetObjectType(temporaryObject) != ObjectType.Point)
			{
				errors.Add(new ValidationErrorCollarObject(baseTable, collar, new int[] { rowID }));
			}
			else // Check position
			{
				double mapinfoX, mapinfoY;
				mapInfo.GetPointObjectLocation(temporaryObject, out mapinfoX, out mapinfoY);
				// Values equal in float precision pass at once; otherwise they must lie more than
				// 0.01 apart to be reported.
				if ((float)mapinfoX != (float)x || (float)mapinfoY != (float)y)
				{
					const double tolerance = 0.01;

					double dx = mapinfoX - x, dy = mapinfoY - y;
					if (Math.Sqrt(dx * dx + dy * dy) > tolerance)
					{
						double changeValue;
						double valueFrom;
						// The tag holds the map coordinate on the axis that differs more, and the
						// change to the column value; map (500, 1000) against columns (500.5,
						// 1000.1) gives ValueFrom(500, 0.5).
						if (Math.Abs(x - mapinfoX) > Math.Abs(y - mapinfoY))
						{
							valueFrom = mapinfoX;
							changeValue = (x - mapinfoX);
						}
						else
						{
							valueFrom = mapinfoY;
							changeValue = (y - mapinfoY);
						}

						errors.Add(new ValidationErrorCollarObject(baseTable, collar, new int[] { rowID }));
						errors[errors.Count - 1].Tag = new ValueFrom(valueFrom, changeValue);
					}
				}
			}

			return errors.ToArray();
		}

		/// <summary>
		/// The test is strict, so a tolerance of 0 never matches; FuzzyEqual(1.0, 1.005, 0.01) is
		/// true.
		/// </summary>
		public static bool FuzzyEqual(double value1, double value2, double tolerance)
		{
			if (Math.Abs(value2 - value1) < tolerance)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Row-by-row range check on a loaded DataTable: nulls are skipped, bounds are inclusive,
		/// values must be doubles for the cast, and each error carries the row's __Key_DB.
		/// </summary>
		private static IValidationError[] CheckFieldRange(DataTable table, string baseTable,
			string collar, string field, double minValue, double maxValue)
		{
			List<IValidationError> errors = new List<IValidationError>();

			DataColumn fieldColumn = table.Columns[field];
			foreach (DataRow row in table.Rows)
			{
				if (row[fieldColumn] != DBNull.Value) // Don't do nulls
				{
					if ((double)row[fieldColumn] < minValue)
					{
						errors.Add(new ValidationErrorFieldOutsideRange(baseTable, collar, new int[] { (int)row["__Key_DB"] }));
					}
					else if ((double)row[fieldColumn] > maxValue)
					{
						errors.Add(new ValidationErrorFieldOutsideRange(baseTable, collar, new int[] { (int)row["__Key_DB"] }));
					}
				}
			}

			return errors.ToArray();
		}

		/// <summary>
		/// Single-value overload used by the collar passes, which unlike the DataTable version also
		/// reports a null or non-numeric value.
		/// </summary>
		private static IValidationError[] CheckFieldRange(string baseTable, object value,
			double minValue, double maxValue,
			string collar, int rowID)
		{
			List<IValidationError> errors = new List<IValidationError>(1);
			if (value == DBNull.Value)
			{
				errors.Add(new ValidationErrorFieldNull(baseTable, collar, new int[] { rowID }));
			}
			else if (value is double)
			{
				if ((double)value < minValue)
				{
					errors.Add(new ValidationErrorFieldOutsideRange(baseTable, collar, new int[] { rowID }));
				}
				else if ((double)value > maxValue)
				{
					errors.Add(new ValidationErrorFieldOutsideRange(baseTable, collar, new int[] { rowID }));
				}
			}
			else
			{
				errors.Add(new ValidationErrorFieldNotNumeric(baseTable, collar, new int[] { rowID }));
			}

			return errors.ToArray();
		}

		/// <summary>
		/// Detects only a collar that has no rows in this table; rows naming unknown collars are
		/// found by CheckCollarNameAdded.
		/// </summary>
		private static IValidationError[] CheckCollarNameMismatch(DataTable table,
			string baseTable, string collar, DrillholeTable.TableUsage usuage)
		{
			List<IValidationError> errors = new List<IValidationError>();

			if (table.Rows.Count == 0)
			{
				errors.Add(new ValidationErrorCollarMissing(baseTable, collar, usuage));
			}

			return errors.ToArray();
		}

		/// <summary>
		/// Relies on rows arriving sorted by depth so that equal depths sit next to each other, and
		/// compares them exactly; depths 0, 10, 10, 20 give one error tagged with 10. The two
		/// indices are stored in place of row keys.
		/// </summary>
		public static IValidationError[] CheckDuplicateDepthValues(DataTable table,
			string baseTable, string tableDepthField, string collar,
			int collarFieldIndex, int depthFieldindex)
		{
			List<IValidationError> errors = new List<IValidationError>();

			if (table.Rows.Count > 1)
			{
				// Assume sorted by depth to check for dups
				double last = double.MinValue, cur;
				DataColumn depthColumn = table.Columns[tableDepthField];
				foreach (DataRow row in table.Rows)
				{
					// last starts at double.MinValue, so the first row cannot match anything that
					// came before it.
					cur = row.Field<double>(depthColumn);
					if (cur == last)
					{
						errors.Add(new ValidationErrorDuplicateDepthValues(baseTable, collar,
							new int[] { collarFieldIndex, depthFieldindex }));
						errors[errors.Count - 1].Tag = new ValueFrom(cur, 0.0);
					}
					last = cur;
				}
			}

			return errors.ToArray();
		}

		/// <summary>
		/// Lists the distinct collar ids in the database table and reports each id missing from
		/// collars. The usage is chosen by database table name: Survey, CosteanSurvey, or otherwise
		/// assay. Each error carries the HoleID metadata value parsed as an integer, not a row key.
		/// </summary>
		private static IValidationError[] CheckCollarNameAdded(DbConnection connection,
			string dbTable, string miBaseTable, string collarField, string[] collars)
		{
			List<IValidationError> errors = new List<IValidationError>();

			// The hashtable serves as a set for lookups; duplicate names in collars simply
			// overwrite the same key.
			Hashtable hcollar = new Hashtable(collars.Length);
			string collarID;
			int rowID = 0;

			foreach (string collar in collars)
			{
				hcollar[collar] = null;
			}

			using (DbCommand command = connection.CreateCommand())
			{
				command.CommandText = string.Format("SELECT DISTINCT {0} FROM {1}",
					collarField, dbTable);
				using (DbDataReader reader = command.ExecuteReader(CommandBehavior.SequentialAccess))
				{
					while (reader.Read())
					{
						collarID = (string)reader[0];
						if (!hcollar.Contains(collarID))
						{
							if (dbTable == "Survey")
							{
								rowID = int.Parse(MIConnection.Instance.GetTableMetadata(miBaseTable,
									MapInfoDrillholeProject.MetaDataKey(DrillholeSurveyFields.HoleID)));
								errors.Add(new ValidationErrorCollarAdded(miBaseTable, collarID,
									DrillholeTable.TableUsage.Survey, new int[] { rowID }));
							}
							else if (dbTable == "CosteanSurvey")
							{
								rowID = int.Parse(MIConnection.Instance.GetTableMetadata(miBaseTable,
									MapInfoDrillholeProject.MetaDataKey(CosteanSurveyFields.HoleID)));
								errors.Add(new ValidationErrorCollarAdded(miBaseTable, collarID,
									DrillholeTable.TableUsage.CosteanSurvey, new int[] { rowID }));
							}
							else
							{
								rowID = int.Parse(MIConnection.Instance.GetTableMetadata(miBaseTable,
									MapInfoDrillholeProject.MetaDataKey(AssayFields.HoleID)));
								errors.Add(new ValidationErrorCollarAdded(miBaseTable, collarID,
									DrillholeTable.TableUsage.Assay, new int[] { rowID }));
							}
						}
					}
				}
				return errors.ToArray();
			}
		}

		/// <summary>
		/// Finds the deepest value and the __Key_DB of its row. When it exceeds the collar length,
		/// the error is tagged with that length and the excess; collar 100 with depths 0, 50 and
		/// 102.5 gives ValueFrom(100, 2.5). A NaN length makes the comparison false.
		/// </summary>
		private static IValidationError[] CheckCollarEOHMismatch(DataTable table, double collarEOH,
			string baseTable, string collar, string tableDepthField,
			bool shortIsError, bool largerIsError)
		{
			List<IValidationError> errors = new List<IValidationError>();

			if (table.Rows.Count > 0)
			{
				int idRow = -1;
				double deepestValue = double.MinValue, cur;
				DataColumn depthColumn = table.Columns[tableDepthField];
				DataColumn idColumn = table.Columns["__Key_DB"];
				foreach (DataRow row in table.Rows)
				{
					cur = row.Field<double>(depthColumn);
					if (cur > deepestValue)
					{
						deepestValue = cur;
						idRow = row.Field<int>(idColumn);
					}
				}

				if (largerIsError && deepestValue > collarEOH)
				{
					errors.Add(new ValidationErrorEOHLongerThanCollar(baseTable, collar,
						new int[] { idRow }));
					errors[errors.Count - 1].Tag = new ValueFrom(collarEOH, deepestValue - collarEOH);
				}
			}

			return errors.ToArray();
		}

		/// <summary>
		/// Reports an interval whose from-depth exceeds its to-depth, and each row whose from-depth
		/// lies above the previous row's to-depth. Rows (0,2) then (1.5,3) give an error on both
		/// keys tagged ValueFrom(1.5, 0.5), while touching rows (0,2) then (2,4) pass.
		/// </summary>
		private static IValidationError[] CheckOverlappingSampleIntervals(DataTable table,
			string baseTable, string collar, string tableFromField, string tableToField)
		{
			List<IValidationError> errors = new List<IValidationError>();
			DataColumn fromColumn = table.Columns[tableFromField];
			DataColumn toColumn = table.Columns[tableToField];
			DataColumn idColumn = table.Columns["__Key_DB"];

			for (int i = 0; i < table.Rows.Count; i++)
			{
				if ((double)table.Rows[i][fromColumn] > (double)table.Rows[i][toColumn])
				{
					errors.Add(new ValidationErrorOverlappingSample(baseTable, collar,
						new int[] { (int)table.Rows[i]["__Key_DB"] }));
				}
				if (i > 0)
				{
					double valueFrom = (double)table.Rows[i][fromColumn];
					double changeValue = ((double)table.Rows[i - 1][toColumn] - valueFrom);
					if (changeValue > 0.0)
					{
						errors.Add(new ValidationErrorOverlappingSample(baseTable, collar,
							new int[] { (int)table.Rows[i - 1][idColumn], (int)table.Rows[i][idColumn] }));
						errors[errors.Count - 1].Tag = new ValueFrom(valueFrom, changeValue);
					}
				}
			}

			return errors.ToArray();
		}

		/// <summary>
		/// The gap is this row's from-depth minus the previous row's to-depth, so an overlap gives
		/// a negative change and is never a gap; (0,2) then (2.5,4) with maxGap 0 gives
		/// ValueFrom(2, 0.5).
		/// </summary>
		private static IValidationError[] CheckSampleIntervalGaps(DataTable table,
			string baseTable, string collar, string tableFromField, string tableToField, double maxGap)
		{
			List<IValidationError> errors = new List<IValidationError>();

			DataColumn fromColumn = table.Columns[tableFromField];
			DataColumn toColumn = table.Columns[tableToField];
			DataColumn idColumn = table.Columns["__Key_DB"];

			double change, valueFrom;

			for (int i = 1; i < table.Rows.Count; i++)
			{
				valueFrom = (double)table.Rows[i - 1][toColumn];
				change = (double)table.Rows[i][fromColumn] - valueFrom;
				if (change > maxGap)
				{
					errors.Add(new ValidationErrorSampleGap(baseTable, collar,
						new int[] {(int)table.Rows[i - 1][idColumn], (int)table.Rows[i][idColumn]}));
					errors[errors.Count - 1].Tag = new ValueFrom(valueFrom, change);
				}
			}

			return errors.ToArray();
		}

		/// <summary>
		/// Sorts the whole table by the sample field and compares each value with the one before it
		/// as text, so only adjacent equal values are reported. Values S1, S2, S2 give one error
		/// pairing the __Key_DB of the last two rows.
		/// </summary>
		private static IValidationError[] CheckForDuplicates(DbConnection connection, string table, string tableField)
		{
			List<IValidationError> errors = new List<IValidationError>();

			object value;
			object lastValue = DBNull.Value;
			int rowID = 0;
			int lastRowID = -1;

			using (DbCommand command = connection.CreateCommand())
			{
				command.CommandText = string.Format("SELECT {0}, {1} FROM {2} ORDER BY {1}", "__Key_DB",
					tableField, table);
				DbDataReader reader = command.ExecuteReader(CommandBehavior.SequentialAccess);
				try
				{
					while (reader.Read())
					{
						rowID = (int)reader[0];
						value = reader[1];
						if (value.ToString() == lastValue.ToString())
						{
							errors.Add(new ValidationErrorDuplicateSampleNumbers(table, new int[] { lastRowID, rowID }));
						}
						lastValue = value;
						lastRowID = rowID;
						rowID++;
					}
				}
				finally
				{
					if (reader != null)
					{
						reader.Dispose();
					}
				}
			}

			return errors.ToArray();
		}

		/// <summary>
		/// Skips null dips; Math.Sign of a zero dip is 0, which never equals the expected sign of
		/// -1 or +1, so a dip of 0 is always reported.
		/// </summary>
		private static IValidationError[] CheckForDipSign(DataTable table, string baseTable, string collar,
			string dipField, int sign)
		{
			List<IValidationError> errors = new List<IValidationError>();
			DataColumn fieldColumn = table.Columns[dipField];
			double dip;

			for (int i = 0; i < table.Rows.Count; i++)
			{
				if (table.Rows[i][fieldColumn] == DBNull.Value) // Don't do nulls
				{
					continue;
				}
				dip = (double)table.Rows[i][fieldColumn];
				if (Math.Sign(dip) != sign)
				{
					errors.Add(new ValidationErrorDipSign(baseTable, collar,
						new int[] { (int)table.Rows[i]["__Key_DB"] }));
				}
			}

			return errors.ToArray();
		}

		/// <summary>
		/// Single-value overload used by the collar pass, which also reports a null or non-numeric
		/// dip.
		/// </summary>
		private static IValidationError[] CheckForDipSign(string baseTable, object value,
			string collar, int sign, int rowID)
		{
			List<IValidationError> errors = new List<IValidationError>(1);

			if (value == DBNull.Value)
			{
				errors.Add(new ValidationErrorFieldNull(baseTable, collar, new int[] { rowID }));
			}
			else if (value is double)
			{
				if (Math.Sign((double)value) != sign)
				{
					errors.Add(new ValidationErrorDipSign(baseTable, collar, new int[] { rowID }));
				}
			}
			else
			{
				errors.Add(new ValidationErrorFieldNotNumeric(baseTable, collar, new int[] { rowID }));
			}

			return errors.ToArray();
		}

		/// <summary>
		/// Compares consecutive rows in depth order and skips any pair with a null. With a 5 degree
		/// threshold, -60 then -66 is a change of 6 and is tagged ValueFrom(-60, 6).
		/// </summary>
		private static IValidationError[] CheckForLargeChangeDip(DataTable table, string baseTable, string collar,
			string dipField, double threshold)
		{
			List<IValidationError> errors = new List<IValidationError>();
			DataColumn fieldColumn = table.Columns[dipField];
			double change, dip;

			for (int i = 1; i < table.Rows.Count; i++)
			{
				if (table.Rows[i - 1][fieldColumn] != DBNull.Value
					&& table.Rows[i][fieldColumn] != DBNull.Value)
				{
					dip = (double)table.Rows[i - 1][fieldColumn];
					change = Math.Abs((double)table.Rows[i][fieldColumn] - dip);

					if (change > threshold)
					{
						errors.Add(new ValidationErrorLargeDipChange(baseTable, threshold, collar,
							new int[] { (int)table.Rows[i - 1]["__Key_DB"], (int)table.Rows[i]["__Key_DB"] }));
						errors[errors.Count - 1].Tag = new ValueFrom(dip, change);
					}
				}
			}

			return errors.ToArray();
		}

		/// <summary>
		/// Compares consecutive rows and skips any pair with a null, so no change is measured
		/// across a null row; the tag holds the earlier azimuth and the change.
		/// </summary>
		private static IValidationError[] CheckForLargeChangeAzimuth(DataTable table, string baseTable, string collar,
			string azimuthField, double threshold)
		{
			List<IValidationError> errors = new List<IValidationError>();
			DataColumn fieldColumn = table.Columns[azimuthField];
			double azimuth, change;

			for (int i = 1; i < table.Rows.Count; i++)
			{
				if (table.Rows[i - 1][fieldColumn] != DBNull.Value
					&& table.Rows[i][fieldColumn] != DBNull.Value)
				{
					azimuth = (double)table.Rows[i - 1][fieldColumn];
					// The change is taken the short way round north. For example, 359 to 1
					// counts as a change of 2.
					change = Math.Abs((double)table.Rows[i][fieldColumn] - azimuth) % 360.0;
					// After the modulo the change lies in 0 to 360, and taking the smaller of it
					// and its complement bounds it to 180.
					change = Math.Min(change, 360.0 - change);

					if (change > threshold)
					{
						errors.Add(new ValidationErrorLargeAzimuthChange(baseTable, threshold, collar,
							new int[] { (int)table.Rows[i - 1]["__Key_DB"], (int)table.Rows[i]["__Key_DB"] }));
						errors[errors.Count - 1].Tag = new ValueFrom(azimuth, change);
					}
				}
			}

			return errors.ToArray();
		}

		/// <summary>
		/// Builds one SELECT template, then lazily yields one query per group in the given order,
		/// so callers can index groups with a counter in step. The doubled braces survive the first
		/// Format as {0} for the second. Single quotes in a group are doubled, for example WHERE
		/// CollarID_DB = 'O''Neil', and a null group becomes an empty string. Table and field names
		/// go in as given.
		/// </summary>
		public static IEnumerable<string> QueryEnumerator(string table, string orderBy, string tableGroupField,
			string[] groups, params string[] fields)
		{
			string selectFields, query;
			if (fields.Length == 0)
			{
				selectFields = "*";
			}
			else
			{
				StringBuilder sb = new StringBuilder();
				sb.Append(fields[0]);
				for (int i = 1; i < fields.Length; i++)
				{
					sb.AppendFormat(", {0}", fields[i]);
				}
				selectFields = sb.ToString();
			}

			query = string.Format("SELECT {2} FROM {0} WHERE {1} = '{{0}}' ORDER BY {3}",
				table, tableGroupField, selectFields, orderBy);

			foreach (string group in groups)
			{
				yield return string.Format(query, (group ?? string.Empty).Replace("'", "''"));
			}

			yield break;
		}

		/// <summary>
		/// Arrays returned earlier by ValidationErrors hold the same objects, so those errors are
		/// closed as well.
		/// </summary>
		public void CloseValidationErrors()
		{
			if (_validationErrors != null)
			{
				foreach (IValidationError error in _validationErrors)
				{
					error.Close();
				}

				_validationErrors.Clear();
			}
		}

		/// <summary>
		/// After this Connection is null, so every validation method that queries will fail until a
		/// new connection is set.
		/// </summary>
		public void Close()
		{
			CloseValidationErrors();
			if (_connection != null)
			{
				_connection.Close();
				_connection.Dispose();
				_connection = null;
			}
		}

		/// <summary>
		/// Tries every error that is not already fixed and reports it can be fixed at the given
		/// tolerance. The return value comes from the most recent Fix call. Progress moves about
		/// every tenth of the list; 250 errors give a step of 25 and updates at 0, 25, ..., 225. On
		/// abort, progress is ended and false is returned at once.
		/// </summary>
		public bool AutoFixErrors(MIConnection mapInfo, double precisionTolerance, IValidationError[] validationErrors, IProgressCallback progress)
		{
			bool bSuccess = true;
			IMapInfoDrillholeProject drillholeProject = this.DrillholeProject;
			int progressStep = 1;
			int errorCounter = 0;

			if (progress != null)
			{
				progress.Begin(0, validationErrors.Length);
				progressStep = validationErrors.Length / 10;
				if (progressStep < 1) // No steps for less than 10 errors
				{
					progressStep = 1;
				}
			}

			foreach (IValidationError validationError in validationErrors)
			{
				if (!validationError.Fixed && validationError.CanFix(precisionTolerance))
				{
					bSuccess = validationError.Fix(mapInfo, drillholeProject);
				}

				if (progress != null)
				{
					if (errorCounter % progressStep == 0)
					{
						progress.StepTo(errorCounter);
						if (progress.IsAborting)
						{
							progress.End();
							return false;
						}
					}
				}
				errorCounter++;
			}

			if (progress != null)
			{
				progress.End();
			}

			return bSuccess;
		}

		#region Fields

		private IMapInfoDrillholeProject _drillholeProject;
		private DbConnection _connection;
		/// <summary>
		/// Empty until a top-level validation catches an exception.
		/// </summary>
		private string _lastError = string.Empty;
		private bool _abort;

		private string[] _excludeTables;
		private string[] _excludeCollars;

		// Drillhole collar
		private bool _collarValid;
		/// <summary>
		/// The collar check switches default to off, except the special-character check below.
		/// </summary>
		private bool _collarDuplicateLocations;
		private bool _collarInvalidPoints;
		/// <summary>
		/// On by default, so drillhole collar names are checked for quotes unless this is switched
		/// off.
		/// </summary>
		private bool _collarInvalidChars = true;
		private bool _collarDuplicateNames;

		// Drillhole survey
		private bool _surveyDuplicateDepthValues;
		/// <summary>
		/// The survey check switches default to off, while both change thresholds start at 5
		/// degrees.
		/// </summary>
		private bool _surveyDipRange;
		private bool _surveyAzimuthRange;
		private bool _surveyDipSignMismatch;
		private bool _surveyLargeDipChanges;
		private double _surveyDipThresholdDeg = 5.0;
		private bool _surveyLargeAzimuthChanges;
		private double _surveyAzimuthThresholdDeg = 5.0;
		private bool _surveyCollarNameMismatch;
		private bool _surveyCollarEOHMismatch;

		// Drillhole assays
		private bool _assayOverlappingSampleIntervals;
		/// <summary>
		/// With the default max gap of 0, any positive gap is reported once gap checking is on.
		/// </summary>
		private bool _assaySampleIntervalGaps;
		private double _assaySampleIntervalMaxGap;
		private bool _assayCollarNameMismatch;
		private bool _assayCollarEOHMismatch;

		// Assay sample number duplicates
		private bool _duplicateSampleNumbers;
		/// <summary>
		/// Null by default, which turns off the duplicate sample check even when its flag is set.
		/// </summary>
		private TableField[] _sampleFields;
		/// <summary>
		/// Filled only by the top-level methods; the single-table Validate* methods return arrays
		/// and leave this list untouched.
		/// </summary>
		private List<IValidationError> _validationErrors = new List<IValidationError>();

		#endregion

	}

}
