using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

namespace Galrono.IO.LASImport.Properties
{
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0"),
     DebuggerNonUserCode]
    internal class Resources
    {

        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    ResourceManager temp =
                        new ResourceManager("Galrono.IO.LASImport.Properties.Resources",
                            typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get => resourceCulture;
            set => resourceCulture = value;
        }

        internal static string DOWNHOLE_TABLE_NAME_CREATE => ResourceManager.GetString("DOWNHOLE_TABLE_NAME_CREATE", resourceCulture);

        internal static string DOWNHOLE_TABLE_NAME_INVALID => ResourceManager.GetString("DOWNHOLE_TABLE_NAME_INVALID", resourceCulture);

        internal static string DOWNHOLE_TABLE_SELECTION_REQUIRED =>
            ResourceManager.GetString("DOWNHOLE_TABLE_SELECTION_REQUIRED", resourceCulture);

        internal static string DRILLHOLE_PROJECT_FAILED_UPDATE => ResourceManager.GetString("DRILLHOLE_PROJECT_FAILED_UPDATE", resourceCulture);

        internal static string DRILLHOLE_PROJECT_NULL => ResourceManager.GetString("DRILLHOLE_PROJECT_NULL", resourceCulture);

        internal static string DRILLHOLE_PROJECT_TABLE_ADDED => ResourceManager.GetString("DRILLHOLE_PROJECT_TABLE_ADDED", resourceCulture);

        internal static string DRILLHOLE_PROJECT_TABLE_EXISTS => ResourceManager.GetString("DRILLHOLE_PROJECT_TABLE_EXISTS", resourceCulture);

        internal static string DRILLHOLE_PROJECT_TABLE_METADATA_UPDATED =>
            ResourceManager.GetString("DRILLHOLE_PROJECT_TABLE_METADATA_UPDATED", resourceCulture);

        internal static string DRILLHOLE_TABLE_DEPTHFROM_NOTFOUND => ResourceManager.GetString("DRILLHOLE_TABLE_DEPTHFROM_NOTFOUND", resourceCulture);

        internal static string DRILLHOLE_TABLE_DEPTHFROM_OUT_OF_RANGE =>
            ResourceManager.GetString("DRILLHOLE_TABLE_DEPTHFROM_OUT_OF_RANGE", resourceCulture);

        internal static string DRILLHOLE_TABLE_DEPTHTO_NOTFOUND => ResourceManager.GetString("DRILLHOLE_TABLE_DEPTHTO_NOTFOUND", resourceCulture);

        internal static string DRILLHOLE_TABLE_DEPTHTO_OUT_OF_RANGE => ResourceManager.GetString("DRILLHOLE_TABLE_DEPTHTO_OUT_OF_RANGE", resourceCulture);

        internal static string DRILLHOLE_TABLE_HOLEID_NOTFOUND => ResourceManager.GetString("DRILLHOLE_TABLE_HOLEID_NOTFOUND", resourceCulture);

        internal static string DRILLHOLE_TABLE_HOLEID_OUT_OF_RANGE => ResourceManager.GetString("DRILLHOLE_TABLE_HOLEID_OUT_OF_RANGE", resourceCulture);

        internal static string DROP_TABLE => ResourceManager.GetString("DROP_TABLE", resourceCulture);

        internal static string DUPLICATE_TABLE_NAME => ResourceManager.GetString("DUPLICATE_TABLE_NAME", resourceCulture);

        internal static string FIELDS_NOT_FOUND => ResourceManager.GetString("FIELDS_NOT_FOUND", resourceCulture);

        internal static string HOLE_ID_ERROR => ResourceManager.GetString("HOLE_ID_ERROR", resourceCulture);

        internal static string IMPORT_LOG_APPLY_TEMPLATE => ResourceManager.GetString("IMPORT_LOG_APPLY_TEMPLATE", resourceCulture);

        internal static string IMPORT_LOG_BACKUP_SAVED_FAILED => ResourceManager.GetString("IMPORT_LOG_BACKUP_SAVED_FAILED", resourceCulture);

        internal static string IMPORT_LOG_BACKUP_SAVED_TO => ResourceManager.GetString("IMPORT_LOG_BACKUP_SAVED_TO", resourceCulture);

        internal static string IMPORT_LOG_COLUMN_DIFFS => ResourceManager.GetString("IMPORT_LOG_COLUMN_DIFFS", resourceCulture);

        internal static string IMPORT_LOG_CREATE_PARAMETER_TABLE => ResourceManager.GetString("IMPORT_LOG_CREATE_PARAMETER_TABLE", resourceCulture);

        internal static string IMPORT_LOG_CREATE_WELL_TABLE => ResourceManager.GetString("IMPORT_LOG_CREATE_WELL_TABLE", resourceCulture);

        internal static string IMPORT_LOG_DOWNHOLE_FILEPATH => ResourceManager.GetString("IMPORT_LOG_DOWNHOLE_FILEPATH", resourceCulture);

        internal static string IMPORT_LOG_FAILED_TO_SAVE_TABLE => ResourceManager.GetString("IMPORT_LOG_FAILED_TO_SAVE_TABLE", resourceCulture);

        internal static string IMPORT_LOG_HOLEID_ERROR => ResourceManager.GetString("IMPORT_LOG_HOLEID_ERROR", resourceCulture);

        internal static string IMPORT_LOG_HOLEID_VALUE => ResourceManager.GetString("IMPORT_LOG_HOLEID_VALUE", resourceCulture);

        internal static string IMPORT_LOG_LAS_FIELD_MAP_ERROR => ResourceManager.GetString("IMPORT_LOG_LAS_FIELD_MAP_ERROR", resourceCulture);

        internal static string IMPORT_LOG_LAS_FILES_SELECTED => ResourceManager.GetString("IMPORT_LOG_LAS_FILES_SELECTED", resourceCulture);

        internal static string IMPORT_LOG_NO_RECORDS_COPIED => ResourceManager.GetString("IMPORT_LOG_NO_RECORDS_COPIED", resourceCulture);

        internal static string IMPORT_LOG_PROCESSED_RECORDS_N_OF_M => ResourceManager.GetString("IMPORT_LOG_PROCESSED_RECORDS_N_OF_M", resourceCulture);

        internal static string IMPORT_LOG_READING_LAS => ResourceManager.GetString("IMPORT_LOG_READING_LAS", resourceCulture);

        internal static string IMPORT_LOG_READING_TABLE_ROWS => ResourceManager.GetString("IMPORT_LOG_READING_TABLE_ROWS", resourceCulture);

        internal static string IMPORT_LOG_RECORDS_FAILED_COPY => ResourceManager.GetString("IMPORT_LOG_RECORDS_FAILED_COPY", resourceCulture);

        internal static string IMPORT_LOG_TABLE_UPDATED => ResourceManager.GetString("IMPORT_LOG_TABLE_UPDATED", resourceCulture);

        internal static string IMPORT_LOG_TEMPLATE_MODE => ResourceManager.GetString("IMPORT_LOG_TEMPLATE_MODE", resourceCulture);

        internal static string IMPORT_LOG_TOTAL_RECORDS_COPIED => ResourceManager.GetString("IMPORT_LOG_TOTAL_RECORDS_COPIED", resourceCulture);

        internal static string IMPORT_UNABLE_TO_CREATE_DATASTORE => ResourceManager.GetString("IMPORT_UNABLE_TO_CREATE_DATASTORE", resourceCulture);

        internal static string OPTIONS_DUP_FIELD_NAME => ResourceManager.GetString("OPTIONS_DUP_FIELD_NAME", resourceCulture);

        internal static string OPTIONS_INVALID_FIELD_NAME => ResourceManager.GetString("OPTIONS_INVALID_FIELD_NAME", resourceCulture);

        internal static string OPTIONS_NULL_VALUE_REQUIRED => ResourceManager.GetString("OPTIONS_NULL_VALUE_REQUIRED", resourceCulture);

        internal static string PROGRESS_BACKING_UP_DOWNHOLE_TABLE => ResourceManager.GetString("PROGRESS_BACKING_UP_DOWNHOLE_TABLE", resourceCulture);

        internal static string PROGRESS_FILE_1_N => ResourceManager.GetString("PROGRESS_FILE_1_N", resourceCulture);

        internal static string PROGRESS_RECORDS_TO_TABLE => ResourceManager.GetString("PROGRESS_RECORDS_TO_TABLE", resourceCulture);

        internal static string PROGRESS_UNABLE_TO_BACKUP => ResourceManager.GetString("PROGRESS_UNABLE_TO_BACKUP", resourceCulture);

        internal static string PROGRESS_UPDATE_DOWNHOLE_TABLE => ResourceManager.GetString("PROGRESS_UPDATE_DOWNHOLE_TABLE", resourceCulture);

        internal static string PROGRESS_WRITE_RECORDS => ResourceManager.GetString("PROGRESS_WRITE_RECORDS", resourceCulture);

        internal static string PROGRESS_WRITE_TEMP_TABLE => ResourceManager.GetString("PROGRESS_WRITE_TEMP_TABLE", resourceCulture);

        internal static string TABLE_NAME_REQUIRED => ResourceManager.GetString("TABLE_NAME_REQUIRED", resourceCulture);

        internal static string TEMPLATE_DEPTH_FROM_REQUIRED => ResourceManager.GetString("TEMPLATE_DEPTH_FROM_REQUIRED", resourceCulture);

        internal static string TEMPLATE_DEPTH_TO_REQUIRED => ResourceManager.GetString("TEMPLATE_DEPTH_TO_REQUIRED", resourceCulture);

        internal static string TEMPLATE_FROM_TO_FIELD_COUNT_MISMATCH =>
            ResourceManager.GetString("TEMPLATE_FROM_TO_FIELD_COUNT_MISMATCH", resourceCulture);

        internal static string TEMPLATE_NAME_REQUIRED => ResourceManager.GetString("TEMPLATE_NAME_REQUIRED", resourceCulture);

        internal static string TEMPLATE_NULL_VALUE_NUMERIC => ResourceManager.GetString("TEMPLATE_NULL_VALUE_NUMERIC", resourceCulture);

        internal static string TEMPLATE_TO_FIELDS_NOT_EXIST_DOWNHOLE_TABLE =>
            ResourceManager.GetString("TEMPLATE_TO_FIELDS_NOT_EXIST_DOWNHOLE_TABLE", resourceCulture);

        internal static string TEMPLATE_WELLID_REQUIRED => ResourceManager.GetString("TEMPLATE_WELLID_REQUIRED", resourceCulture);

        internal static string TEMPLATE_WIDTH_ERROR => ResourceManager.GetString("TEMPLATE_WIDTH_ERROR", resourceCulture);

        internal static string UNABLE_TO_MAP_TEMPLATE_TO_DOWNHOLE_FIELDS =>
            ResourceManager.GetString("UNABLE_TO_MAP_TEMPLATE_TO_DOWNHOLE_FIELDS", resourceCulture);

        internal static string UNABLE_TO_READ_LAS_FILE => ResourceManager.GetString("UNABLE_TO_READ_LAS_FILE", resourceCulture);
    }
}
