/*
 * Checks that the tables a drillhole project points at exist on disk and that each mapped field is
 * present with an accepted .NET type. The instance Validate runs four static checks in a fixed
 * order over the shared connection and project: drillhole, costean, surface, then assay. Each
 * check asks ValidateTable for the table's field list, then passes that list to ValidateField once
 * per mapping. The errors are gathered into one list, which the instance keeps until the next run.
 * The static Validate wraps this and turns the errors into text, one per line.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Galrono.IO.Drillholes;
using MapInfo;

namespace Galrono.Drillholes.Desurvey.Validation
{
	
	public class StructureValidationEngine
	{
		/// <summary>
		/// Read by Validate when it runs, so changing this between calls changes which project the
		/// next run checks.
		/// </summary>
		private MapInfoDrillholeProject _drillholeProject;
		/// <summary>
		/// Connection used to look up, open and close tables and to read table metadata for assay
		/// mappings.
		/// </summary>
		private MIConnection _mapInfo;

		/// <summary>
		/// Current drillhole project used when the Validate method is run
		/// </summary>
		public MapInfoDrillholeProject DrillholeProject
		{
			get => _drillholeProject;
			set => _drillholeProject = value;
		}

		public MIConnection MapInfo
		{
			get => _mapInfo;
			set => _mapInfo = value;
		}

		/// <summary>
		/// Results of the last Validate run only; Validate clears this list at its start, so the
		/// errors of earlier runs are not kept.
		/// </summary>
		private List<IValidationError> _validationErrors = new List<IValidationError>();

		/// <summary>
		/// Returns a copy of the list, so callers cannot add to or remove from the engine's stored
		/// errors.
		/// </summary>
		public IValidationError[] ValidationErrors => _validationErrors.ToArray();

		/// <summary>
		/// Default Constructor
		/// </summary>
		public StructureValidationEngine()
		{
			
		}

		/// <summary>
		/// The two values here are stored without checks; a null connection or project is only
		/// touched once Validate runs.
		/// </summary>
		public StructureValidationEngine(MIConnection mapInfo, MapInfoDrillholeProject drillholeProject)
		{
			_mapInfo = mapInfo;
			_drillholeProject = drillholeProject;
		}

		/// <summary>
		/// Validate the structure/schema of a drillhole project.
		/// </summary>
		/// <param name="progress">
		/// An <see cref="IProgressCallback"/> instance. Not used.
		/// </param>
		/// <returns>
		/// True if the project structure is valid (returned without validation errors).  If False, query the
		/// <see cref="ValidationErrors"/> property for more information.
		/// </returns>
		public bool Validate(IProgressCallback progress)
		{
			//validate drillhole structure
			_validationErrors.Clear();

			// Checks run in this order and their errors are appended in the same order, so
			// ValidationErrors lists drillhole problems first and assay problems last.
			_validationErrors.AddRange(ValidateDrillholeStructure(_mapInfo, _drillholeProject));
			_validationErrors.AddRange(ValidateCosteanStructure(_mapInfo, _drillholeProject));
			_validationErrors.AddRange(ValidateSurfaceStructure(_mapInfo, _drillholeProject));
			_validationErrors.AddRange(ValidateAssayStructure(_mapInfo, _drillholeProject));

			// A project is valid only when all four checks together return zero errors.
			if(_validationErrors.Count > 0)
			{
				return false;
			}
			else
			{
				return true;
			}
		}

		/// <summary>
		/// Validate the structure/schema of a drillhole project.
		/// </summary>
		/// <param name="mapInfo">An open <see cref="MIConnection"/> instance for the project.</param>
		/// <param name="project">The drillhole project to validate.</param>
		/// <param name="errorList">A string containing a list of validation errors if the project is invalid.</param>
		/// <returns>
		/// True if the project structure is valid (has 0 validation errors).
		/// </returns>
		public static bool Validate(MIConnection mapInfo, MapInfoDrillholeProject project, out string errorList)
		{
			// A fresh engine per call means this overload shares no error state with any other
			// instance.
			StructureValidationEngine sve = new StructureValidationEngine(mapInfo, project);
			
			errorList = string.Empty;
			// Null is passed for the progress callback because the instance Validate never reads
			// it.
			bool isValid = sve.Validate(null);
			
			if(!isValid)
			{
				// Each error's ToString becomes one line, so errorList keeps the same order as
				// ValidationErrors.
				StringBuilder sb = new StringBuilder();
				foreach (var error in sve.ValidationErrors)
				{
					sb.AppendLine(error.ToString());
				}
				errorList = sb.ToString();
				return false;
			}
			else
			{
				return true;
			}
		}

		/// <summary>
		/// The out fields value tells callers whether field checks can run. It is null when the
		/// file is missing and non-null, possibly empty, when the file exists.
		/// </summary>
		private static IValidationError[] ValidateTable(
			MIConnection mapInfo,
			DrillholeTable table,
			out DrillholeTable.Field[] fields)
		{
			List<IValidationError> errors = new List<IValidationError>();
			// Stays null when the file is missing, and each caller tests for null so that it skips
			// field checks for that table.
			fields = null;

			// A missing file gives exactly one error for the table and no field errors, since the
			// field list is never read.
			if(!File.Exists(table.Path))
			{
				errors.Add(new ValidationErrorMissingFile(table.Name, table.Path));
			}
			else
			{
				//first try to get a local table name
				bool wasOpened = false;
				// An empty or null name is taken to mean the table is not open yet.
				string tableName = mapInfo.GetTablePathTableName(table.Path);
				//if it is not open, open it first
				if(string.IsNullOrEmpty(tableName))
				{
					// The opened name is kept so the close below targets the same table.
					tableName = mapInfo.OpenTable(table.Path);
					wasOpened = true;
				}

				// Any exception while reading Fields is swallowed and turned into an empty array.
				// Drillhole, costean and assay checks then report every mapped field as missing,
				// while the surface checks skip field checks because the array is empty.
				try
				{
					fields = table.Fields;
				}
				catch
				{
					fields = new DrillholeTable.Field[0];
				}

				// Only a table this method opened is closed again; a table that was already open
				// before validation stays open.
				if(wasOpened)
				{
					mapInfo.CloseTable(tableName);
				}
			}
			return errors.ToArray();
		}

		//validate a field in a given table was not null and also of a valid type.  validType
		//parameter can be null or empty if the type should not be checked

		private static System.Type[] VALID_NUMERIC = new System.Type[] {typeof(float), typeof(double), typeof(int), typeof(decimal), typeof(short)};
		private static System.Type[] VALID_STRING = new System.Type[] {typeof(string)};
		/// <summary>
		/// Types are compared by exact match through Array.IndexOf, so a field whose type is, for
		/// example, long or byte is reported as a type error even though it holds numbers.
		/// </summary>
		private static System.Type[] VALID_STRING_OR_NUMERIC = new System.Type[] { typeof(string), typeof(float), typeof(double), typeof(int), typeof(decimal), typeof(short) };

		/// <summary>
		/// Returns no errors, a single type error or a single missing-field error, depending on
		/// whether the mapped name is found and whether its type is in validTypes.
		/// </summary>
		private static IValidationError[] ValidateField(
			string tableName,
			DrillholeTable.Field[] fields,
			string fieldName,
			string currentFieldMapping,
			params Type[] validTypes
		)
		{
			// An empty or null mapping means the project does not assign this field, so nothing is
			// checked and nothing is reported.
			if(string.IsNullOrEmpty(fieldName))
			{
				return new IValidationError[0];
			}
			else
			{
				List<IValidationError> errors = new List<IValidationError>();

				//find the field
				for (int i = 0; i < fields.Length; i++)
				{
					// The name comparison is ordinal and case-sensitive, and only the first field
					// with a matching name is checked.
					if (fields[i].Name == fieldName)
					{
						//check the type of the field is valid
						if (validTypes != null && validTypes.Length > 0 && Array.IndexOf(validTypes, fields[i].Type) == -1)
						{
							// A null or empty validTypes skips the type check, so a found field
							// always passes.
							errors.Add(new ValidationErrorFieldType(tableName, fields[i].Name, fields[i].Type));
						}

						return errors.ToArray();
					}
				}
				//no field found with specified name
				errors.Add(new ValidationErrorMissingField(tableName, fieldName, currentFieldMapping));
				// currentFieldMapping is passed through into the error; the drillhole, costean and
				// surface checks pass null here.
				return errors.ToArray();
			}
		}

		//Validate drillhole structure for a drillhole project.
		public static IValidationError[] ValidateDrillholeStructure(MIConnection mapInfo, MapInfoDrillholeProject project)
		{
			List<IValidationError> errors = new List<IValidationError>();

			// Collar and survey tables are each optional; a null table adds no errors.
			if (project.DrillholeCollarTable != null)
			{
				
				errors.AddRange(ValidateTable(mapInfo, project.DrillholeCollarTable, out var fields));

				// Fields is null only when the file was missing, so field checks run whenever the
				// file exists, even if the field list came back empty.
				if (fields != null)
				{
					string tableName = project.DrillholeCollarTable.Name;
					// Hole IDs may be text or numbers; every coordinate, length and angle mapping
					// must be numeric.
					errors.AddRange(ValidateField(tableName, fields, project[DrillholeCollarFields.HoleID], null, VALID_STRING_OR_NUMERIC));
					errors.AddRange(ValidateField(tableName, fields, project[DrillholeCollarFields.X], null, VALID_NUMERIC));
					errors.AddRange(ValidateField(tableName, fields, project[DrillholeCollarFields.Y], null, VALID_NUMERIC));
					errors.AddRange(ValidateField(tableName, fields, project[DrillholeCollarFields.Z], null, VALID_NUMERIC));
					errors.AddRange(ValidateField(tableName, fields, project[DrillholeCollarFields.Length], null, VALID_NUMERIC));
					errors.AddRange(ValidateField(tableName, fields, project[DrillholeCollarFields.Dip], null, VALID_NUMERIC));
					errors.AddRange(ValidateField(tableName, fields, project[DrillholeCollarFields.Azimuth], null, VALID_NUMERIC));
				}
			}
			if (project.DrillholeSurveyTable != null)
			{
				
				errors.AddRange(ValidateTable(mapInfo, project.DrillholeSurveyTable, out var fields));
				if (fields != null)
				{
					string tableName = project.DrillholeSurveyTable.Name;
					errors.AddRange(ValidateField(tableName, fields, project[DrillholeSurveyFields.HoleID], null, VALID_STRING_OR_NUMERIC));
					errors.AddRange(ValidateField(tableName, fields, project[DrillholeSurveyFields.Azimuth], null, VALID_NUMERIC));
					errors.AddRange(ValidateField(tableName, fields, project[DrillholeSurveyFields.AzimuthCorrection], null, VALID_NUMERIC));
					errors.AddRange(ValidateField(tableName, fields, project[DrillholeSurveyFields.AzimuthCorrected], null, VALID_NUMERIC));
					errors.AddRange(ValidateField(tableName, fields, project[DrillholeSurveyFields.Depth], null, VALID_NUMERIC));
					errors.AddRange(ValidateField(tableName, fields, project[DrillholeSurveyFields.Dip], null, VALID_NUMERIC));
					errors.AddRange(ValidateField(tableName, fields, project[DrillholeSurveyFields.DipCorrection], null, VALID_NUMERIC));
					errors.AddRange(ValidateField(tableName, fields, project[DrillholeSurveyFields.DipCorrected], null, VALID_NUMERIC));
					errors.AddRange(ValidateField(tableName, fields, project[DrillholeSurveyFields.MagneticDeclination], null, VALID_NUMERIC));
				}
			}
			return errors.ToArray();


		}

		//Validate costean structure for a drillhole project.
		public static IValidationError[] ValidateCosteanStructure(MIConnection mapInfo, MapInfoDrillholeProject project)
		{
			List<IValidationError> errors = new List<IValidationError>();

			// Costean tables follow the same pattern as drillhole tables, but the angles are
			// checked as bearing and inclination instead of azimuth and dip.
			if (project.CosteanCollarTable != null)
			{

				errors.AddRange(ValidateTable(mapInfo, project.CosteanCollarTable, out var fields));

				if (fields != null)
				{
					string tableName = project.CosteanCollarTable.Name;
					errors.AddRange(ValidateField(tableName, fields, project[CosteanCollarFields.HoleID], null, VALID_STRING_OR_NUMERIC));
					errors.AddRange(ValidateField(tableName, fields, project[CosteanCollarFields.X], null, VALID_NUMERIC));
					errors.AddRange(ValidateField(tableName, fields, project[CosteanCollarFields.Y], null, VALID_NUMERIC));
					errors.AddRange(ValidateField(tableName, fields, project[CosteanCollarFields.Z], null, VALID_NUMERIC));
					errors.AddRange(ValidateField(tableName, fields, project[CosteanCollarFields.Length], null, VALID_NUMERIC));
					errors.AddRange(ValidateField(tableName, fields, project[CosteanCollarFields.Bearing], null, VALID_NUMERIC));
				}
			}
			if (project.CosteanSurveyTable != null)
			{

				errors.AddRange(ValidateTable(mapInfo, project.CosteanSurveyTable, out var fields));
				if (fields != null)
				{
					string tableName = project.CosteanSurveyTable.Name;
					errors.AddRange(ValidateField(tableName, fields, project[CosteanSurveyFields.HoleID], null, VALID_STRING_OR_NUMERIC));
					errors.AddRange(ValidateField(tableName, fields, project[CosteanSurveyFields.Bearing], null, VALID_NUMERIC));
					errors.AddRange(ValidateField(tableName, fields, project[CosteanSurveyFields.AzimuthCorrection], null, VALID_NUMERIC));
					errors.AddRange(ValidateField(tableName, fields, project[CosteanSurveyFields.AzimuthCorrected], null, VALID_NUMERIC));
					errors.AddRange(ValidateField(tableName, fields, project[CosteanSurveyFields.Length], null, VALID_NUMERIC));
					errors.AddRange(ValidateField(tableName, fields, project[CosteanSurveyFields.Inclination], null, VALID_NUMERIC));
					errors.AddRange(ValidateField(tableName, fields, project[CosteanSurveyFields.DipCorrection], null, VALID_NUMERIC));
					errors.AddRange(ValidateField(tableName, fields, project[CosteanSurveyFields.DipCorrected], null, VALID_NUMERIC));

				}
			}
			return errors.ToArray();
		}

		//Validate the various surface elements in a drillhole project.
		public static IValidationError[] ValidateSurfaceStructure(MIConnection mapInfo, MapInfoDrillholeProject project)
		{
			List<IValidationError> errors = new List<IValidationError>();

			if (project.TopographyTable != null)
			{

				errors.AddRange(ValidateTable(mapInfo, project.TopographyTable, out var fields));
				// Unlike the drillhole and costean checks, an empty field list also skips the
				// field check here, so a Fields read that failed produces no missing-field error.
				if (fields != null && fields.Length > 0)
				{
					string tableName = project.TopographyTable.Name;					
					// The topography height mapping is looked up through the PolygonFields.Z key.
					errors.AddRange(ValidateField(tableName, fields, project[PolygonFields.Z], null, VALID_NUMERIC));
				}
				
			}
			if (project.PolygonTable != null)
			{

				errors.AddRange(ValidateTable(mapInfo, project.PolygonTable, out var fields));
				if (fields != null && fields.Length > 0)
				{
					string tableName = project.PolygonTable.Name;
					errors.AddRange(ValidateField(tableName, fields, project[PolygonFields.ID], null, VALID_STRING_OR_NUMERIC));
				}

			}
			// Other surface tables only get the file check; their field list is discarded.
			foreach (var surfaceTable in project.SurfaceTables)
			{
				errors.AddRange(ValidateTable(mapInfo, surfaceTable, out var fields));
			}

			return errors.ToArray();
		}

		//Validate the assay tables in a drillhole project.  
		public static IValidationError[] ValidateAssayStructure(MIConnection mapInfo, MapInfoDrillholeProject project)
		{
			List<IValidationError> errors = new List<IValidationError>();
			// These values persist across loop iterations. Each holds the metadata value resolved
			// for the previous assay table and is passed as the default for the next one. When
			// that default is what comes back, a table with no metadata of its own inherits the
			// earlier table's position.
			string holeIdMapping = string.Empty;
			string fromMapping = string.Empty;
			string toMapping = string.Empty;
			string auMapping = string.Empty;
			string cuMapping = string.Empty;
			string moMapping = string.Empty;
			string pbMapping = string.Empty;
			string znMapping = string.Empty;
			string agMapping = string.Empty;

			foreach (var assayTable in project.AssayTables)
			{
				errors.AddRange(ValidateTable(mapInfo, assayTable, out var fields));
				if (fields != null)
				{
					string tableName = assayTable.Name;
					// Hole ID, from and to names come from the per-table assignments, while each
					// metal's name comes from the project indexer keyed by table name.
					project.GetAssayFieldAssignments(tableName, out var holeIdName, out var fromName, out var toName);

					// The resolved mapping is worked out only so a missing-field error can report
					// which field the metadata points at; it does not decide which name is
					// validated.
					var currentFieldMapping = GetCurrentFieldMapping(mapInfo, tableName, fields, MapInfoDrillholeProject.MetaDataKey(AssayFields.HoleID), holeIdMapping, out holeIdMapping);
					errors.AddRange(ValidateField(tableName, fields, holeIdName, currentFieldMapping, VALID_STRING_OR_NUMERIC));

					currentFieldMapping = GetCurrentFieldMapping(mapInfo, tableName, fields, MapInfoDrillholeProject.MetaDataKey(AssayFields.From), fromMapping, out fromMapping);
					errors.AddRange(ValidateField(tableName, fields, fromName, currentFieldMapping, VALID_NUMERIC));

					currentFieldMapping = GetCurrentFieldMapping(mapInfo, tableName, fields, MapInfoDrillholeProject.MetaDataKey(AssayFields.To), toMapping, out toMapping);
					errors.AddRange(ValidateField(tableName, fields, toName, currentFieldMapping, VALID_NUMERIC));

					currentFieldMapping = GetCurrentFieldMapping(mapInfo, tableName, fields, MapInfoDrillholeProject.MetaDataKey(AssayFields.Au), auMapping, out auMapping);
					// The same metadata lookup and field check repeat for each of the six metals,
					// each with its own carried-forward default.
					errors.AddRange(ValidateField(tableName, fields, project[tableName, AssayFields.Au], currentFieldMapping, VALID_NUMERIC));

					currentFieldMapping = GetCurrentFieldMapping(mapInfo, tableName, fields, MapInfoDrillholeProject.MetaDataKey(AssayFields.Cu), cuMapping, out cuMapping);
					errors.AddRange(ValidateField(tableName, fields, project[tableName, AssayFields.Cu], currentFieldMapping, VALID_NUMERIC));

					currentFieldMapping = GetCurrentFieldMapping(mapInfo, tableName, fields, MapInfoDrillholeProject.MetaDataKey(AssayFields.Mo), moMapping, out moMapping);
					errors.AddRange(ValidateField(tableName, fields, project[tableName, AssayFields.Mo], currentFieldMapping, VALID_NUMERIC));

					currentFieldMapping = GetCurrentFieldMapping(mapInfo, tableName, fields, MapInfoDrillholeProject.MetaDataKey(AssayFields.Pb), pbMapping, out pbMapping);
					errors.AddRange(ValidateField(tableName, fields, project[tableName, AssayFields.Pb], currentFieldMapping, VALID_NUMERIC));

					currentFieldMapping = GetCurrentFieldMapping(mapInfo, tableName, fields, MapInfoDrillholeProject.MetaDataKey(AssayFields.Zn), znMapping, out znMapping);
					errors.AddRange(ValidateField(tableName, fields, project[tableName, AssayFields.Zn], currentFieldMapping, VALID_NUMERIC));

					currentFieldMapping = GetCurrentFieldMapping(mapInfo, tableName, fields, MapInfoDrillholeProject.MetaDataKey(AssayFields.Ag), agMapping, out agMapping);
					errors.AddRange(ValidateField(tableName, fields, project[tableName, AssayFields.Ag], currentFieldMapping, VALID_NUMERIC));
				}
			}
			return errors.ToArray();
		}

		/// <summary>
		/// Returns the name of the field the metadata points at, or null. keyValueUsed is returned
		/// even when it does not resolve, so an unusable value still carries forward as the next
		/// table's default.
		/// </summary>
		private static string GetCurrentFieldMapping(
			MIConnection mapInfo, 
			string tableName, 
			DrillholeTable.Field[] fields, 
			string metadataKey, 
			string defaultKeyValue,
			out string keyValueUsed)
		{
			string fieldMapping = null;
			// For example, with five fields and a stored value of "2", the mapping is
			// fields[1].Name. A value of "7", or a non-number, yields null, and "7" is still
			// passed back out.
			keyValueUsed = mapInfo.GetTableMetadata(tableName, metadataKey, defaultKeyValue);

			// The metadata value is read as a 1-based field position, so "3" names fields[2]; a
			// value that does not parse as an integer, or is below 1 or above fields.Length,
			// yields a null mapping.
			if (int.TryParse(keyValueUsed, out var fieldIndex) && fieldIndex >= 1 && fieldIndex <= fields.Length)
			{
				fieldMapping = fields[fieldIndex - 1].Name;
			}

			return fieldMapping;
		}
	}
}
