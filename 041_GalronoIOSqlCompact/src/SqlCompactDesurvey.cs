using System;
using System.Data.SqlServerCe;
using System.Data.Common;
using System.Collections.Generic;
using Galrono;
using static Galrono.MiTab;
using Galrono.Core.Geometry;

namespace Galrono.IO.SqlCompact
{
    /// <summary>
    /// Moves mapped spatial table features into compact database tables and writes computed
    /// drillhole coordinates back onto assay and survey rows.
    /// </summary>
    public static class SqlCompactDesurvey
    {
        /// <summary>
        /// Copies every non-deleted feature into outputTable through a TableDirect result set, then
        /// adds a unique index on __Key_DB. Returns false only when the progress callback asks to
        /// abort. The index is created even after an abort.
        /// </summary>
        public static bool BulkImport_SqlCompact(DbConnection connection, Dictionary<string, string> fieldNameMapping, 
            IntPtr inputTable, string outputTable, string[] sourceFieldNames, FieldTypeMapping[] sourceFieldTypes, 
            int rowCount, IProgressCallback progress)
        {
            bool result = true;
            
            using (var command = new SqlCeCommand(outputTable, connection as SqlCeConnection))
            {
                command.CommandType = System.Data.CommandType.TableDirect;
                int featureID = 0;
                int lastFeatureID = -1;
                int featureCount = 0;
                using (SqlCeResultSet resultSet = command.ExecuteResultSet(ResultSetOptions.Scrollable | ResultSetOptions.Updatable))
                {
                    // Three parallel arrays share one position per mapping entry. The keys of
                    // fieldNameMapping are destination columns and the values are source field
                    // names.
                    var mappedSourceFieldOrdinals = new int[fieldNameMapping.Count];
                    var mappedDestinationFieldOrdinals = new int[fieldNameMapping.Count];
                    var mappedFieldTypes = new FieldTypeMapping[fieldNameMapping.Count];
                    int i = 0;

                    foreach (string inputField in fieldNameMapping.Keys)
                    {
                        // Gives -1 when the source name is not among sourceFieldNames. The copy
                        // loop indexes sourceFieldTypes with this ordinal without checking it, so
                        // every mapped source name has to exist.
                        mappedSourceFieldOrdinals[i] = Array.IndexOf(sourceFieldNames, fieldNameMapping[inputField]);
                        mappedDestinationFieldOrdinals[i] = resultSet.GetOrdinal(inputField);
                        if (mappedSourceFieldOrdinals[i] >= 0)
                            mappedFieldTypes[i] = sourceFieldTypes[mappedSourceFieldOrdinals[i]];
                        i++;
                    }

                    // Passing -1 asks for the first feature id. A negative result ends the loop.
                    featureID = mitab_mfal_c_next_feature_id(inputTable, -1);
                    IntPtr feature;
                    SqlCeUpdatableRecord record;
                    double x = 0;
                    double y = 0;
                    // Sets the progress step to about a tenth of the rows, with a minimum of 1 so
                    // the modulo below never divides by zero. For example, 250 rows gives a report
                    // every 25 features, and 7 rows gives a report every feature.
                    int count = rowCount / 10 < 1 ? 1 : rowCount / 10;

                    // lastFeatureID stays at -1, so this guard only stops on negative ids, abort
                    // or end of table.
                    while (featureID >= 0 && featureID > lastFeatureID && result)
                    {
                        feature = mitab_mfal_c_read_feature(inputTable, featureID);

                        if (!mitab_mfal_c_get_deleted(feature))
                        {
                            record = resultSet.CreateRecord();

                            for (i = 0; i < fieldNameMapping.Count; i++)
                            {
                                switch (sourceFieldTypes[mappedSourceFieldOrdinals[i]])
                                {
                                    case FieldTypeMapping.CHAR:
                                        record.SetString(mappedDestinationFieldOrdinals[i], mitab_mfal_c_get_field_as_string(feature, mappedSourceFieldOrdinals[i]));
                                        break;
                                    case FieldTypeMapping.DATE:
                                        string dateStr = mitab_mfal_c_get_field_as_string(feature, mappedSourceFieldOrdinals[i]);
                                        // An empty date string leaves the column unset instead of
                                        // passing "" to the date parser.
                                        if (dateStr.Length > 0)
                                        {
                                            record.SetDateTime(mappedDestinationFieldOrdinals[i], MIConnection.ToDateTime(dateStr));
                                        }
                                        break;
                                    case FieldTypeMapping.FLOAT:
                                        record.SetDouble(mappedDestinationFieldOrdinals[i], mitab_mfal_c_get_field_as_double(feature, mappedSourceFieldOrdinals[i]));
                                        break;
                                    case FieldTypeMapping.INTEGER:
                                        // The value is read as a double and truncated toward zero,
                                        // so 3.9 is stored as 3.
                                        record.SetValue(mappedDestinationFieldOrdinals[i], (int)mitab_mfal_c_get_field_as_double(feature, mappedSourceFieldOrdinals[i]));
                                        break;
                                    case FieldTypeMapping.LOGICAL:
                                        // Only the exact string "T" counts as true. Anything else,
                                        // including "t", is stored as false.
                                        record.SetBoolean(mappedDestinationFieldOrdinals[i], mitab_mfal_c_get_field_as_string(feature, mappedSourceFieldOrdinals[i]).Equals("T") ? true : false);
                                        break;
                                    case FieldTypeMapping.X:
                                        // ROWID-typed features use the central location looked up
                                        // by featureCount, the running index that also counts
                                        // deleted features. If that lookup fails, vertex 0 of part
                                        // 1 is used. Other features use vertex 0 of part 0.
                                        if (mitab_mfal_c_get_type(feature) == FeatureType.ROWID)
                                        {
                                            if (MIConnection.Instance.GetCenterObjectLocation(true, true, true, outputTable, featureCount, ref x, ref y))
                                            {
                                                record.SetDouble(mappedDestinationFieldOrdinals[i], x);
                                            }
                                            else
                                            {
                                                record.SetDouble(mappedDestinationFieldOrdinals[i], mitab_mfal_c_get_vertex_x(feature, 1, 0));
                                            }
                                        }
                                        else
                                        {
                                            record.SetDouble(mappedDestinationFieldOrdinals[i], mitab_mfal_c_get_vertex_x(feature, 0, 0));
                                        }
                                        break;
                                    case FieldTypeMapping.Y:
                                        if (mitab_mfal_c_get_type(feature) == FeatureType.ROWID)
                                        {
                                            if (MIConnection.Instance.GetCenterObjectLocation(true, true, true, outputTable, featureCount, ref x, ref y))
                                            {
                                                record.SetDouble(mappedDestinationFieldOrdinals[i], y);
                                            }
                                            else
                                            {
                                                record.SetDouble(mappedDestinationFieldOrdinals[i], mitab_mfal_c_get_vertex_y(feature, 1, 0));
                                            }
                                        }
                                        else
                                        {
                                            record.SetDouble(mappedDestinationFieldOrdinals[i], mitab_mfal_c_get_vertex_y(feature, 0, 0));
                                        }
                                        break;
                                }
                            }

                            resultSet.Insert(record);
                        }

                        // The native feature is released for deleted and non-deleted features
                        // alike.
                        mitab_mfal_c_destroy_feature(feature);

                        // The check runs before featureCount is incremented, so the first feature
                        // always reports at step 0.
                        if (progress != null && featureCount % count == 0)
                        {
                            progress.StepTo(featureCount);

                            if (progress.IsAborting)
                                result = false;
                        }

                        featureCount++;
                        featureID = mitab_mfal_c_next_feature_id(inputTable, featureID);
                    }
                }
                
                // Now create indices
                using (SqlCeCommand command2 = ((SqlCeConnection)connection).CreateCommand())
                {
                    // Closing brackets are doubled so a table name containing "]" stays inside the
                    // bracketed identifier. The save methods seek on this MainKey index.
                    command2.CommandText = String.Format("CREATE UNIQUE INDEX MainKey ON [{0}] ({1})", outputTable.Replace("]", "]]"), "__Key_DB");
                    command2.ExecuteNonQuery();
                }

            }

            return result;
        }

