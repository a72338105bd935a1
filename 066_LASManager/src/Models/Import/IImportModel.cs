/*
 * Contract for importing a list of LAS files into a drillhole table under an ITemplateModel, with
 * members that name the target project and table, reopen the project, view the log and report
 * errors.
 */
namespace LASManager.Models.Import
{
    using System.Collections.Generic;
    using LASManager.Models.Template;

    public interface IImportModel
    {
        ITemplateModel Template { get; set; }

        void ImportLASFileData(IList<string> LASFiles);
        string GetTableFilePath(string baseDir, string tableName);

        bool CopyTableAs(string tableName);

        string DrillholeTableName { get; set; }

        string DrillholeProjectName { get; set; }
        string DrillholeProjectPath { get; set; }

        void ReOpenDrillholeProject();
        void ViewLog();
        
        void Dispose();

        bool Errors { get; }
    }
}
