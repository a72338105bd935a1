/*
 * One stored usage report, tied by SystemID to a system and, when ProgramID is set, to a program.
 */
namespace Galrono.UsageModel.ServiceModel
{
    using System;

    public class Report
    {
        public Report( ) {}

        public int ReportID { get; set; }
        public string SystemID { get; set; }
        public Int32? Frequency { get; set; }
        public string RawID { get; set; }
        public int ReportingPeriod { get; set; }
        public Int32? Uptime { get; set; }
        /// <summary>
        /// Nullable, so a report can exist while its program is still unresolved, with
        /// ProgramIdentity left empty.
        /// </summary>
        public int? ProgramID { get; set; }

        public virtual SystemInformation SystemInformation { get; set; }
        public virtual ProgramIdentity ProgramIdentity { get; set; }
    }
}
