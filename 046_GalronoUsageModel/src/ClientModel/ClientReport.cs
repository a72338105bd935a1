/*
 * Client-side record of one usage report: a counter, menu and feature codes, reporting period,
 * plus optional uptime and last-use time.
 */
using System;

namespace Galrono.UsageModel.ClientModel
{
    [Serializable]
    public class ClientReport
    {
        public int Frequency { get; set; }
        public int MenuCode { get; set; }
        public string FeatureCode { get; set; }
        public int ReportingPeriod { get; set; }
        /// <summary>
        /// Uptime and LastUse are nullable, so a report can leave them unset instead of sending
        /// zero or a default date.
        /// </summary>
        public int? Uptime { get; set; }
        public DateTime? LastUse { get; set; }
    }
}
