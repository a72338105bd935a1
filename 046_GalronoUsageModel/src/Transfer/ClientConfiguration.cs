/*
 * Describes the client installation that is sent with uploaded reports, and turns it into a
 * system-information record with a derived identifier. The boolean constructor fills every
 * property from the environment, the registry helpers and the native licence check. The
 * parameterless constructor leaves every property at its default. ToSystemInfo copies the
 * properties and hashes them into SystemID, so equal properties and an equal licence name always
 * give the same ID.
 */
using System;
using System.Text;
using System.Security.Cryptography;

using Galrono.UsageModel.ServiceModel;
using Galrono.UsageModel.Utilities;

namespace Galrono.UsageModel.Transfer
{
    public class ClientConfiguration
    {
        public enum BundleStatus { UNKNOWN, BUNDLE, STANDALONE }

        public string ProductVersion { get; set; }
        public string OS { get; set; }
        public string Platform { get; set; }
        public string GUID { get; set; }
        public string Product { get; set; }
        public Constants.LicenceType License { get; set; }
        public BundleStatus Bundle { get; set; }
        public int ProVersion { get; set; }

        public ClientConfiguration()
        {
        }

        public ClientConfiguration(bool initialize)
        {
            // With false nothing is read, and the result matches the parameterless constructor.
            if (!initialize) return;

            string product = "Discover";
            // Only the major and minor version numbers are kept, joined by a dot.
            string os = Environment.OSVersion.Version.Major + "." + Environment.OSVersion.Version.Minor;
            string platform = Environment.Is64BitOperatingSystem ? "64Bit" : "32Bit";
            string guid = Utilities.Utilities.GetUserGUID();
            string version = Utilities.Utilities.GetDiscoverVersion();
            Bundle = Utilities.Utilities.GetBundleStatus();
            ProVersion = Utilities.Utilities.GetProVersion();

            OS = os;
            ProductVersion = version;
            Platform = platform;
            GUID = guid;
            Product = product;
            License = SecurityCall.GetLicenceType();
        }

        public SystemInformation ToSystemInfo(Licence licence)
        {
            var sys = new SystemInformation 
            { 
                OS = this.OS, 
                Platform = this.Platform, 
                Product = this.Product,
                ProductVersion = this.ProductVersion, 
                Reports = null, 
                UserID = this.GUID, 
                SystemID = null, 
                Bundle = this.Bundle.ToString(), 
                ProVersion = this.ProVersion, 
                Licence = licence 
            };
            // SystemID is the MD5 of the concatenated fields, encoded by ByteArrayToString. The 16
            // hash bytes therefore give a 22-character ID. The licence passed in must not be null,
            // because its FriendlyName is read here.
            MD5 md5 = MD5.Create();
            var sysString = sys.OS + sys.Platform + sys.Product +
                            sys.ProductVersion + sys.UserID + sys.Licence.FriendlyName + 
                            sys.Bundle + sys.ProVersion;
            byte[] hashBytes = md5.ComputeHash(Encoding.ASCII.GetBytes(sysString));
            sys.SystemID = Utilities.Utilities.ByteArrayToString(hashBytes);
            return sys;
        }


    }
}
