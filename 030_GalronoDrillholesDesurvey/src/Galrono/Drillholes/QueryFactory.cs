/*
 * Builds SQL command text for a drillhole database with collar, survey, costean, assay and
 * metadata tables, and returns each command as a string for the caller to execute. Column names
 * are shared constants with a "_DB" ending, so queries, the column position constants and
 * reservedFieldNames all refer to the same names. Numbers are formatted with InvariantCulture, and
 * string literals pass through EscapeLiteral before they are placed inside single quotes. The
 * template methods return composite format strings whose "{n}" placeholders a caller fills later.
 * No state is kept, so the methods can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.Globalization;
using Galrono.IO;
using System.Data;
using Galrono.Core.Geometry;

namespace Galrono.Drillholes
{
public static class QueryFactory
{
	private const string FIELD_PREFIX = "";
	/// <summary>
	/// Appended to every column name built below, so for example "CollarX" becomes "CollarX_DB" and
	/// the key column becomes "__Key_DB".
	/// </summary>
	private const string FIELD_SUFIX = "_DB";

	#region Query Field Names

	public const string KEY_FIELD = "__Key"+FIELD_SUFIX;
	/// <summary>
	/// Zero-based column positions. The key column sits at 0 in the collar, survey and assay
	/// layouts, and each table's own constants continue from 1.
	/// </summary>
	public const int KEY_FIELD_INDEX = 0;

	#endregion

	#region Collar

	public const string DRILLHOLE_COLLAR_TABLE = "Collar";
	public const string COSTEAN_COLLAR_TABLE = "CosteanCollar";

	#region Fields

	public const string COLLAR_HOLEID = "CollarID" + FIELD_SUFIX;
	public const string COLLAR_X = "CollarX" + FIELD_SUFIX;
	public const string COLLAR_Y = "CollarY" + FIELD_SUFIX;
	public const string COLLAR_Z = "CollarZ" + FIELD_SUFIX;
	public const string COLLAR_DIP = "Dip" + FIELD_SUFIX;
	public const string COLLAR_AZIMUTH = "Azimuth" + FIELD_SUFIX;
	public const string COLLAR_LENGTH = "Length" + FIELD_SUFIX;
	public const string COLLAR_START_X = "StartX" + FIELD_SUFIX;
	public const string COLLAR_START_Y = "StartY" + FIELD_SUFIX;
	public const string COLLAR_START_Z = "StartZ" + FIELD_SUFIX;
	public const string COLLAR_END_X = "EndX" + FIELD_SUFIX;
	public const string COLLAR_END_Y = "EndY" + FIELD_SUFIX;
	public const string COLLAR_END_Z = "EndZ" + FIELD_SUFIX;

	#endregion

	#region Field Indices

	/// <summary>
	/// These positions match the field names above only while the collar table's columns keep this
	/// order, with the key first.
	/// </summary>
	public const int COLLAR_HOLEID_INDEX = 1;
	public const int COLLAR_X_INDEX = 2;
	public const int COLLAR_Y_INDEX = 3;
	public const int COLLAR_Z_INDEX = 4;
	public const int COLLAR_DIP_INDEX = 5;
	public const int COLLAR_AZIMUTH_INDEX = 6;
	public const int COLLAR_LENGTH_INDEX = 7;
	public const int COLLAR_START_X_INDEX = 8;
	public const int COLLAR_START_Y_INDEX = 9;
	public const int COLLAR_START_Z_INDEX = 10;
	public const int COLLAR_END_X_INDEX = 11;
	public const int COLLAR_END_Y_INDEX = 12;
	public const int COLLAR_END_Z_INDEX = 13;

	#endregion



	#endregion

	#region Survey

	public const string DRILLHOLE_SURVEY_TABLE = "Survey";
	public const string COSTEAN_SURVEY_TABLE = "CosteanSurvey";

	#region Fields

	/// <summary>
	/// This has the same text as COLLAR_HOLEID, so survey rows are joined to collars by an equal
	/// column name.
	/// </summary>
	public const string SURVEY_HOLEID = "CollarID" + FIELD_SUFIX;
	public const string SURVEY_DEPTH = "Depth" + FIELD_SUFIX;
	public const string SURVEY_AZIMUTH = "Azimuth" + FIELD_SUFIX;
	public const string SURVEY_DIP = "Dip" + FIELD_SUFIX;
	/// <summary>
	/// The survey position columns are named Mid* in the database, and these same names are reused
	/// by ASSAY_MID_*.
	/// </summary>
	public const string SURVEY_X = "MidX" + FIELD_SUFIX;
	public const string SURVEY_Y = "MidY" + FIELD_SUFIX;
	public const string SURVEY_Z = "MidZ" + FIELD_SUFIX;
	public const string SURVEY_SEG_LENGTH = "SegmentLength" + FIELD_SUFIX;
	public const string SURVEY_ORDER = "Ordering" + FIELD_SUFIX;

	#endregion

	#region Field Indices

	/// <summary>
	/// Positions in a survey row, key first. Changing the column order of the table moves every
	/// constant after the changed column.
	/// </summary>
	public const int SURVEY_KEY_INDEX = 0;
	public const int SURVEY_HOLEID_INDEX = 1;
	public const int SURVEY_DEPTH_INDEX = 2;
	public const int SURVEY_AZIMUTH_INDEX = 3;
	public const int SURVEY_DIP_INDEX = 4;
	public const int SURVEY_X_INDEX = 5;
	public const int SURVEY_Y_INDEX = 6;
	public const int SURVEY_Z_INDEX = 7;
	public const int SURVEY_SEG_LENGTH_INDEX = 8;
	public const int SURVEY_ORDER_INDEX = 9;

	#endregion

	#endregion

	#region Ore body

	#region Fields

	public const string ASSAY_HOLEID = "CollarID" + FIELD_SUFIX;
	public const string ASSAY_FROM = "FromDepth" + FIELD_SUFIX;
	public const string ASSAY_TO = "ToDepth" + FIELD_SUFIX;
	public const string ASSAY_START_X = "FromX" + FIELD_SUFIX;
	public const string ASSAY_START_Y = "FromY" + FIELD_SUFIX;
	public const string ASSAY_START_Z = "FromZ" + FIELD_SUFIX;
	public const string ASSAY_END_X = "ToX" + FIELD_SUFIX;
	public const string ASSAY_END_Y = "ToY" + FIELD_SUFIX;
	public const string ASSAY_END_Z = "ToZ" + FIELD_SUFIX;
	public const string ASSAY_MID_X = "MidX" + FIELD_SUFIX;
	public const string ASSAY_MID_Y = "MidY" + FIELD_SUFIX;
	public const string ASSAY_MID_Z = "MidZ" + FIELD_SUFIX;

	#endregion

	#region Field Indices

	/// <summary>
	/// The assay positions stop at the end coordinates, so the Mid* columns have no position
	/// constant here.
	/// </summary>
	public const int ASSAY_KEY_INDEX = 0;
	public const int ASSAY_HOLEID_INDEX = 1;
	public const int ASSAY_FROM_INDEX = 2;
	public const int ASSAY_TO_INDEX = 3;
	public const int ASSAY_START_X_INDEX = 4;
	public const int ASSAY_START_Y_INDEX = 5;
	public const int ASSAY_START_Z_INDEX = 6;
	public const int ASSAY_END_X_INDEX = 7;
	public const int ASSAY_END_Y_INDEX = 8;
	public const int ASSAY_END_Z_INDEX = 9;

	#endregion

	#endregion

	/// <summary>
	/// Column names of the "_Metadata" table. Queries put them in square brackets because names
	/// such as Table, Key and Value collide with SQL words.
	/// </summary>
	public const string METADATA_TABLE = "Table";
	public const string METADATA_FIELD = "Field";
	public const string METADATA_KEY = "Key";
	public const string METADATA_VALUE = "Value";
	public const string METADATA_KEYTYPE = "KeyType";
	public const string METADATA_VALUETYPE = "ValueType";

	/// <summary>
	/// The metadata positions start at 1, and no constant is given for position 0.
	/// </summary>
	public const int METADATA_TABLE_INDEX = 1;
	public const int METADATA_FIELD_INDEX = 2;
	public const int METADATA_KEY_INDEX = 3;
	public const int METADATA_VALUE_INDEX = 4;
	public const int METADATA_KEYTYPE_INDEX = 5;
	public const int METADATA_VALUETYPE_INDEX = 6;

	/// <summary>
	/// Several entries share one string, for example the three hole-id names and the Mid* names.
	/// The array length is therefore larger than the number of distinct names, but a membership
	/// test gives the same answer.
	/// </summary>
	public static string[] reservedFieldNames = new string[]
	{
		KEY_FIELD,
		COLLAR_HOLEID, COLLAR_X, COLLAR_Y, COLLAR_Z, COLLAR_DIP, COLLAR_AZIMUTH, COLLAR_LENGTH,
		COLLAR_START_X, COLLAR_START_Y, COLLAR_START_Z, COLLAR_END_X, COLLAR_END_Y, COLLAR_END_Z,
		SURVEY_HOLEID, SURVEY_DEPTH, SURVEY_AZIMUTH, SURVEY_DIP, SURVEY_X, SURVEY_Y, SURVEY_Z, SURVEY_SEG_LENGTH, SURVEY_ORDER,
		ASSAY_HOLEID, ASSAY_FROM, ASSAY_TO, ASSAY_START_X, ASSAY_START_Y, ASSAY_START_Z,
		ASSAY_END_X, ASSAY_END_Y, ASSAY_END_Z, ASSAY_MID_X, ASSAY_MID_Y, ASSAY_MID_Z
	};

	#region Collar Queries

	/// <summary>
	/// Matches on the hole id exactly, and the result is the whole collar row, or no rows if the id
	/// is absent.
	/// </summary>
	public static string CollarRecord(string collarID)
	{
		return string.Format(CultureInfo.InvariantCulture, "SELECT * FROM {0} WHERE {1} = '{2}'", DRILLHOLE_COLLAR_TABLE, QueryFactory.COLLAR_HOLEID, EscapeLiteral(collarID));
	}
	public static string CollarsAll()
	{
		return string.Format(CultureInfo.InvariantCulture, "SELECT * FROM {0}", DRILLHOLE_COLLAR_TABLE);
	}
	public static string CollarsCount()
	{
		// Count(*) returns 0 for an empty table instead of NULL, so the caller can read the result
		// as a number without a null check.
		return "SELECT Count(*) FROM " + DRILLHOLE_COLLAR_TABLE;
	}

	/// <summary>
	/// The placeholder numbers do not follow the argument order. The length fills {3} and the
	/// escaped id fills {4}. For id "A1" and length 120.5 this gives "UPDATE Collar SET Length_DB =
	/// 120.5 WHERE CollarID_DB = 'A1'", with a dot under any culture.
	/// </summary>
	public static string CollarSetLength(string collarID, double length)
	{
		return string.Format(CultureInfo.InvariantCulture, "UPDATE {0} SET {1} = {3} WHERE {2} = '{4}'", DRILLHOLE_COLLAR_TABLE, COLLAR_LENGTH, COLLAR_HOLEID, length, EscapeLiteral(collarID));
	}
	public static string CollarSetDip(string collarID, double dip)
	{
		return string.Format(CultureInfo.InvariantCulture, "UPDATE {0} SET {1} = {3} WHERE {2} = '{4}'", DRILLHOLE_COLLAR_TABLE, COLLAR_DIP, COLLAR_HOLEID, dip, EscapeLiteral(collarID));
	}
	public static string CollarSetAzimuth(string collarID, double azimuth)
	{
		return string.Format(CultureInfo.InvariantCulture, "UPDATE {0} SET {1} = {3} WHERE {2} = '{4}'", DRILLHOLE_COLLAR_TABLE, COLLAR_AZIMUTH, COLLAR_HOLEID, azimuth, EscapeLiteral(collarID));
	}
	/// <summary>
	/// The min* arguments go to the Start* columns and the max* arguments go to the End* columns,
	/// all in one UPDATE so the row is never left with half its bounds written.
	/// </summary>
	public static string CollarSetBounds(string collarID, double minX, double minY, double minZ, double maxX, double maxY, double maxZ)
	{
		return string.Format(CultureInfo.InvariantCulture, "UPDATE {0} SET {1} = {4}, {2} = {5}, {3} = {6}, {7} = {10}, {8} = {11}, {9} = {12} WHERE {13} = '{14}'", DRILLHOLE_COLLAR_TABLE, COLLAR_START_X, COLLAR_START_Y, COLLAR_START_Z, minX, minY, minZ, COLLAR_END_X, COLLAR_END_Y, COLLAR_END_Z, maxX, maxY, maxZ, COLLAR_HOLEID, EscapeLiteral(collarID));
	}
	/// <summary>
	/// This has no WHERE clause, so it negates the dip of every collar. Running it twice restores
	/// the original values.
	/// </summary>
	public static string CollarsInvertDip()
	{
		return string.Format(CultureInfo.InvariantCulture, "UPDATE {0} SET {1} = -{1}", DRILLHOLE_COLLAR_TABLE, COLLAR_DIP);
	}
	/// <summary>
	/// The escaped ids are joined with "','" inside one pair of quotes, so ["A","B"] becomes IN
	/// ('A','B'). An empty list becomes IN (''), which only matches an empty id, and MIN and MAX
	/// then return NULL.
	/// </summary>
	public static string CollarMinMaxRL(List<string> collarIDs)
	{
		return string.Format(CultureInfo.InvariantCulture, "SELECT MIN({1}), MAX({1}) FROM {0} WHERE {2} IN ('{3}')", DRILLHOLE_COLLAR_TABLE, COLLAR_Z, COLLAR_HOLEID, string.Join("','", collarIDs.Select(id => EscapeLiteral(id)).ToArray()));
	}

	/// <summary>
	/// The costean collar methods below mirror the drillhole ones, with the same column names and
	/// COSTEAN_COLLAR_TABLE in place of the collar table.
	/// </summary>
	public static string CosteanCollarRecord(string collarID)
	{
		return string.Format(CultureInfo.InvariantCulture, "SELECT * FROM {0} WHERE {1} = '{2}'", COSTEAN_COLLAR_TABLE, QueryFactory.COLLAR_HOLEID, EscapeLiteral(collarID));
	}
	public static string CosteanCollarsAll()
	{		
		return string.Format(CultureInfo.InvariantCulture, "SELECT * FROM {0}", COSTEAN_COLLAR_TABLE);
	}
	public static string CosteanCollarsCount()
	{
		return "SELECT Count(*) FROM " + COSTEAN_COLLAR_TABLE;
	}

	public static string CosteanCollarSetLength(string collarID, double length)
	{
		return string.Format(CultureInfo.InvariantCulture, "UPDATE {0} SET {1} = {3} WHERE {2} = '{4}'", COSTEAN_COLLAR_TABLE, COLLAR_LENGTH, COLLAR_HOLEID, length, EscapeLiteral(collarID));
	}
	public static string CosteanCollarSetDip(string collarID, double dip)
	{
		return string.Format(CultureInfo.InvariantCulture, "UPDATE {0} SET {1} = {3} WHERE {2} = '{4}'", COSTEAN_COLLAR_TABLE, COLLAR_DIP, COLLAR_HOLEID, dip, EscapeLiteral(collarID));
	}
	public static string CosteanCollarSetAzimuth(string collarID, double azimuth)
	{
		return string.Format(CultureInfo.InvariantCulture, "UPDATE {0} SET {1} = {3} WHERE {2} = '{4}'", COSTEAN_COLLAR_TABLE, COLLAR_AZIMUTH, COLLAR_HOLEID, azimuth, EscapeLiteral(collarID));
	}
	public static string CosteanCollarSetBounds(string collarID, double minX, double minY, double minZ, double maxX, double maxY, double maxZ)
	{
		return string.Format(CultureInfo.InvariantCulture, "UPDATE {0} SET {1} = {4}, {2} = {5}, {3} = {6}, {7} = {10}, {8} = {11}, {9} = {12} WHERE {13} = '{14}'", COSTEAN_COLLAR_TABLE, COLLAR_START_X, COLLAR_START_Y, COLLAR_START_Z, minX, minY, minZ, COLLAR_END_X, COLLAR_END_Y, COLLAR_END_Z, maxX, maxY, maxZ, COLLAR_HOLEID, EscapeLiteral(collarID));
	}
	public static string CosteanCollarsInvertDip()
	{
		return string.Format(CultureInfo.InvariantCulture, "UPDATE {0} SET {1} = -{1}", COSTEAN_COLLAR_TABLE, COLLAR_DIP);
	}
	/// <summary>
	/// Overwrites the collar elevation of one costean. The value fills {3} and the id fills {4}, as
	/// in the other setters.
	/// </summary>
	public static string UpdateCosteanZValue(string collarID, double z)
	{
		return string.Format(CultureInfo.InvariantCulture, "UPDATE {0} SET {1} = {3} WHERE {2} = '{4}'", COSTEAN_COLLAR_TABLE, COLLAR_Z, COLLAR_HOLEID, z, EscapeLiteral(collarID));
	}
	public static string CosteanCollarMinMaxRL(List<string> collarIDs)
	{
		return string.Format(CultureInfo.InvariantCulture, "SELECT MIN({1}), MAX({1}) FROM {0} WHERE {2} IN ('{3}')", COSTEAN_COLLAR_TABLE, COLLAR_Z, COLLAR_HOLEID, string.Join("','", collarIDs.Select(id => EscapeLiteral(id)).ToArray()));
	}
	/// <summary>
	/// Returns one X, Y row for each matched costean. IN does not keep the order of the list, so
	/// the caller should not pair rows with ids by position.
	/// </summary>
	public static string CosteanCollarXY(List<string> collarIDs)
	{
		return string.Format(CultureInfo.InvariantCulture, "SELECT {1}, {2} FROM {0} WHERE {3} IN ('{4}')", COSTEAN_COLLAR_TABLE, COLLAR_X,COLLAR_Y, COLLAR_HOLEID, string.Join("','", collarIDs.Select(id => EscapeLiteral(id)).ToArray()));
	}

	#endregion

	#region Drillhole Query Factory Methods

	/// <summary>
	/// Delegates to UpdateSurvey_Table, so both survey tables share one UPDATE template.
	/// </summary>
	public static string UpdateSurvey(int surveyID, double x, double y, double z, double segmentLength)
	{
		return UpdateSurvey_Table(DRILLHOLE_SURVEY_TABLE, surveyID, x, y, z, segmentLength);
	}

	/// <summary>
	/// Drillhole stations come back ordered by depth along the hole. Costean stations are ordered
	/// by the Ordering column instead.
	/// </summary>
	public static string SurveysForCollar(string collarID)
	{
		return string.Format(CultureInfo.InvariantCulture, "SELECT * FROM {0} WHERE {1} = '{2}' ORDER BY {3}", DRILLHOLE_SURVEY_TABLE, QueryFactory.SURVEY_HOLEID, EscapeLiteral(collarID), QueryFactory.SURVEY_DEPTH);
	}

	/// <summary>
	/// MIN over no rows returns NULL, which happens when the collar has no surveys.
	/// </summary>
	public static string SurveysMinLength(string collarID)
	{
		return string.Format(CultureInfo.InvariantCulture, "SELECT Min({1}) FROM {0} WHERE {2} = '{3}'", DRILLHOLE_SURVEY_TABLE, QueryFactory.SURVEY_DEPTH, QueryFactory.SURVEY_HOLEID, EscapeLiteral(collarID));
	}
	/// <summary>
	/// Matches the Depth column with =, so it only finds a station whose stored depth equals the
	/// value exactly. Passing the value read from SurveysMinLength selects the dip of the
	/// shallowest station.
	/// </summary>
	public static string SurveysMinLengthDip(string collarID, double depth)
	{
		return string.Format(CultureInfo.InvariantCulture, "SELECT {1} FROM {0} WHERE {2} = '{3}' And {4} = {5}", DRILLHOLE_SURVEY_TABLE, QueryFactory.SURVEY_DIP, QueryFactory.SURVEY_HOLEID, EscapeLiteral(collarID), QueryFactory.SURVEY_DEPTH, depth);
	}
	public static string SurveysMinLengthAzimuth(string collarID, double depth)
	{
		return string.Format(CultureInfo.InvariantCulture, "SELECT {1} FROM {0} WHERE {2} = '{3}' And {4} = {5}", DRILLHOLE_SURVEY_TABLE, QueryFactory.SURVEY_AZIMUTH, QueryFactory.SURVEY_HOLEID, EscapeLiteral(collarID), QueryFactory.SURVEY_DEPTH, depth);
	}
	public static string SurveysMaxLength(string collarID)
	{
		return string.Format(CultureInfo.InvariantCulture, "SELECT Max({1}) FROM {0} WHERE {2} = '{3}'", DRILLHOLE_SURVEY_TABLE, QueryFactory.SURVEY_DEPTH, QueryFactory.SURVEY_HOLEID, EscapeLiteral(collarID));
	}

	/// <summary>
	/// The &lt; is strict, so a station at exactly the given depth is excluded. DESC puts the
	/// nearest shallower station first. For stations at 0, 50 and 100 and depth 100, the rows come
	/// back as 50 and then 0.
	/// </summary>
	public static string SurveyBeforeDepth(string collarID, double depth)
	{
		return string.Format(CultureInfo.InvariantCulture, "SELECT {2}, {3} FROM {0} WHERE {4} = '{1}' AND {5} < {6} ORDER BY {5} DESC", DRILLHOLE_SURVEY_TABLE, EscapeLiteral(collarID), QueryFactory.SURVEY_AZIMUTH, QueryFactory.SURVEY_DIP, QueryFactory.SURVEY_HOLEID, QueryFactory.SURVEY_DEPTH, depth);
	}
	/// <summary>
	/// Only hole id, depth, azimuth and dip are written. The Mid* and segment-length columns are
	/// left to the table's defaults until UpdateSurvey fills them.
	/// </summary>
	public static string SurveyInsert(string collarID, double depth, double azimuth, double dip)
	{
		return string.Format(CultureInfo.InvariantCulture, "INSERT INTO {0} ({1}, {2}, {3}, {4}) VALUES ('{5}', {6}, {7}, {8})", DRILLHOLE_SURVEY_TABLE, QueryFactory.SURVEY_HOLEID, QueryFactory.SURVEY_DEPTH, QueryFactory.SURVEY_AZIMUTH, QueryFactory.SURVEY_DIP, EscapeLiteral(collarID), depth, azimuth, dip);
	}
	/// <summary>
	/// Reads back the computed position of one station by its key. The key is an int, so it is
	/// written unquoted.
	/// </summary>
	public static string SurveyDesurvey(int key)
	{
		return string.Format(CultureInfo.InvariantCulture, "SELECT {2}, {3}, {4} FROM {0} WHERE {5} = {1}", DRILLHOLE_SURVEY_TABLE, key, QueryFactory.SURVEY_X, QueryFactory.SURVEY_Y, QueryFactory.SURVEY_Z, QueryFactory.KEY_FIELD);
	}

	public static string SurveysInvertDip()
	{
		return string.Format(CultureInfo.InvariantCulture, "UPDATE {0} SET {1} = -{1}", DRILLHOLE_SURVEY_TABLE, QueryFactory.SURVEY_DIP);
	}

	public static string Survey(int key)
	{
		return string.Format(CultureInfo.InvariantCulture, "SELECT * FROM {0} WHERE {1} = {2}", QueryFactory.DRILLHOLE_SURVEY_TABLE, QueryFactory.KEY_FIELD, key);
	}
	#endregion

	#region Costean Query Factory Methods

	/// <summary>
	/// The same template as UpdateSurvey, applied to COSTEAN_SURVEY_TABLE.
	/// </summary>
	public static string UpdateCosteanSurvey(int surveyID, double x, double y, double z, double segmentLength)
	{
		return UpdateSurvey_Table(COSTEAN_SURVEY_TABLE, surveyID, x, y, z, segmentLength);
	}

	/// <summary>
	/// Costean stations are ordered by Ordering and not by Depth. Rows inserted without an Ordering
	/// value therefore need CosteanSurveysSetOrderFromDepth, or an explicit ordering, before this
	/// returns them in sequence.
	/// </summary>
	public static string CosteanSurveysForCollar(string collarID)
	{
		return string.Format(CultureInfo.InvariantCulture, "SELECT * FROM {0} WHERE {1} = '{2}' ORDER BY {3}", COSTEAN_SURVEY_TABLE, QueryFactory.SURVEY_HOLEID, EscapeLiteral(collarID), QueryFactory.SURVEY_ORDER);
	}

	public static string CosteanSurveysMinLength(string collarID)
	{
		return string.Format(CultureInfo.InvariantCulture, "SELECT Min({1}) FROM {0} WHERE {2} = '{3}'", COSTEAN_SURVEY_TABLE, QueryFactory.SURVEY_DEPTH, QueryFactory.SURVEY_HOLEID, EscapeLiteral(collarID));
	}
	/// <summary>
	/// Gives the shortest segment length of one costean, compared with CosteanSurveysMinLength,
	/// which gives the smallest depth.
	/// </summary>
	public static string CosteanSurveysMinLength_Segment(string collarID)
	{
		return string.Format(CultureInfo.InvariantCulture, "SELECT Min({1}) FROM {0} WHERE {2} = '{3}'", COSTEAN_SURVEY_TABLE, QueryFactory.SURVEY_SEG_LENGTH, QueryFactory.SURVEY_HOLEID, EscapeLiteral(collarID));
	}
	public static string CosteanSurveysMaxLength(string collarID)
	{
		return string.Format(CultureInfo.InvariantCulture, "SELECT Max({1}) FROM {0} WHERE {2} = '{3}'", COSTEAN_SURVEY_TABLE, QueryFactory.SURVEY_DEPTH, QueryFactory.SURVEY_HOLEID, EscapeLiteral(collarID));
	}
	/// <summary>
	/// Totals the segment lengths, so segments of 2, 3 and 5 give 10. SUM over no rows returns NULL
	/// and not 0.
	/// </summary>
	public static string CosteanSurveysMaxLength_Segments(string collarID)
	{
		return string.Format(CultureInfo.InvariantCulture, "SELECT Sum({1}) FROM {0} WHERE {2} = '{3}'", COSTEAN_SURVEY_TABLE, QueryFactory.SURVEY_SEG_LENGTH, QueryFactory.SURVEY_HOLEID, EscapeLiteral(collarID));
	}
	public static string CosteanSurveysMaxDepth_Segments(string collarID)
	{
		return string.Format(CultureInfo.InvariantCulture, "SELECT Max({1}) FROM {0} WHERE {2} = '{3}'", COSTEAN_SURVEY_TABLE, QueryFactory.SURVEY_DEPTH, QueryFactory.SURVEY_HOLEID, EscapeLiteral(collarID));
	}
	public static string CosteanSurveysMaxOrdering_Segments(string collarID)
	{
		return string.Format(CultureInfo.InvariantCulture, "SELECT Max({1}) FROM {0} WHERE {2} = '{3}'", COSTEAN_SURVEY_TABLE, QueryFactory.SURVEY_ORDER, QueryFactory.SURVEY_HOLEID, EscapeLiteral(collarID));
	}
	public static string CosteanSurveysMinDepth_Segments(string collarID)
	{
		return string.Format(CultureInfo.InvariantCulture, "SELECT Min({1}) FROM {0} WHERE {2} = '{3}'", COSTEAN_SURVEY_TABLE, QueryFactory.SURVEY_DEPTH, QueryFactory.SURVEY_HOLEID, EscapeLiteral(collarID));
	}
	public static string CosteanSurveysMinOrdering_Segments(string collarID)
	{
		return string.Format(CultureInfo.InvariantCulture, "SELECT Min({1}) FROM {0} WHERE {2} = '{3}'", COSTEAN_SURVEY_TABLE, QueryFactory.SURVEY_ORDER, QueryFactory.SURVEY_HOLEID, EscapeLiteral(collarID));
	}

	public static string CosteanSurveyBeforeDepth(string collarID, double depth)
	{
		return string.Format(CultureInfo.InvariantCulture, "SELECT {2}, {3} FROM {0} WHERE {4} = '{1}' AND {5} < {6} ORDER BY {5} DESC", COSTEAN_SURVEY_TABLE, EscapeLiteral(collarID), QueryFactory.SURVEY_AZIMUTH, QueryFactory.SURVEY_DIP, QueryFactory.SURVEY_HOLEID, QueryFactory.SURVEY_DEPTH, depth);
	}
	/// <summary>
	/// Produces the same SQL as CosteanSurveyBeforeDepth: rows shallower than depth, nearest first.
	/// </summary>
	public static string CosteanSurveyBeforeDepth_Segments(string collarID, double depth)
	{
		return string.Format(CultureInfo.InvariantCulture, "SELECT {2}, {3} FROM {0} WHERE {4} = '{1}' AND {5} < {6} ORDER BY {5} DESC", COSTEAN_SURVEY_TABLE, EscapeLiteral(collarID), QueryFactory.SURVEY_AZIMUTH, QueryFactory.SURVEY_DIP, QueryFactory.SURVEY_HOLEID, QueryFactory.SURVEY_DEPTH, depth);
	}

	/// <summary>
	/// Writes a full station, position and ordering included, in one INSERT. Segment length is not
	/// set here.
	/// </summary>
	public static string CosteanSurveyInsert_XYZ(string collarID, double depth, double azimuth, double dip, double x, double y, double z, double ordering)
	{
		return string.Format(CultureInfo.InvariantCulture, "INSERT INTO {0} ({1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}) VALUES ('{9}', {10}, {11}, {12}, {13}, {14}, {15}, {16})", COSTEAN_SURVEY_TABLE, QueryFactory.SURVEY_HOLEID, QueryFactory.SURVEY_DEPTH, QueryFactory.SURVEY_AZIMUTH, QueryFactory.SURVEY_DIP, QueryFactory.SURVEY_X, QueryFactory.SURVEY_Y, QueryFactory.SURVEY_Z, QueryFactory.SURVEY_ORDER, EscapeLiteral(collarID), depth, azimuth, dip, x, y, z, ordering);
	}
	/// <summary>
	/// This overload records a segment only by its length. Depth and Ordering stay at the table's
	/// defaults, so ordering-based queries cannot place the row until those columns are set.
	/// </summary>
	public static string CosteanSurveyInsert_Segments(string collarID, double segmentLength, double azimuth, double dip)
	{
		return string.Format(CultureInfo.InvariantCulture, "INSERT INTO {0} ({1}, {2}, {3}, {4}) VALUES ('{5}', {6}, {7}, {8})", COSTEAN_SURVEY_TABLE, QueryFactory.SURVEY_HOLEID, QueryFactory.SURVEY_SEG_LENGTH, QueryFactory.SURVEY_AZIMUTH, QueryFactory.SURVEY_DIP, EscapeLiteral(collarID), segmentLength, azimuth, dip);
	}
	/// <summary>
	/// Sets the segment length together with ordering and depth, so the row is placed correctly by
	/// CosteanSurveysForCollar as soon as it is inserted.
	/// </summary>
	public static string CosteanSurveyInsert_Segments(string collarID, double segmentLength, double azimuth, double dip, double ordering, double depth)
	{
		return string.Format(CultureInfo.InvariantCulture, "INSERT INTO {0} ({1}, {2}, {3}, {4}, {5}, {6}) VALUES ('{7}', {8}, {9}, {10}, {11}, {12})", COSTEAN_SURVEY_TABLE, QueryFactory.SURVEY_HOLEID, QueryFactory.SURVEY_SEG_LENGTH, QueryFactory.SURVEY_AZIMUTH, QueryFactory.SURVEY_DIP, QueryFactory.SURVEY_ORDER, QueryFactory.SURVEY_DEPTH, EscapeLiteral(collarID), segmentLength, azimuth, dip, ordering, depth);
	}
	/// <summary>
	/// Writes the value into the Depth column, so the caller passes the cumulative distance along
	/// the costean and not a single segment length.
	/// </summary>
	public static string CosteanSurveyInsert_SegmentsCumalative(string collarID, double depth, double azimuth, double dip)
	{
		return string.Format(CultureInfo.InvariantCulture, "INSERT INTO {0} ({1}, {2}, {3}, {4}) VALUES ('{5}', {6}, {7}, {8})", COSTEAN_SURVEY_TABLE, QueryFactory.SURVEY_HOLEID, QueryFactory.SURVEY_DEPTH, QueryFactory.SURVEY_AZIMUTH, QueryFactory.SURVEY_DIP, EscapeLiteral(collarID), depth, azimuth, dip);
	}
	public static string CosteanSurveyDesurvey(int key)
	{
		return string.Format(CultureInfo.InvariantCulture, "SELECT {2}, {3}, {4} FROM {0} WHERE {5} = {1}", COSTEAN_SURVEY_TABLE, key, QueryFactory.SURVEY_X, QueryFactory.SURVEY_Y, QueryFactory.SURVEY_Z, QueryFactory.KEY_FIELD);
	}

	public static string CosteanSurveysInvertDip()
	{
		return string.Format(CultureInfo.InvariantCulture, "UPDATE {0} SET {1} = -{1}", COSTEAN_SURVEY_TABLE, QueryFactory.SURVEY_DIP);
	}
	/// <summary>
	/// Copies Depth into Ordering for every costean survey row, for all costeans at once.
	/// Afterwards, stations sort by depth in CosteanSurveysForCollar.
	/// </summary>
	public static string CosteanSurveysSetOrderFromDepth()
	{
		return string.Format(CultureInfo.InvariantCulture, "UPDATE {0} SET {1} = {2}", COSTEAN_SURVEY_TABLE, QueryFactory.SURVEY_ORDER, QueryFactory.SURVEY_DEPTH);
	}

	public static string CosteanSurvey(int key)
	{
		return string.Format(CultureInfo.InvariantCulture, "SELECT * FROM {0} WHERE {1} = {2}", QueryFactory.COSTEAN_SURVEY_TABLE, QueryFactory.KEY_FIELD, key);
	}
	#endregion

	#region OreBody Queries
	/// <summary>
	/// The assay table name is a parameter because there can be more than one assay table. It is
	/// inserted as given, without brackets or escaping.
	/// </summary>
	public static string AssayRecord(string assayTable, int assayKey)
	{
		return string.Format(CultureInfo.InvariantCulture, "SELECT * FROM {0} WHERE {1} = {2}", assayTable, QueryFactory.KEY_FIELD, assayKey);
	}
	public static string AssaysForCollar(string assayTable, string collarID)
	{
		// Sorting by from and then to keeps intervals in downhole order, and intervals with the
		// same start come out shortest first.
		return string.Format(CultureInfo.InvariantCulture, "SELECT * FROM {0} WHERE {1} = '{2}' ORDER BY {3}, {4}", assayTable, QueryFactory.ASSAY_HOLEID, EscapeLiteral(collarID), QueryFactory.ASSAY_FROM, QueryFactory.ASSAY_TO);
	}
	/// <summary>
	/// Selects intervals that overlap [from, to] with both ends inclusive: FromDepth &lt;= to AND
	/// ToDepth &gt;= from. For from 10 and to 20, the intervals 5–12 and 20–30 match, and 25–30
	/// does not.
	/// </summary>
	public static string AssaysForCollar(string assayTable, string collarID, double from, double to)
	{
		return string.Format(CultureInfo.InvariantCulture, "SELECT * FROM {0} WHERE {1} = '{2}' AND {3} <= {5} AND {4} >= {6} ORDER BY {3}, {4}", assayTable, QueryFactory.ASSAY_HOLEID, EscapeLiteral(collarID), QueryFactory.ASSAY_FROM, QueryFactory.ASSAY_TO, to, from);
	}
	/// <summary>
	/// Returns only the key, from and to columns, enough to desurvey each interval and write the
	/// result back with UpdateAssay.
	/// </summary>
	public static string AssaysSegmentsForCollar(string assayTable, string collarID)
	{
		return string.Format(CultureInfo.InvariantCulture, "SELECT {0}, {2}, {3} FROM {1} WHERE {4} = '{5}' ORDER BY {2}, {3}", QueryFactory.KEY_FIELD, assayTable, QueryFactory.ASSAY_FROM, QueryFactory.ASSAY_TO, QueryFactory.ASSAY_HOLEID, EscapeLiteral(collarID));
	}
	/// <summary>
	/// This has no hole-id filter, so it returns the intervals of every collar in the table, in no
	/// stated order.
	/// </summary>
	public static string AssaysSegments(string assayTable)
	{
		return string.Format(CultureInfo.InvariantCulture, "SELECT {0}, {2}, {3} FROM {1}", QueryFactory.KEY_FIELD, assayTable, QueryFactory.ASSAY_FROM, QueryFactory.ASSAY_TO);
	}
	/// <summary>
	/// UPDATE_ASSAY_TEMPLATE takes the table at {0} and the key at {1}. The from coordinates fill
	/// {2} to {4} and the to coordinates fill {5} to {7}.
	/// </summary>
	public static string UpdateAssay(string assayTable, int assayID, double xFrom, double yFrom, double zFrom, double xTo, double yTo, double zTo)
	{
		return string.Format(System.Globalization.CultureInfo.InvariantCulture, UPDATE_ASSAY_TEMPLATE, assayTable, assayID, xFrom, yFrom, zFrom, xTo, yTo, zTo);
	}
	public static string AssayInsert(string assayTable, string collarID, double from, double to)
	{
		return string.Format(CultureInfo.InvariantCulture, "INSERT INTO {0} ({1}, {2}, {3}) VALUES ('{4}', {5}, {6})", assayTable, QueryFactory.ASSAY_HOLEID, QueryFactory.ASSAY_FROM, QueryFactory.ASSAY_TO, EscapeLiteral(collarID), from, to);
	}
	#endregion

	#region Metadata

	public static string DBFieldNameFromMetadata(string table, string key, string keyValue)
	{
		// Finds metadata rows by table, key and value, a lookup in reverse compared with
		// MetadataFor. The whole row is returned, and the field name sits in the Field column.
		return string.Format(CultureInfo.InvariantCulture, "SELECT * FROM {0} WHERE [{1}] = '{2}' AND [{3}] = '{4}' AND [{5}] = '{6}'", "_Metadata", QueryFactory.METADATA_TABLE, EscapeLiteral(table), QueryFactory.METADATA_KEY, EscapeLiteral(key), QueryFactory.METADATA_VALUE, EscapeLiteral(keyValue));
	}
	public static string MetadataFor(string table, string field, string key)
	{
		// A null field drops the Field condition, so all fields of the table that carry this key
		// match.
		if (field == null)
			return string.Format(CultureInfo.InvariantCulture, "SELECT * FROM {0} WHERE [{1}] = '{2}' AND [{3}] = '{4}'", "_Metadata", QueryFactory.METADATA_TABLE, EscapeLiteral(table), QueryFactory.METADATA_KEY, EscapeLiteral(key));
		else
			return string.Format(CultureInfo.InvariantCulture, "SELECT * FROM {0} WHERE [{1}] = '{2}' AND [{3}] = '{4}' AND [{5}] = '{6}'", "_Metadata", QueryFactory.METADATA_TABLE, EscapeLiteral(table), QueryFactory.METADATA_FIELD, EscapeLiteral(field), QueryFactory.METADATA_KEY, EscapeLiteral(key));
	}
	public static string MetadataFor(string table, string field)
	{
		return string.Format(CultureInfo.InvariantCulture, "SELECT * FROM {0} WHERE [{1}] = '{2}' AND [{3}] = '{4}'", "_Metadata", QueryFactory.METADATA_TABLE, EscapeLiteral(table), QueryFactory.METADATA_FIELD, EscapeLiteral(field));
	}
	public static string MetadataFor(string table)
	{
		return string.Format(CultureInfo.InvariantCulture, "SELECT * FROM {0} WHERE [{1}] = '{2}'", "_Metadata", QueryFactory.METADATA_TABLE, EscapeLiteral(table));
	}
	#endregion

	#region Utility Methods
	/// <summary>
	/// Pairs fields[n] with values[n] through AND conditions. An empty fields array produces no
	/// WHERE clause and deletes every row of the table. If values is shorter than fields, indexing
	/// it throws.
	/// </summary>
	public static string DeleteFromTable(string table, string[] fields, object[] values)
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder();

		sb.AppendFormat(CultureInfo.InvariantCulture, "DELETE FROM {0}", table);
		if (fields.Length > 0)
		{
			sb.Append(" WHERE");
			for (int n = 0; n < fields.Length; n++)
			{
				if (n > 0)
					sb.Append(" AND");
				sb.AppendFormat(CultureInfo.InvariantCulture, " [{0}] = {1}", fields[n], ObjectToValueString(values[n]));
			}
		}

		return sb.ToString();
	}
	/// <summary>
	/// Field names are bracketed and the table name is not. The fields and values are matched only
	/// by position, and the two arrays are looped separately, so their lengths are not checked
	/// against each other.
	/// </summary>
	public static string Insert(string table, string[] fields, object[] values)
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder();

		sb.AppendFormat(CultureInfo.InvariantCulture, "INSERT INTO {0} (", table);
		for (int n = 0; n < fields.Length; n++)
		{
			if (n > 0)
				sb.Append(", ");
			sb.AppendFormat(CultureInfo.InvariantCulture, "[{0}]", fields[n]);
		}
		sb.Append(") VALUES (");
		// String values are quoted and escaped. Other values are written unquoted, in
		// InvariantCulture.
		for (int n = 0; n < values.Length; n++)
		{
			if (n > 0)
				sb.Append(", ");
			sb.Append(ObjectToValueString(values[n]));
		}
		sb.Append(")");

		return sb.ToString();
	}
	/// <summary>
	/// Returns a format string and not finished SQL. For fields ["A","B"] with types string and
	/// double, the VALUES part reads ('{0}', {1}), ready for a later string.Format call.
	/// </summary>
	public static string InsertTemplate(string table, string[] fields, Type[] valueTypes)
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder();

		sb.AppendFormat(CultureInfo.InvariantCulture, "INSERT INTO {0} (", table);
		for (int n = 0; n < fields.Length; n++)
		{
			if (n > 0)
				sb.Append(", ");
			sb.AppendFormat(CultureInfo.InvariantCulture, "[{0}]", fields[n]);
		}
		sb.Append(") VALUES (");
		for (int n = 0; n < valueTypes.Length; n++)
		{
			if (n > 0)
				sb.Append(", ");
			sb.Append(TypeToTemplateFormatString(valueTypes[n], n));
		}
		sb.Append(")");

		return sb.ToString();
	}
	/// <summary>
	/// The same as the Type overload, except that the table name is also bracketed and the string
	/// test is made on FieldTypeMapping.String.
	/// </summary>
	public static string InsertTemplate(string table, string[] fields, FieldTypeMapping[] valueTypes)
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder();

		sb.AppendFormat(CultureInfo.InvariantCulture, "INSERT INTO [{0}] (", table);
		for (int n = 0; n < fields.Length; n++)
		{
			if (n > 0)
				sb.Append(", ");
			sb.AppendFormat(CultureInfo.InvariantCulture, "[{0}]", fields[n]);
		}
		sb.Append(") VALUES (");
		for (int n = 0; n < valueTypes.Length; n++)
		{
			if (n > 0)
				sb.Append(", ");
			sb.Append(TypeToTemplateFormatString(valueTypes[n], n));
		}
		sb.Append(")");

		return sb.ToString();
	}
	/// <summary>
	/// A string like a'b becomes 'a''b'. Any other value is converted with InvariantCulture and
	/// left unquoted, so 3.25 stays 3.25. A null value throws at GetType.
	/// </summary>
	public static string ObjectToValueString(object value)
	{
		if (value.GetType() == typeof(string))
			return string.Format(CultureInfo.InvariantCulture, "'{0}'", EscapeLiteral((string)value));
		return Convert.ToString(value, CultureInfo.InvariantCulture);
	}
	public static string TypeToTemplateFormatString(Type valueType, int paramNum)
	{
		// "{{{0}}}" prints literal braces around the number, so paramNum 2 gives '{2}' for strings
		// and {2} for any other type.
		if (valueType == typeof(string))
			return string.Format(CultureInfo.InvariantCulture, "'{{{0}}}'", paramNum);
		return string.Format(CultureInfo.InvariantCulture, "{{{0}}}", paramNum);
	}
	/// <summary>
	/// Only FieldTypeMapping.String is quoted, and every other mapping becomes a bare placeholder.
	/// </summary>
	public static string TypeToTemplateFormatString(FieldTypeMapping valueType, int paramNum)
	{
		if (valueType == FieldTypeMapping.String)
			return string.Format(CultureInfo.InvariantCulture, "'{{{0}}}'", paramNum);
		return string.Format(CultureInfo.InvariantCulture, "{{{0}}}", paramNum);
	}

	/// <summary>
	/// Doubling each single quote keeps it inside the SQL literal, so x'y becomes x''y. A null
	/// input returns null, and string.Format renders null as empty text, so a null id ends up as
	/// ''.
	/// </summary>
	private static string EscapeLiteral(string value)
	{
		if (value == null)
			return null;
		return value.Replace("'", "''");
	}

	#endregion

	#region Update Templates
	/// <summary>
	/// Placeholder {0} is the key, {1} to {3} are the Mid coordinates, {4} is the segment length
	/// and {5} is the table, which is why UpdateSurvey_Table passes the table last.
	/// </summary>
	const string UPDATE_SURVEY_TEMPLATE = "UPDATE {5} SET MidX" + FIELD_SUFIX + " = {1}, MidY" + FIELD_SUFIX + " = {2}, MidZ" + FIELD_SUFIX + " = {3}, SegmentLength" + FIELD_SUFIX + " = {4} WHERE __Key" + FIELD_SUFIX + " = {0}";
	const string UPDATE_COSTEN_SURVEY_TEMPLATE = "UPDATE CosteanSurvey SET MidX" + FIELD_SUFIX + " = {1}, MidY" + FIELD_SUFIX + " = {2}, MidZ" + FIELD_SUFIX + " = {3}, SegmentLength" + FIELD_SUFIX + " = {4} WHERE __Key" + FIELD_SUFIX + " = {0}";
	/// <summary>
	/// The column names are written out with FIELD_SUFIX instead of using the ASSAY_* constants, so
	/// renaming a constant does not change this text.
	/// </summary>
	const string UPDATE_ASSAY_TEMPLATE = "UPDATE {0} SET FromX" + FIELD_SUFIX + " = {2}, FromY" + FIELD_SUFIX + " = {3}, FromZ" + FIELD_SUFIX + " = {4}, ToX" + FIELD_SUFIX + " = {5}, ToY" + FIELD_SUFIX + " = {6}, ToZ" + FIELD_SUFIX + " = {7} WHERE __Key" + FIELD_SUFIX + " = {1}";

	/// <summary>
	/// For table "Survey", id 7 and x, y, z, length of 1.5, 2, 3 and 4, this gives "UPDATE Survey
	/// SET MidX_DB = 1.5, MidY_DB = 2, MidZ_DB = 3, SegmentLength_DB = 4 WHERE __Key_DB = 7".
	/// </summary>
	public static string UpdateSurvey_Table(string table, int surveyID, double x, double y, double z, double segmentLength)
	{
		return string.Format(CultureInfo.InvariantCulture, UPDATE_SURVEY_TEMPLATE, surveyID, x, y, z, segmentLength, table);
	}

	#endregion
}
}
