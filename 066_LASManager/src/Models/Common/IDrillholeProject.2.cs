/*
 * Contract for a drillhole project that is released through IDisposable and exposes its name,
 * path, downhole tables, table fields and module status.
 */
namespace LASManager.Models.Common
{
    using System;
    using System.Collections.Generic;

    public interface IDrillholeProject : IDisposable
    {
        string DrillholeProjectName { get; }
        string DrillholeProjectPath { get; }

        string[] GetDownholeTables();

        List<string> GetAssayTableFields(string tableName);

        bool IsDrillholeModuleRunning();

        bool TableExistsInDrillholeProject(string tableName);
    }
}
