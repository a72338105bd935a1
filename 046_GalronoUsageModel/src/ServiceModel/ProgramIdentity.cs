/*
 * Central program record: an ID and a friendly name, plus collections of the menu-ID maps,
 * program-code maps and reports that refer to it.
 */
namespace Galrono.UsageModel.ServiceModel
{
    using System.Collections.Generic;

    public class ProgramIdentity
    {
        /// <summary>
        /// Each collection starts as an empty HashSet, so callers can add items without a null
        /// check, and duplicate references to the same object are kept only once.
        /// </summary>
        public ProgramIdentity()
        {
            this.MenuIDMaps = new HashSet<MenuIDMap>();
            this.ProgramCodeMaps = new HashSet<ProgramCodeMap>();
            this.Reports = new HashSet<Report>();
        }

        public int ProgramID { get; set; }
        public string FriendlyName { get; set; }

        public virtual ICollection<MenuIDMap> MenuIDMaps { get; set; }
        public virtual ICollection<ProgramCodeMap> ProgramCodeMaps { get; set; }
        public virtual ICollection<Report> Reports { get; set; }
    }
}