        /// <summary>
        /// Writes the from and to coordinates of each assay segment onto the row whose MainKey
        /// value equals segmentKeys[i]. The three arrays must be the same length. Keys with no
        /// matching row are skipped. The shared command is put back into Text mode afterwards.
        /// </summary>
        public static void SaveAssayDesurveyResults_SqlCompact(DbCommand commandGeneric, string collarID, string assayTable, int[] segmentKeys, IPoint3D[] startSegmentPoints, IPoint3D[] endSegmentPoints)
        {
            SqlCeCommand command = commandGeneric as SqlCeCommand;
            command.CommandType = System.Data.CommandType.TableDirect;
            command.CommandText = assayTable;
            command.IndexName = "MainKey";

            using (SqlCeResultSet resultSet = command.ExecuteResultSet(ResultSetOptions.Scrollable | ResultSetOptions.Updatable))
            {
                // Get reference to fields in result set
                int fromX = resultSet.GetOrdinal("FromX_DB");
                int fromY = resultSet.GetOrdinal("FromY_DB");
                int fromZ = resultSet.GetOrdinal("FromZ_DB");
                int toX = resultSet.GetOrdinal("ToX_DB");
                int toY = resultSet.GetOrdinal("ToY_DB");
                int toZ = resultSet.GetOrdinal("ToZ_DB");

                for (int i=0; i < segmentKeys.Length; i++)
                {
                    // Read positions the cursor on the row found by Seek. Without it, the updates
                    // would not land on that row.
                    if (resultSet.Seek(DbSeekOptions.FirstEqual, segmentKeys[i]) && resultSet.Read())
                    {
                        resultSet.SetDouble(fromX, startSegmentPoints[i].X);
                        resultSet.SetDouble(fromY, startSegmentPoints[i].Y);
                        resultSet.SetDouble(fromZ, startSegmentPoints[i].Z);
                        resultSet.SetDouble(toX, endSegmentPoints[i].X);
                        resultSet.SetDouble(toY, endSegmentPoints[i].Y);
                        resultSet.SetDouble(toZ, endSegmentPoints[i].Z);
                        resultSet.Update();
                    }
                }
            }

            command.CommandType = System.Data.CommandType.Text;
        }

