/*
 * Describes one reporting system: OS, platform, product and version details, user and system IDs,
 * a licence code, and a bundle name, plus links to its reports and licence.
 */
namespace Galrono.UsageModel.ServiceModel
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    public class SystemInformation
    {
        public SystemInformation()
        {
            // Reports starts as an empty set, so a new system can collect reports without a null
            // check.
            Reports = new HashSet<Report>();
        }

        public string OS { get; set; }
        public string Platform { get; set; }
        public string ProductVersion { get; set; }
        public string UserID { get; set; }
        public string SystemID { get; set; }
        public string Product { get; set; }
        public int LicenseCode { get; set; }
        public string Bundle { get; set; }
        public int ProVersion { get; set; }

        /// <summary>
        /// Report points back to SystemInformation, so leaving Reports out of data-contract
        /// serialization keeps the serializer from following that loop.
        /// </summary>
        [IgnoreDataMember]
        public virtual ICollection<Report> Reports { get; set; }
        public virtual Licence Licence { get; set; }
    }
}
