/*
 * Declares the drillhole project queries that DrillholeProjectModel answers through its
 * connection: name, path, module state, downhole tables and assay fields.
 */
using System.Collections.Generic;

namespace LASManager.Models.Common
{
    public interface IDrillholeProject
    {
        string DrillholeProjectName { get; }
        string DrillholeProjectPath { get; }
        bool IsDrillholeModuleRunning();
        bool TableExistsInDrillholeProject(string tableName);
        List<string> GetAssayTableFields(string tableName);
        string[]GetDownholeTables();
    }
}
