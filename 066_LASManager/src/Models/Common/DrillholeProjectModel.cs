/*
 * Answers questions about the current drillhole project through a GalronoConnection opened in the
 * constructor: the project's name and path, its downhole tables, and which fields of a table hold
 * data rather than the hole ID and depth columns. The instance queries all share that connection,
 * and Dispose releases it. The module check is a static call and does not touch the connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.Composition;
using Galrono.Core.MIController;
using LASManager.Properties;

namespace LASManager.Models.Common
{
    /// <summary>
    /// NonShared means each importer gets its own instance and so its own GalronoConnection, which
    /// Dispose releases.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class DrillholeProjectModel : IDrillholeProject, IDisposable
    {
        private GalronoConnection _mapInfo;

        [ImportingConstructor]
        public DrillholeProjectModel()
        {
            _mapInfo = new GalronoConnection(true);
        }

        public string DrillholeProjectName
        {
            get { return _mapInfo.GetDrillholeProject(); }
        }


        public bool IsDrillholeModuleRunning()
        {
            if (!GalronoConnection.IsDrillholeModuleRunning())
                return false;
            return true;
        }


        public string DrillholeProjectPath
        {
            get { return _mapInfo.GetDrillholeProjectPath(); }
        }

        public bool TableExistsInDrillholeProject(string tableName)
        {
            var exists = false;
            var tables = _mapInfo.GetDrillholeDownholeTableArray();
            // Is this table  in the drillhole project?
            if (tables != null && tables.Count() > 0)
            {
                // Table names match without regard to case, so "Assay" matches "ASSAY". A null or
                // empty table array leaves the result false.
                exists = tables.Where(x => String.Compare(x, tableName, true) == 0).Any();
            }
            return exists;
        }


        public List<string> GetAssayTableFields(string tableName)
        {
            var mitable = new MITable(_mapInfo, tableName);
            var fields = new List<string>();
            // Each metadata value is read as a 1-based column number and turned into the 0-based
            // index that GetFieldName expects. For example, a value of 3 selects field index 2.
            fields.Add(mitable.GetFieldName(Convert.ToInt32(mitable.GetMetadata(Settings.Default.DEPTH_FROM_KEY)) - 1));
            fields.Add(mitable.GetFieldName(Convert.ToInt32(mitable.GetMetadata(Settings.Default.DEPTH_HOLEID_KEY)) - 1));
            fields.Add(mitable.GetFieldName(Convert.ToInt32(mitable.GetMetadata(Settings.Default.DEPTH_TO_KEY)) - 1));
            // Except removes the hole ID and both depth fields, and it also drops duplicate names.
            // The remaining fields keep their table order.
            return mitable.GetFieldArray(false).Except(fields).ToList();
        }

        public string[]GetDownholeTables()
        {
            return _mapInfo.GetDrillholeDownholeTableArray();
        }

        public void Dispose()
        {
            if (_mapInfo != null)
                _mapInfo.Dispose();
        }
    }
}