        /// <summary>
        /// Writes midpoints and segment lengths onto survey rows by key. When the last two keys are
        /// equal, the final point is added as a copy of the previous row instead of overwriting it.
        /// </summary>
        public static void SaveSurveyDesurveyResults_SqlCompact(DbCommand commandGeneric, string surveyTable, string collarID, int[] surveyKeys, IPoint3D[] surveyPoints, double[] surveyLengths)
        {
            SqlCeCommand command = commandGeneric as SqlCeCommand;
            command.CommandType = System.Data.CommandType.TableDirect;
            command.CommandText = surveyTable;
            command.IndexName = "MainKey";

            // Check that last two values are identical (they'll be the same end point)
            int numSurveyRecords = surveyKeys.Length - 1;

            using (SqlCeResultSet resultSet = command.ExecuteResultSet(ResultSetOptions.Scrollable | ResultSetOptions.Updatable))
            {
                // Get reference to fields in result set
                int midX = resultSet.GetOrdinal("MidX_DB");
                int midY = resultSet.GetOrdinal("MidY_DB");
                int midZ = resultSet.GetOrdinal("MidZ_DB");
                int segmentLength = resultSet.GetOrdinal("SegmentLength_DB");

                for (int i = 0; i < numSurveyRecords; i++)
                {
                    if (resultSet.Seek(DbSeekOptions.FirstEqual, surveyKeys[i]) && resultSet.Read())
                    {
                        resultSet.SetDouble(midX, surveyPoints[i].X);
                        resultSet.SetDouble(midY, surveyPoints[i].Y);
                        resultSet.SetDouble(midZ, surveyPoints[i].Z);
                        resultSet.SetDouble(segmentLength, surveyLengths[i]);
                        resultSet.Update();
                    }
                }

                // The cursor is still on the row updated for the last loop key, which is the same
                // key as the final entry. Its values are copied into the new row.
                if (numSurveyRecords > 0 && surveyKeys[numSurveyRecords] == surveyKeys[numSurveyRecords - 1])
                {
                    object[] values = new object[resultSet.VisibleFieldCount];
                    resultSet.GetValues(values);
                    SqlCeUpdatableRecord record = resultSet.CreateRecord();
                    // Column 0 is left unset on the copy, so the inserted row does not carry the
                    // same value in that column.
                    for (int i = 1; i < values.Length; i++)
                    {
                        record.SetValue(i, values[i]);
                    }
                    record.SetDouble(midX, surveyPoints[numSurveyRecords].X);
                    record.SetDouble(midY, surveyPoints[numSurveyRecords].Y);
                    record.SetDouble(midZ, surveyPoints[numSurveyRecords].Z);
                    record.SetDouble(segmentLength, surveyLengths[numSurveyRecords]);
                    resultSet.Insert(record);
                }
                else
                {
                    if (resultSet.Seek(DbSeekOptions.FirstEqual, surveyKeys[numSurveyRecords]) && resultSet.Read())
                    {
                        resultSet.SetDouble(midX, surveyPoints[numSurveyRecords].X);
                        resultSet.SetDouble(midY, surveyPoints[numSurveyRecords].Y);
                        resultSet.SetDouble(midZ, surveyPoints[numSurveyRecords].Z);
                        resultSet.SetDouble(segmentLength, surveyLengths[numSurveyRecords]);
                        resultSet.Update();
                    }
                }
            }

            // Restores Text mode because the caller's command is reused.
            command.CommandType = System.Data.CommandType.Text;
        }

    }
}
