/*
 * Static helpers that create the drillhole and costean tables and read and update their collar,
 * survey and assay rows over ADO.NET. The table-level helpers build their SQL here with
 * bracket-quoted names. The data helpers take their SQL from QueryFactory and read result columns
 * by position, so each column index used here must match the select list QueryFactory produces.
 * Most data helpers take a caller-owned DbCommand, overwrite its CommandText and dispose any
 * reader before returning, so one command can serve a sequence of calls but not while a reader on
 * it is still open. Missing data is signalled through NaN, extreme sentinels, empty or infinite
 * boxes, or untouched ref arguments rather than through exceptions.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Text;
using Galrono.Core.Geometry;
using Galrono.IO;

namespace Galrono.Drillholes.Desurvey
{
	public static class DbUtilities
	{
		/// <summary>
		/// Doubles each ']' so the name can sit inside [ ] brackets without closing the identifier
		/// early, and turns null into an empty name. Example: "a]b" becomes "a]]b", which is
		/// emitted as [a]]b].
		/// </summary>
		private static string EscapeIdentifier(string name)
		{
			return (name ?? string.Empty).Replace("]", "]]");
		}

		/// <summary>
		/// Counts the INFORMATION_SCHEMA.TABLES rows whose TABLE_NAME equals the given name and
		/// returns true on any match. Single quotes are doubled so the name stays one string
		/// literal. The scalar is cast straight to int, so the provider must return an int for the
		/// count.
		/// </summary>
		public static bool DoesTableExist(DbConnection connection, string table)
		{
			using (DbCommand command = connection.CreateCommand())
			{
				command.CommandText = string.Format("SELECT count(*) FROM INFORMATION_SCHEMA.TABLES where TABLE_NAME = '{0}'", (table ?? string.Empty).Replace("'", "''"));
				int count = (int)command.ExecuteScalar();
				if (count > 0)
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Drops the table by its bracket-quoted name. The method returns true for any nonzero
		/// result, and ExecuteNonQuery returns -1 for statements other than INSERT, UPDATE and
		/// DELETE, so only a zero count gives false.
		/// </summary>
		public static bool DeleteTable(DbConnection connection, string table)
		{
			using (DbCommand command = connection.CreateCommand())
			{
				command.CommandText = string.Format("DROP TABLE [{0}]", (table ?? string.Empty).Replace("]", "]]"));
				int count = command.ExecuteNonQuery();

				if (count != 0)
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// With unique set, adds a UNIQUE constraint named after the field plus "Key"; otherwise
		/// creates a plain index named after the field plus "Index". Example: table Survey, field
		/// HoleID and unique true give ALTER TABLE [Survey] ADD CONSTRAINT [HoleIDKey] UNIQUE
		/// ([HoleID]). The constraint and index names are derived from the field name alone.
		/// </summary>
		public static void CreateKey(DbConnection connection, string tableName, string keyField, bool unique)
		{
			using (DbCommand command = connection.CreateCommand())
			{
				if (unique)
				{
					command.CommandText = string.Format("ALTER TABLE [{0}] ADD CONSTRAINT [{1}Key] UNIQUE ([{1}])", EscapeIdentifier(tableName), EscapeIdentifier(keyField));
				}
				else
				{
					command.CommandText = string.Format("CREATE INDEX [{1}Index] ON [{0}] ([{1}])", EscapeIdentifier(tableName), EscapeIdentifier(keyField));
				}
				command.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Creates a unique index named MainKey on the __Key_DB column, which is the identity
		/// column CreateTable adds, so CreateTable must have run on this table first.
		/// </summary>
		public static bool CreateMainKey(DbConnection connection, string table)
		{
			int count;

			using (DbCommand command = connection.CreateCommand())
			{
				command.CommandText = string.Format("CREATE UNIQUE INDEX MainKey ON [{0}] ({1})", EscapeIdentifier(table), "__Key_DB");
				count = command.ExecuteNonQuery();
			}
            
			if (count == -1) //-1 indicates success
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Builds one CREATE TABLE statement from three parallel arrays walked by fieldNames'
		/// index, so fieldTypes and fieldSize need at least fieldNames.Length entries. fieldSize is
		/// read only for String fields. An unsupported FieldTypeMapping throws
		/// NotSupportedException before anything is sent to the database.
		/// </summary>
		public static bool CreateTable(DbConnection connection, string table, string[] fieldNames, FieldTypeMapping[] fieldTypes, int[] fieldSize)
		{
			// The statement starts with the __Key_DB int identity column, seeded at 0 and stepping
			// by 1, and a trailing comma, so user fields get a separator only from the second one
			// on. Example: names {HoleID, Depth}, types {String, Double} and sizes {20, 0} give
			// create table [T] (__Key_DB int IDENTITY(0,1),[HoleID] nvarchar(20),[Depth] float).
			StringBuilder sb = new StringBuilder();

			//Auto increment type
			sb.AppendFormat("create table [{0}] ({1} int IDENTITY(0,1),", EscapeIdentifier(table), "__Key_DB");
			int i;

			for (i = 0; i < fieldNames.Length; i++)
			{
				if (i > 0)
				{
					sb.AppendFormat(",");
				}

				switch (fieldTypes[i])
				{
					case FieldTypeMapping.String:
						sb.AppendFormat("[{0}] nvarchar({1})", EscapeIdentifier(fieldNames[i]), fieldSize[i]);
						break;
					case FieldTypeMapping.DateTime:
						sb.AppendFormat("[{0}] datetime", EscapeIdentifier(fieldNames[i]));
						break;
					// Double, Coordinate and Angle all become float columns, so the table itself
					// does not record which of the three a field was.
					case FieldTypeMapping.Double:
					case FieldTypeMapping.Coordinate:
					case FieldTypeMapping.Angle:
						sb.AppendFormat("[{0}] float", EscapeIdentifier(fieldNames[i]));
						break;
					case FieldTypeMapping.Integer:
						sb.AppendFormat("[{0}] int", EscapeIdentifier(fieldNames[i]));
						break;
					case FieldTypeMapping.Boolean:
						sb.AppendFormat("[{0}] bit", EscapeIdentifier(fieldNames[i]));
						break;
					default:
						throw new NotSupportedException("Field type in Tab file is not supported");
				}
			}
			sb.AppendFormat(")");

			// The finally block releases the command even when the DDL throws, and count is read
			// only after a successful execute.
			DbCommand command = connection.CreateCommand();
            int count;
            try
            {
                command.CommandText = sb.ToString();
                count = command.ExecuteNonQuery();
            }
            finally
            {
	            command?.Dispose();
            }
            // As in DeleteTable, the -1 that DDL yields counts as success; only a zero result
            // returns false.
            if (count != 0)
			{
				return true;
			}
			return false;
		}

		public static int GetTableRowCount(DbConnection connection, string table)
		{
			using (DbCommand command = connection.CreateCommand())
			{
				// Convert.ToInt32 accepts whatever numeric type the provider returns for COUNT(*),
				// where DoesTableExist relies on a direct int cast.
				command.CommandText = string.Format("SELECT COUNT(*) FROM [{0}]", (table ?? string.Empty).Replace("]", "]]"));
				return Convert.ToInt32(command.ExecuteScalar());
			}
		}

		/// <summary>
		/// Returns an empty array when no Collar table exists, so callers need no separate
		/// existence check. Column 1 of each row is cast to string and added in query order, and a
		/// null in that column would fail the cast.
		/// </summary>
		public static string[] GetAllDrillholeCollars(DbConnection connection)
		{
            List<string> list = new List<string>();

			if (DoesTableExist(connection, "Collar"))
			{
				using (DbCommand command = connection.CreateCommand())
				{
					command.CommandText = QueryFactory.CollarsAll();
					using (DbDataReader reader = command.ExecuteReader(CommandBehavior.SequentialAccess))
					{
						while (reader.Read())
						{
                            list.Add((string)reader[1]);
						}
					}
				}
			}
		    return list.ToArray();
		}

		/// <summary>
		/// Follows the same steps as GetAllDrillholeCollars, checking for the CosteanCollar table
		/// and using the costean collar query.
		/// </summary>
		public static string[] GetAllCosteanCollars(DbConnection connection)
		{
			List<string> list = new List<string>();

			if (DoesTableExist(connection, "CosteanCollar"))
			{
				using (DbCommand command = connection.CreateCommand())
				{
					command.CommandText = QueryFactory.CosteanCollarsAll();
					using (DbDataReader reader = command.ExecuteReader(CommandBehavior.SequentialAccess))
					{
						while (reader.Read())
						{
							list.Add((string)reader[1]);
						}
					}
				}
			}
			return list.ToArray();
		}

		//collarDip and collarAzimuth MAY BE known. Check collar is that they are or that they should be derived.
		public static void SetCollarDipAndAzimuthFromSurvey(DbConnection connection, DbCommand command, string collarID, ref double collarDip, ref double collarAzimuth)
		{
			// With no surveys, a drillhole defaults to azimuth 0 and dip -90. Only a NaN ref
			// argument is replaced; known values are neither changed nor written. For each NaN
			// value, the angle at the shallowest survey depth is used when one exists, then
			// written to the collar and copied back through the ref. Example: collarAzimuth NaN,
			// collarDip 60 and no surveys give a NaN minLength, so azimuth 0 is written and
			// collarDip stays 60.
			double azimuth = 0.0;
			double dip = -90.0;

			//Handle case where file does not contain information about azimuth at start of drillhole
			double minLength = GetSurveyMinLength(collarID, command);
			// minLength is fetched before either check, so its query runs even when neither angle
			// needs deriving. NaN means no minimum survey depth was found for the collar.
			if (double.IsNaN(collarAzimuth))
			{
				if (!double.IsNaN(minLength))
				{
					azimuth = GetSurveyMinLengthAzimuth(collarID, command, minLength);
				}
				SetCollarAzimuth(connection, command, collarID, azimuth);
				collarAzimuth = azimuth;
			}
			if (double.IsNaN(collarDip))
			{
				if (!double.IsNaN(minLength))
				{
					dip = GetSurveyMinLengthDip(collarID, command, minLength);
				}
				SetCollarDip(connection, command, collarID, dip);
				collarDip = dip;
			}
		}

        //collarDip and collarAzimuth MAY BE known. Check collar is that they are or that they should be derived.
        public static void SetCosteanCollarDipAndAzimuthFromSurvey(DbConnection connection, DbCommand command, string collarID, ref double collarDip, ref double collarAzimuth)
        {
            // Both costean defaults are 0. The lookup runs with 0.1 as its length bound, and a
            // found row replaces both defaults. After that, only the NaN ref values are written to
            // the costean collar and copied back. Unlike the drillhole version, the lookup always
            // runs, and a missing survey leaves dip at 0 rather than -90.
            double azimuth = 0.0;
            double dip = 0.0;

	        GetPreviousCosteanSurvey_SegmentsCumalative(command, collarID, 0.1, ref azimuth, ref dip);
			if (double.IsNaN(collarAzimuth))
            {
                SetCosteanCollarAzimuth(connection, command, collarID, azimuth);
                collarAzimuth = azimuth;
            }
            if (double.IsNaN(collarDip))
            {
                SetCosteanCollarDip(connection, command, collarID, dip);
                collarDip = dip;
            }
        }

        /// <summary>
        /// Each table-wide update here runs one QueryFactory statement and ignores the affected-row
        /// count. Nothing in this class records that it has run, so callers decide how often each
        /// one is applied.
        /// </summary>
        public static void SetSurveyDipInverted(DbCommand command)
		{
			command.CommandText = QueryFactory.SurveysInvertDip();
			command.ExecuteNonQuery();
		}

        public static void SetCosteanSurveyDipInverted(DbCommand command)
		{
		    command.CommandText = QueryFactory.CosteanSurveysInvertDip();
		    command.ExecuteNonQuery();
		}

        public static void SetCosteanSurveyOrderFromDepth(DbCommand command)
        {
            command.CommandText = QueryFactory.CosteanSurveysSetOrderFromDepth();
            command.ExecuteNonQuery();
        }

        public static void SetCollarDipInverted(DbCommand command)
		{
			command.CommandText = QueryFactory.CollarsInvertDip();
			command.ExecuteNonQuery();
		}

        public static void SetCosteanCollarDipInverted(DbCommand command)
        {
            command.CommandText = QueryFactory.CosteanCollarsInvertDip();
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Each setter below overwrites the passed command's CommandText and executes it, so that
        /// command must already be bound to an open connection. Any earlier text on the command is
        /// lost.
        /// </summary>
        public static void SetCollarLength(DbConnection connection, DbCommand command, string collarID, double length)
		{
			command.CommandText = QueryFactory.CollarSetLength(collarID, length);
			command.ExecuteNonQuery();
		}

		public static void SetCosteanCollarLength(DbConnection connection, DbCommand command, string collarID, double length)
		{
			command.CommandText = QueryFactory.CosteanCollarSetLength(collarID, length);
			command.ExecuteNonQuery();
		}

		public static void SetCollarDip(DbConnection connection, DbCommand command, string collarID, double dip)
		{
			command.CommandText = QueryFactory.CollarSetDip(collarID, dip);
			command.ExecuteNonQuery();
		}

        public static void SetCosteanCollarDip(DbConnection connection, DbCommand command, string collarID, double dip)
        {
            command.CommandText = QueryFactory.CosteanCollarSetDip(collarID, dip);
            command.ExecuteNonQuery();
        }

        public static void SetCollarAzimuth(DbConnection connection, DbCommand command, string collarID, double azimuth)
		{
			command.CommandText = QueryFactory.CollarSetAzimuth(collarID, azimuth);
			command.ExecuteNonQuery();
		}

		public static void SetCosteanCollarAzimuth(DbConnection connection, DbCommand command, string collarID, double azimuth)
		{
			command.CommandText = QueryFactory.CosteanCollarSetAzimuth(collarID, azimuth);
			command.ExecuteNonQuery();
		}

        /// <summary>
        /// Sends the bounds in min X, Y, Z then max X, Y, Z order. GetCollarBounds reads the same
        /// sequence back from columns 8 to 13.
        /// </summary>
        public static void SetCollarBounds(DbConnection connection, DbCommand command, string collarID, double minX, double minY, double minZ, double maxX, double maxY, double maxZ)
        {
            command.CommandText = QueryFactory.CollarSetBounds(collarID, minX, minY, minZ, maxX, maxY, maxZ);
            command.ExecuteNonQuery();
        }

        public static void SetCosteanCollarBounds(DbConnection connection, DbCommand command, string collarID, double minX, double minY, double minZ, double maxX, double maxY, double maxZ)
        {
            command.CommandText = QueryFactory.CosteanCollarSetBounds(collarID, minX, minY, minZ, maxX, maxY, maxZ);
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Starts from the defaults, lets GetPreviousSurvey overwrite them with the angles of the
        /// survey found before this length, then inserts a survey at length with those angles.
        /// Example: a previous survey with azimuth 45 and dip -60 gives a new row at length with 45
        /// and -60. With no earlier survey, the row gets the passed defaults, such as 0 and -90.
        /// </summary>
        public static void CreateSurveyEntry(DbConnection connection, DbCommand command, string collarID, double length, double defaultDip, double defaultAzimuth)
		{
			double azimuth = defaultAzimuth;
			double dip = defaultDip;

		    GetPreviousSurvey(command, collarID, length, ref azimuth, ref dip);
		    command.CommandText = QueryFactory.SurveyInsert(collarID, length, azimuth, dip);
			command.ExecuteNonQuery();
		}

		/// <summary>
		/// Inserts a costean survey with explicit coordinates taken from survey.X, Y and Z,
		/// together with depth, angles and ordering. No earlier survey is looked up.
		/// </summary>
		public static void CreateCosteanSurveyEntry_XYZ(DbConnection connection, DbCommand command, string collarID, Survey3D survey, double ordering, double depth, double azimuth, double dip)
		{
			command.CommandText = QueryFactory.CosteanSurveyInsert_XYZ(collarID, depth, azimuth, dip, survey.X, survey.Y, survey.Z, ordering);
			command.ExecuteNonQuery();
		}

		/// <summary>
		/// Takes its angles from the segment that GetPreviousCosteanSurvey_Segments finds for
		/// beforeLength, or from the defaults when none is found, and inserts a segment of length
		/// segmentToAdd.
		/// </summary>
		public static void CreateCosteanSurveyEntry_Segments(DbConnection connection, DbCommand command, string collarID, double beforeLength, double segmentToAdd, double defaultDip, double defaultAzimuth)
        {
            double azimuth = defaultAzimuth;
            double dip = defaultDip;

            GetPreviousCosteanSurvey_Segments(command, collarID, beforeLength, ref azimuth, ref dip);
            command.CommandText = QueryFactory.CosteanSurveyInsert_Segments(collarID, segmentToAdd, azimuth, dip);

            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Also stores ordering and depth. beforeOrdering is passed into the length parameter of
        /// GetPreviousCosteanSurvey_Segments, where it is compared with the running sum of segment
        /// lengths.
        /// </summary>
        public static void CreateCosteanSurveyEntry_Segments(DbConnection connection, DbCommand command, string collarID, double beforeOrdering, double segmentToAdd, double defaultDip, double defaultAzimuth, double ordering, double depth)
        {
            double azimuth = defaultAzimuth;
            double dip = defaultDip;

            GetPreviousCosteanSurvey_Segments(command, collarID, beforeOrdering, ref azimuth, ref dip);
            command.CommandText = QueryFactory.CosteanSurveyInsert_Segments(collarID, segmentToAdd, azimuth, dip, ordering, depth);

            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Works like the overload above, except that the inserted dip is always 0, so only the
        /// looked-up azimuth reaches the new row.
        /// </summary>
        public static void CreateCosteanSurveyEntry_Segments2(DbConnection connection, DbCommand command, string collarID, double beforeOrdering, double segmentToAdd, double defaultDip, double defaultAzimuth, double ordering, double depth)
        {
            double azimuth = defaultAzimuth;
            double dip = defaultDip;

            GetPreviousCosteanSurvey_Segments(command, collarID, beforeOrdering, ref azimuth, ref dip);
            command.CommandText = QueryFactory.CosteanSurveyInsert_Segments(collarID, segmentToAdd, azimuth, 0, ordering, depth);

            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Looks up angles with the cumulative-depth query at length and inserts a cumulative
        /// costean survey at that same length.
        /// </summary>
        public static void CreateCosteanSurveyEntry_SegmentsCumalative(DbConnection connection, DbCommand command, string collarID, double length, double defaultDip, double defaultAzimuth)
		{
			double azimuth = defaultAzimuth;
			double dip = defaultDip;

			GetPreviousCosteanSurvey_SegmentsCumalative(command, collarID, length, ref azimuth, ref dip);
			command.CommandText = QueryFactory.CosteanSurveyInsert_SegmentsCumalative(collarID, length, azimuth, dip);

			command.ExecuteNonQuery();
		}

		/// <summary>
		/// Reads only the first row, taking azimuth from column 0 and dip from column 1. When no
		/// row comes back, the ref values keep what the caller passed, which is how callers supply
		/// defaults, and the return value says which case happened.
		/// </summary>
		public static bool GetPreviousSurvey(DbCommand command, string collarID, double length, ref double azimuth, ref double dip)
		{
            bool found = false;

            command.CommandText = QueryFactory.SurveyBeforeDepth(collarID, length);
            using (DbDataReader reader = command.ExecuteReader(CommandBehavior.SequentialAccess))
            {
                if (reader.Read())
                {
                    azimuth = (double)reader[0];
                    dip = (double)reader[1];
                    found = true;
                }
            }
		    return found;
		}

		/// <summary>
		/// Walks the collar's survey rows in query order and adds column 8 to a running length. It
		/// stops at the first row whose running total exceeds length, so the angles come from the
		/// last row ending at or before length. Example: segments 5, 5, 5 and length 10 give totals
		/// 5, 10 and 15, so row 2's angles win. If the first segment already exceeds length,
		/// nothing is taken and false is returned.
		/// </summary>
		public static bool GetPreviousCosteanSurvey_Segments(DbCommand command, string collarID, double length, ref double azimuth, ref double dip)
        {
            double currentLength = 0.0;
            bool found = false;

            command.CommandText = QueryFactory.CosteanSurveysForCollar(collarID);
            using (DbDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    currentLength = currentLength + (double)reader[8];
                    if (currentLength > length)
                    {
                        break;
                    }
                    // A null azimuth or dip becomes 0 instead of keeping the caller's default or
                    // an earlier row's value.
                    if (reader[3] != DBNull.Value)
                    {
                        azimuth = (double)reader[3];
                    }
                    else
                    {
                        azimuth = 0.0;
                    }

                    if (reader[4] != DBNull.Value)
                    {
                        dip = (double)reader[4];
                    }
                    else
                    {
                        dip = 0.0;
                    }

                    found = true;
                }
            }
            return found;
        }

        /// <summary>
        /// Reads the first row of the cumulative-depth query. Azimuth in column 0 is cast directly,
        /// and a null dip becomes 0. With no row, both ref values stay as passed.
        /// </summary>
        public static bool GetPreviousCosteanSurvey_SegmentsCumalative(DbCommand command, string collarID, double length, ref double azimuth, ref double dip)
        {
            bool found = false;

            command.CommandText = QueryFactory.CosteanSurveyBeforeDepth(collarID, length);
            using (DbDataReader reader = command.ExecuteReader(CommandBehavior.SequentialAccess))
            {
                if (reader.Read())
                {
                    azimuth = (double)reader[0];
                    if (reader[1] != DBNull.Value)
                    {
                        dip = (double)reader[1];
                    }
                    else
                    {
                        dip = 0.0;
                    }
                    found = true;
                }
            }
            return found;
        }

        /// <summary>
        /// Returns the first and last survey points of a costean collar in query order. The first
        /// row builds firstPoint and a copy of it becomes lastPoint, and every later row overwrites
        /// lastPoint's key, X and Y. With one row both points match; with no rows both outs are
        /// null and the method returns false. firstPoint.Length is always NaN.
        /// </summary>
        public static bool GetCosteanSurveyEndsXYZ(DbCommand command, string collarID, out Survey3D firstPoint, out Survey3D lastPoint)
		{
			bool found = false;
			bool zAvailable = false;
			firstPoint = lastPoint = null;

			command.CommandText = QueryFactory.CosteanSurveysForCollar(collarID);
			using (DbDataReader reader = command.ExecuteReader(CommandBehavior.SequentialAccess))
			{
				while (reader.Read())
				{
					if (!found)
					{
						firstPoint = new Survey3D();

						firstPoint.Key = (int)reader[0];
						firstPoint.X = (double)reader[5];
						firstPoint.Y = (double)reader[6];
						object zStore = reader[7];
						if (zStore == DBNull.Value)
						{
							zAvailable = false;
						}
						else
						{
							zAvailable = true;
						}
						if (zAvailable)
						{
							firstPoint.Z = (double)zStore;
						}
						else
						{
							firstPoint.Z = Double.NaN;
						}
						firstPoint.Length = Double.NaN;

						found = true;

						lastPoint = firstPoint.Copy();
					}
					else
					{
						lastPoint.Key = (int)reader[0];
						lastPoint.X = (double)reader[5];
						lastPoint.Y = (double)reader[6];
						// Whether Z exists is decided from the first row alone. If that row's Z
						// was null, later rows' Z is never read, and lastPoint keeps the NaN
						// copied from firstPoint.
						if (zAvailable)
						{
							lastPoint.Z = (double)reader[7];
						}
					}
				}
			}
			return found;
		}

		/// <summary>
		/// Probes only the survey with key 0 and returns true when that row exists and its first
		/// column is not null.
		/// </summary>
		public static bool GetDrillholeDesurveySavedInDB(DbCommand command)
		{
			command.CommandText = QueryFactory.SurveyDesurvey(0);
			using (DbDataReader reader = command.ExecuteReader(CommandBehavior.SingleRow))
			{
				if (reader.Read())
				{
					object store = reader[0];
					if (store != DBNull.Value)
                    {
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Applies the same key-0 probe to the costean survey query.
		/// </summary>
		public static bool GetCosteanDesurveySavedInDB(DbCommand command)
		{
			command.CommandText = QueryFactory.CosteanSurveyDesurvey(0);
			using (DbDataReader reader = command.ExecuteReader(CommandBehavior.SingleRow))
			{
				if (reader.Read())
				{
					object store = reader[0];
					if (store != DBNull.Value)
                    {
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Downhole mode uses the drillhole survey query, and every other SurveyModes value uses
		/// the costean one. Depth, azimuth and dip are read from columns 2, 3 and 4.
		/// </summary>
		public static void GetDrillholeDesurvey(DbCommand command, int key, SurveyModes surveyMode, out double depth, out double azimuth, out double dip)
		{
            if (surveyMode == SurveyModes.Downhole)
            {
                command.CommandText = QueryFactory.Survey(key);
            }
            else 
            {
                command.CommandText = QueryFactory.CosteanSurvey(key);
            }

			// The preset NaN remains only when no row matches key. A matching row with null
			// columns yields 0 for those columns, so NaN and 0 mean different things to callers.
			depth = Double.NaN;
			azimuth = Double.NaN;
			dip = Double.NaN;

			using (DbDataReader reader = command.ExecuteReader(CommandBehavior.SingleRow))
			{
				if (reader.Read())
				{
					if (reader[2] != DBNull.Value)
					{
						depth = (double)reader[2];
					}
					else
					{
						depth = 0.0;
					}
					if (reader[3] != DBNull.Value)
					{
						azimuth = (double)reader[3];
					}
					else
					{
						azimuth = 0.0;
					}
					if (reader[4] != DBNull.Value)
					{
						dip = (double)reader[4];
					}
					else
					{
						dip = 0.0;
					}
				}
			}
		}

		/// <summary>
		/// Starts with minRL at double.MaxValue and maxRL at double.MinValue, so if neither table
		/// exists or every value is null, minRL is greater than maxRL on return. Drillhole values
		/// are taken first, and costean values can only widen the range. Example: collars spanning
		/// 100 to 250 and costeans spanning 90 to 200 give 90 and 250.
		/// </summary>
		public static void GetCollarMinMaxRL(DbConnection connection, List<string> collarIDs, out double minRL, out double maxRL)
		{
			minRL = double.MaxValue;
			maxRL = double.MinValue;

			using (DbCommand command = connection.CreateCommand())
			{
				//check if downhole collar is present
				if (DoesTableExist(connection, "Collar"))
				{
					command.CommandText = QueryFactory.CollarMinMaxRL(collarIDs);
					using (DbDataReader reader = command.ExecuteReader(CommandBehavior.SingleRow))
					{
						if (reader.Read())
						{
							object store = reader[0];
							if (store != DBNull.Value)
							{
								minRL = (double)store;
							}
							store = reader[1];
							if (store != DBNull.Value)
							{
								maxRL = (double)store;
							}
						}
					}
				}
				//check if costean collar is present
				if (DoesTableExist(connection, "CosteanCollar"))
				{
					// The same command is reused here, which works because the drillhole reader
					// was disposed when its using block ended.
					command.CommandText = QueryFactory.CosteanCollarMinMaxRL(collarIDs);
					using (DbDataReader reader2 = command.ExecuteReader(CommandBehavior.SingleRow))
					{
						if (reader2.Read())
						{
							object store = reader2[0];
							if (store != DBNull.Value)
							{
								if (minRL > (double)store)
								{
									minRL = (double)store;
								}
							}
							store = reader2[1];
							if (store != DBNull.Value)
							{
								if (maxRL < (double)store)
								{
									maxRL = (double)store;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// No matching collar gives an empty box, while a collar whose column 8 is null gives an
		/// infinite box. Only column 8 is tested for null; columns 9 to 13 are cast directly.
		/// </summary>
		public static BoundingBox GetCollarBounds(DbCommand command, string collarID)
		{
			BoundingBox box = null;

			command.CommandText = QueryFactory.CollarRecord(collarID);
			using (DbDataReader reader = command.ExecuteReader(CommandBehavior.SingleRow))
			{
				if (reader.Read())
				{
					object store = reader[8];
					if (store == DBNull.Value)
					{
						box = BoundingBox.CreateInfinite();
					}
					else
					{
						box = new BoundingBox();
						box.Min.X = (double)store;
						box.Min.Y = (double)reader[9];
						box.Min.Z = (double)reader[10];
						box.Max.X = (double)reader[11];
						box.Max.Y = (double)reader[12];
						box.Max.Z = (double)reader[13];
					}
				}
				else
				{
					box = BoundingBox.CreateEmpty();
				}
			}
			return box;
		}

		/// <summary>
		/// Uses the same empty, infinite and column 8 to 13 mapping as GetCollarBounds, applied to
		/// the costean collar record.
		/// </summary>
		public static BoundingBox GetCosteanCollarBounds(DbCommand command, string collarID)
		{
			BoundingBox box = null;

			command.CommandText = QueryFactory.CosteanCollarRecord(collarID);
			using (DbDataReader reader = command.ExecuteReader(CommandBehavior.SingleRow))
			{
				if (reader.Read())
				{
					object store = reader[8];
					if (store == DBNull.Value)
					{
						box = BoundingBox.CreateInfinite();
					}
					else
					{
						box = new BoundingBox();
						box.Min.X = (double)store;
						box.Min.Y = (double)reader[9];
						box.Min.Z = (double)reader[10];
						box.Max.X = (double)reader[11];
						box.Max.Y = (double)reader[12];
						box.Max.Z = (double)reader[13];
					}
				}
				else
				{
					box = BoundingBox.CreateEmpty();
				}
			}
			return box;
		}

		/// <summary>
		/// Returns 0 when the count query yields no row or a null value. Otherwise the value is
		/// cast straight to int.
		/// </summary>
		public static int GetCollarCount(DbCommand command)
		{
			int collarCount = 0;

			command.CommandText = QueryFactory.CollarsCount();
			using (DbDataReader reader = command.ExecuteReader(CommandBehavior.SingleResult))
			{
				if (reader.Read())
				{
					object store = reader[0];
					if (store != DBNull.Value)
                    {
						collarCount = (int)store;
					}
				}
			}
			return collarCount;
		}

		public static int GetCosteanCollarCount(DbCommand command)
		{
			int collarCount = 0;

			command.CommandText = QueryFactory.CosteanCollarsCount();
			using (DbDataReader reader = command.ExecuteReader(CommandBehavior.SingleResult))
			{
				if (reader.Read())
				{
					object store = reader[0];
					if (store != DBNull.Value)
                    {
						collarCount = (int)store;
					}
				}
			}
			return collarCount;
		}

		/// <summary>
		/// This getter and the ones after it return NaN when the aggregate has no row or is null,
		/// so callers test the result with double.IsNaN rather than comparing it with a number.
		/// </summary>
		public static double GetSurveyMaxLength(string collarID, DbCommand command)
		{
			double max = Double.NaN;

			command.CommandText = QueryFactory.SurveysMaxLength(collarID);
			using (DbDataReader reader = command.ExecuteReader(CommandBehavior.SingleResult))
			{
				if (reader.Read())
				{
					object store = reader[0];
					if (store != DBNull.Value)
					{
						max = (double)store;
					}
				}
			}
			return max;
		}

		public static double GetCosteanSurveyMaxLength(string collarID, DbCommand command)
		{
			double max = Double.NaN;

			command.CommandText = QueryFactory.CosteanSurveysMaxLength(collarID);
			using (DbDataReader reader = command.ExecuteReader(CommandBehavior.SingleResult))
			{
				if (reader.Read())
				{
					object store = reader[0];
					if (store != DBNull.Value)
					{
						max = (double)store;
					}
				}
			}
			return max;
		}

		/// <summary>
		/// The segment variants read aggregates from the costean segment queries and follow the
		/// same NaN-on-missing rule.
		/// </summary>
		public static double GetCosteanSurveyMaxLength_Segments(string collarID, DbCommand command)
		{
            double max = Double.NaN;

            command.CommandText = QueryFactory.CosteanSurveysMaxLength_Segments(collarID);
			using (DbDataReader reader = command.ExecuteReader(CommandBehavior.SingleResult))
			{
				if (reader.Read())
				{
					object store = reader[0];
					if (store != DBNull.Value)
					{
						max = (double)store;
					}
				}
			}
			return max;
		}

		public static double GetCosteanSurveyMaxOrdering_Segments(string collarID, DbCommand command)
		{
			double max = Double.NaN;

			command.CommandText = QueryFactory.CosteanSurveysMaxOrdering_Segments(collarID);
			using (DbDataReader reader = command.ExecuteReader(CommandBehavior.SingleResult))
			{
				if (reader.Read())
				{
					object store = reader[0];
					if (store != DBNull.Value)
					{
						max = (double)store;
					}
				}
			}
			return max;
		}

		public static double GetCosteanSurveyMaxDepth_Segments(string collarID, DbCommand command)
		{
			double max = Double.NaN;

			command.CommandText = QueryFactory.CosteanSurveysMaxDepth_Segments(collarID);
			using (DbDataReader reader = command.ExecuteReader(CommandBehavior.SingleResult))
			{
				if (reader.Read())
				{
					object store = reader[0];
					if (store != DBNull.Value)
					{
						max = (double)store;
					}
				}
			}
			return max;
		}

		public static double GetCosteanSurveyMinOrdering_Segments(string collarID, DbCommand command)
		{
			double min = Double.NaN;

			command.CommandText = QueryFactory.CosteanSurveysMinOrdering_Segments(collarID);
			using (DbDataReader reader = command.ExecuteReader(CommandBehavior.SingleResult))
			{
				if (reader.Read())
				{
					object store = reader[0];
					if (store != DBNull.Value)
					{
						min = (double)store;
					}
				}
			}
			return min;
		}

		public static double GetCosteanSurveyMinDepth_Segments(string collarID, DbCommand command)
		{
			double min = Double.NaN;

			command.CommandText = QueryFactory.CosteanSurveysMinDepth_Segments(collarID);
			using (DbDataReader reader = command.ExecuteReader(CommandBehavior.SingleResult))
			{
				if (reader.Read())
				{
					object store = reader[0];
					if (store != DBNull.Value)
					{
						min = (double)store;
					}
				}
			}
			return min;
		}

		public static double GetSurveyMinLength(string collarID, DbCommand command)
		{
			double min = Double.NaN;

			command.CommandText = QueryFactory.SurveysMinLength(collarID);
			using (DbDataReader reader = command.ExecuteReader(CommandBehavior.SingleResult))
			{
				if (reader.Read())
				{
					if (reader[0] != DBNull.Value)
					{
						min = (double)reader[0];
					}
				}
			}
			return min;
		}

		/// <summary>
		/// Unlike GetSurveyMinLength, a missing row or a null value gives 0 rather than NaN, so a
		/// real 0 cannot be told apart from no data. SetCollarDipAndAzimuthFromSurvey calls this
		/// only after a minimum depth has been found.
		/// </summary>
		public static double GetSurveyMinLengthDip(string collarID, DbCommand command, double depth)
		{
			double min = 0.0;

			command.CommandText = QueryFactory.SurveysMinLengthDip(collarID, depth);
			using (DbDataReader reader = command.ExecuteReader(CommandBehavior.SingleResult))
			{
				if (reader.Read())
				{
					if (reader[0] != DBNull.Value)
					{
						min = (double)reader[0];
					}
				}
			}
			return min;
		}

		public static double GetSurveyMinLengthAzimuth(string collarID, DbCommand command, double depth)
		{
			double min = 0.0;

			command.CommandText = QueryFactory.SurveysMinLengthAzimuth(collarID, depth);
			using (DbDataReader reader = command.ExecuteReader(CommandBehavior.SingleResult))
			{
				if (reader.Read())
				{
					if (reader[0] != DBNull.Value)
					{
						min = (double)reader[0];
					}
				}
			}
			return min;
		}

		public static double GetCosteanSurveyMinLength(string collarID, DbCommand command)
		{
			double min = Double.NaN;

			command.CommandText = QueryFactory.CosteanSurveysMinLength(collarID);
			using (DbDataReader reader = command.ExecuteReader(CommandBehavior.SingleResult))
			{
				if (reader.Read())
				{
					if (reader[0] != DBNull.Value)
					{
						min = (double)reader[0];
					}
				}
			}
			return min;
		}

		public static double GetCosteanSurveyMinLength_Segment(string collarID, DbCommand command)
		{
			double min = Double.NaN;

			command.CommandText = QueryFactory.CosteanSurveysMinLength_Segment(collarID);
			using (DbDataReader reader = command.ExecuteReader(CommandBehavior.SingleResult))
			{
				if (reader.Read())
				{
					if (reader[0] != DBNull.Value)
					{
						min = (double)reader[0];
					}
				}
			}
			return min;
		}

		/// <summary>
		/// Scans the collar's rows in assayTableName, with start in column 1 and end in column 2,
		/// and keeps the smallest positive width. Zero-width and reversed intervals are skipped.
		/// Example: intervals (0,2), (2,2.5) and (3,3) give 0.5.
		/// </summary>
		public static double GetAssayMinInterval(string collarID, string assayTableName, DbCommand command)
		{
            double min = double.MaxValue;
            command.CommandText = QueryFactory.AssaysSegmentsForCollar(assayTableName, collarID);
            using (DbDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    var start = (double)reader[1];
                    var end = (double)reader[2];
                    if (end > start)
                    {
                        var interval = end - start;
                        if (interval < min)
                        {
                            min = interval;
                        }
                    }
                }
            }
            // double.MaxValue marks that no positive interval was found, and the method turns it
            // into NaN. For example, rows holding only (3,3) give NaN.
            if (min == double.MaxValue)
            {
                return double.NaN;
            }
            return min;
        }

		/// <summary>
		/// Runs the same smallest-positive-interval scan over every row of the table, regardless of
		/// collar.
		/// </summary>
		public static double GetAssayMinInterval(string assayTableName, DbCommand command)
		{
			double min = double.MaxValue;
			command.CommandText = QueryFactory.AssaysSegments(assayTableName);
			using (DbDataReader reader = command.ExecuteReader())
			{
				while (reader.Read())
				{
					var start = (double)reader[1];
					var end = (double)reader[2];
					if (end > start)
					{
						var interval = end - start;
						if (interval < min)
						{
							min = interval;
						}
					}
				}
			}
			if (min == double.MaxValue)
			{
				return double.NaN;
			}
			return min;
		}
	}
}
