using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using Galrono.UsageModel.ClientModel;
using Galrono.UsageModel.ServiceModel;
using Galrono.UsageModel.Transfer;
using Galrono.UsageModel.Utilities;
using Xunit;
using UsageUtilities = Galrono.UsageModel.Utilities.Utilities;

namespace Galrono.Tests.UsageModel
{
    public class UsageModelTests
    {
        [Fact]
        public void StoredReports_ReadBackThroughTheTypeGuard()
        {
            // GetTempFileName creates the file, so each write below overwrites it.
            string file = Path.GetTempFileName();
            try
            {
                List<ClientReport> reports = new List<ClientReport>
                {
                    new ClientReport { MenuCode = 8, Frequency = 3, ReportingPeriod = 2412, LastUse = new DateTime(2024, 12, 1) },
                    new ClientReport { FeatureCode = "Structure_Symbols", Uptime = 60 }
                };
                using (FileStream stream = File.Create(file))
                    new BinaryFormatter().Serialize(stream, reports);

                List<ClientReport> read = UsageUtilities.ReadFromStorage(file);
                Assert.Equal(2, read.Count);
                Assert.Equal(3, read[0].Frequency);
                Assert.Equal(60, read[1].Uptime);

                // Any other type in the file is refused, and the read gives null.
                using (FileStream stream = File.Create(file))
                    new BinaryFormatter().Serialize(stream, new List<Uri> { new Uri("http://x") });
                Assert.Null(UsageUtilities.ReadFromStorage(file));
            }
            finally
            {
                // Deleted here so the check after the try block reads a file that is gone.
                File.Delete(file);
            }
            // A missing file gives an empty list, unlike a refused type, which gives null.
            Assert.Empty(UsageUtilities.ReadFromStorage(file));
        }

        [Fact]
        public void Reports_UseTheMenuCodeElseTheFeatureCode()
        {
            // A nonzero MenuCode wins over FeatureCode; MenuCode 0 falls back to the feature.
            Report menu = UsageUtilities.CreateReport(new ClientReport { MenuCode = 601, FeatureCode = "ignored", Frequency = 2 }, "sys");
            Report feature = UsageUtilities.CreateReport(new ClientReport { MenuCode = 0, FeatureCode = "Graphing" }, "sys");

            Assert.Equal("601", menu.RawID);
            Assert.Equal("Graphing", feature.RawID);
            Assert.Equal("sys", feature.SystemID);
            // The period is the two-digit year followed by the two-digit month, as one integer.
            Assert.Equal(int.Parse(DateTime.Now.ToString("yyMM")), UsageUtilities.GetUsagePeriod());
        }

        [Fact]
        public void SystemFingerprint_IsAStableHashOfTheConfiguration()
        {
            ClientConfiguration config = new ClientConfiguration
            {
                OS = "6.1", Platform = "64Bit", Product = "Discover", ProductVersion = "2015",
                GUID = "user", Bundle = ClientConfiguration.BundleStatus.BUNDLE, ProVersion = 1500
            };
            // The licence type feeds the fingerprint, so DISK and ROAM below must differ.
            SystemInformation disk = config.ToSystemInfo(new Licence(Constants.LicenceType.DISK));

            // The length is fixed whatever the configuration holds.
            Assert.Equal(22, disk.SystemID.Length);
            Assert.Equal(disk.SystemID, config.ToSystemInfo(new Licence(Constants.LicenceType.DISK)).SystemID);
            Assert.NotEqual(disk.SystemID, config.ToSystemInfo(new Licence(Constants.LicenceType.ROAM)).SystemID);
            Assert.Equal("BUNDLE", disk.Bundle);
            Assert.Equal("user", disk.UserID);
        }

        /// <summary>
        /// Subclassed to reach the protected OnModelCreating; the connection string is never
        /// opened.
        /// </summary>
        private class ModelOnly : UsageServiceEntities
        {
            public ModelOnly() : base("Data Source=none") { }
            public DbModel Build()
            {
                DbModelBuilder builder = new DbModelBuilder();
                OnModelCreating(builder);
                // The provider and manifest token are given outright, so building the model never
                // asks a server for them.
                return builder.Build(new DbProviderInfo("System.Data.SqlClient", "2008"));
            }
        }

        [Fact]
        public void DatabaseModel_KeysAndColumnLimits_BuildWithoutAServer()
        {
            DbModel model = new ModelOnly().Build();

            var systems = model.StoreModel.EntityTypes.Single(t => t.Name == "SystemInformation");
            Assert.Equal(new[] { "SystemID" }, systems.KeyProperties.Select(p => p.Name).ToArray());
            // Platform is limited to 16 characters in the store.
            Assert.Equal(16, systems.Properties.Single(p => p.Name == "Platform").MaxLength);
            var menus = model.StoreModel.EntityTypes.Single(t => t.Name == "MenuIDMap");
            Assert.Equal(new[] { "MenuID" }, menus.KeyProperties.Select(p => p.Name).ToArray());
            // Reports are tied to a SystemInformation row.
            Assert.Contains(model.StoreModel.AssociationTypes, a => a.Name.Contains("Report_SystemInformation"));
        }
    }
}
