/*
 * Join record pairing a report ID with a program ID and both linked objects.
 */
namespace Galrono.UsageModel.ServiceModel
{
    public class ReportMap
    {
        public int ReportID { get; set; }
        public int ProgramID { get; set; }

        public virtual Report Report { get; set; }
        public virtual ProgramIdentity ProgramIdentity { get; set; }
    }
}
