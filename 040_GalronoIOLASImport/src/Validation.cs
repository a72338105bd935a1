using System;
using System.Collections.Generic;
using System.Linq;
using Galrono.Core.MIController;
using Galrono.IO.LASImport.Properties;

namespace Galrono.IO.LASImport
{
    /// <summary>
    /// Checks LAS files against a template before an import: each file must read, give a hole ID
    /// and hold every curve the template maps. Files that fail are listed in FilesInError with the
    /// reason; progress is reported as a percentage.
    /// </summary>
    public class Validation
    {
        private readonly GalronoConnection _mapInfo;
        private readonly ITemplate _template;
        private readonly DrillholeProject _drillholeProject;
        private readonly IList<string> _lasFiles;

        public EventHandler<ProgressArgs> ReportProgress;

        public Validation(GalronoConnection mapInfo, ITemplate template, DrillholeProject drillholeProject, IList<string> lasFiles)
        {
            _mapInfo = mapInfo;
            _template = template;
            _drillholeProject = drillholeProject;
            _lasFiles = lasFiles;
        }

        public List<string> FilesInError { get; private set; }

        public void Run()
        {
            FilesInError = new List<string>();
            string[] curves = _template.GetRequiredFields().Skip(1)
                .Concat(_template.FromFields.Select(x => x.Name))
                .Distinct(StringComparer.OrdinalIgnoreCase).ToArray();
            for (int i = 0; i < _lasFiles.Count; i++)
            {
                string error = string.Empty;
                try
                {
                    var reader = new LasReader.LasReader();
                    reader.Read(_lasFiles[i]);
                    string holeID = DataUtility.GetHoleIdValue(reader.WellInfo.WellHoleId, _template.WellId);
                    string[] missing = curves.Where(c => !reader.FieldNames.Contains(c, StringComparer.OrdinalIgnoreCase)).ToArray();
                    if (DataUtility.ValidateHoleID(holeID, 254, out error) && missing.Length > 0)
                        error = string.Format(Resources.FIELDS_NOT_FOUND, string.Join(", ", missing));
                }
                catch (Exception ex)
                {
                    error = Resources.UNABLE_TO_READ_LAS_FILE + " " + ex.Message;
                }
                if (error.Length > 0)
                    FilesInError.Add(_lasFiles[i] + ": " + error);
                if (ReportProgress != null)
                    ReportProgress(this, new ProgressArgs((i + 1) * 100 / _lasFiles.Count));
            }
        }
    }
}
