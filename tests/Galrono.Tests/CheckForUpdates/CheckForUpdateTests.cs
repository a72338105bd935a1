using System;
using System.IO;
using CheckForUpdates;
using Galrono.RSS.Reader;
using Microsoft.Win32;
using Xunit;

namespace Galrono.Tests.CheckForUpdates
{
    // The checker keeps its dates under HKCU\SOFTWARE\Galrono\Discover\Setup (Mono's registry);
    // the feed is read from a file written here, through the checker's replaceable feed function.
    [Collection("Registry")]
    public class CheckForUpdateTests : IDisposable
    {
        private const string SetupKey = @"SOFTWARE\Galrono\Discover\Setup";
        private static readonly string[] Values = { "UpdateLastDisplayVersion", "UpdateCheckDate", "UpdateDisplayDate", "UpdateCheckFrequency", "UpdateForceDisplayFrequency" };
        private readonly string _feedFile = Path.GetTempFileName();
        private int _reads;

        public CheckForUpdateTests()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(SetupKey))
                foreach (string name in Values)
                    key.DeleteValue(name, false);
            Feeder.FeedFunction = url => { _reads++; return RssReader.GetFeed(_feedFile); };
        }

        public void Dispose()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(SetupKey))
                foreach (string name in Values)
                    key.DeleteValue(name, false);
            File.Delete(_feedFile);
        }

        private void WriteFeed(string title)
        {
            File.WriteAllText(_feedFile, "<?xml version=\"1.0\"?><rss version=\"2.0\"><channel><title>Updates</title>" +
                "<item><title>" + title + "</title><link>http://www.vendor.example/d</link><description>Notes</description></item></channel></rss>");
        }

        private static string Stored(string name)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(SetupKey))
                return key.GetValue(name) as string;
        }

        [Fact]
        public void FirstRunReadsTheFeedAndShowsANewerBuild()
        {
            WriteFeed("Discover 2013 BUILD 135");
            CheckForUpdate check = new CheckForUpdate();

            Assert.True(check.DisplayFeed("CheckForUpdates.exe", "-ProgName", "Discover"));
            Assert.Equal(FormShowUpdate.ReleaseStatus.newer, check.ReleaseStatus);
            Assert.Equal("http://www.vendor.example/d", check.rssFeed.Items[0].Link);

            check.UpdateRegistry();
            Assert.Equal("1.0.0.135", Stored("UpdateLastDisplayVersion"));
            Assert.NotNull(Stored("UpdateCheckDate"));
            Assert.NotNull(Stored("UpdateDisplayDate"));
        }

        [Fact]
        public void ARecentCheckSkipsTheFeedUnlessForced()
        {
            WriteFeed("Discover 2013 BUILD 0");
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(SetupKey))
                key.SetValue("UpdateCheckDate", DateTime.Now.AddDays(-6).ToString());

            Assert.False(new CheckForUpdate().DisplayFeed("x", "-ProgName", "Discover"));
            Assert.Equal(0, _reads);

            // Forced, the same build is still shown, as "up to date".
            CheckForUpdate forced = new CheckForUpdate();
            Assert.True(forced.DisplayFeed("x", "-ProgName", "Discover", "-Force", "True"));
            Assert.Equal(FormShowUpdate.ReleaseStatus.same, forced.ReleaseStatus);
        }

        [Fact]
        public void ACheckDueWithinTheDisplayWindowComparesWithTheLastShownBuild()
        {
            WriteFeed("Discover 2013 BUILD 135");
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(SetupKey))
            {
                key.SetValue("UpdateCheckDate", DateTime.Now.AddDays(-8).ToString());
                key.SetValue("UpdateDisplayDate", DateTime.Now.AddDays(-10).ToString());
                key.SetValue("UpdateLastDisplayVersion", "1.0.0.135");
            }

            CheckForUpdate check = new CheckForUpdate();
            Assert.False(check.DisplayFeed("x", "-ProgName", "Discover"));
            Assert.Equal(1, _reads);
            Assert.Equal(FormShowUpdate.ReleaseStatus.same, check.ReleaseStatus);
        }
    }
}
