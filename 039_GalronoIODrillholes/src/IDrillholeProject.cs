namespace Galrono.IO.Drillholes
{
    /// <summary>
    /// A drillhole project's tables, field mappings and units, as DrillholeProject holds them.
    /// </summary>
    public interface IDrillholeProject
    {
        string Name { get; set; }
        DataStore ProjectDatabase { get; }

        DrillholeTable DrillholeCollarTable { get; set; }
        DrillholeTable DrillholeSurveyTable { get; set; }
        DrillholeTable CosteanCollarTable { get; set; }
        DrillholeTable CosteanSurveyTable { get; set; }
        DrillholeTable[] AssayTables { get; set; }
        DrillholeTable[] SurfaceTables { get; set; }
        DrillholeTable TopographyTable { get; set; }
        DrillholeTable PolygonTable { get; set; }

        /// <summary>
        /// Each indexer is read and set per mapping value of its own table kind.
        /// </summary>
        string this[DrillholeCollarFields mapping] { get; set; }
        string this[DrillholeSurveyFields mapping] { get; set; }
        string this[CosteanCollarFields mapping] { get; set; }
        string this[CosteanSurveyFields mapping] { get; set; }
        /// <summary>
        /// Assay mappings are keyed by table name as well, because each assay table has its own
        /// set.
        /// </summary>
        string this[string assayTableName, AssayFields mapping] { get; set; }
        string this[PolygonFields mapping] { get; set; }

        CosteanSegmentLengthType CosteanSegmentLengthType { get; set; }
        CosteanSurveyType CosteanSurveyType { get; set; }
        bool IsNegativeDipDown { get; set; }
        string DepthUnits { get; set; }
        string MapUnits { get; set; }

        /// <summary>
        /// The three column names are handed back through the out parameters.
        /// </summary>
        bool GetAssayFieldAssignments(string assayTableName, out string strHoleIDField,
            out string strFromField, out string strToField);
    }
}
