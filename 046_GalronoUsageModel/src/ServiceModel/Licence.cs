/*
 * Licence type holding a numeric code, a display name, and the collection of systems that
 * reference it.
 */
namespace Galrono.UsageModel.ServiceModel
{
    using System.Collections.Generic;
    using galrono = Galrono.UsageModel.Utilities.Constants;

    public class Licence
    {
        public Licence()
        {
        }

        /// <summary>
        /// FriendlyName becomes the enum member's name from ToString; LicenceCode stays 0 and
        /// Systems stays null until set.
        /// </summary>
        public Licence( galrono.LicenceType type )
        {
            FriendlyName = type.ToString();
        }

        public int LicenceCode { get; set; }
        public string FriendlyName { get; set; }

        public virtual ICollection< SystemInformation > Systems { get; set; }
    }
}
