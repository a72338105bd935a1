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
        /// <summary>
        /// The checker keeps its dates under this key; the tests clear and restore only the values
        /// listed below.
        /// </summary>
        private const string SetupKey = @"SOFTWARE\Galrono\Discover\Setup";
        /// <summary>
        /// These are the values the tests reset. Each one is cleared before a test, so every test
        /// starts as a first run, and put back afterwards.
        /// </summary>
        private static readonly string[] Values = { "UpdateLastDisplayVersion", "UpdateCheckDate", "UpdateDisplayDate", "UpdateCheckFrequency", "UpdateForceDisplayFrequency" };
        private readonly string _feedFile = Path.GetTempFileName();
        private readonly object[] _before = new object[Values.Length];
        /// <summary>
        /// Holds the first key on the path that did not exist. Deleting its tree removes everything
        /// the test created below it.
        /// </summary>
        private readonly string _created;
        private readonly Func<string, RssFeed> _feedBefore = Feeder.FeedFunction;
        /// <summary>
        /// Counts feed reads, so a test can tell a skipped check from one that read the feed.
        /// </summary>
        private int _reads;

        // The values and feed function found are put back afterwards; keys the test makes are removed.
        public CheckForUpdateTests()
        {
            // Walks each prefix of the path in turn ("SOFTWARE", then "SOFTWARE\Galrono", and so
            // on). Only the first missing prefix is kept.
            string path = null;
            foreach (string part in SetupKey.Split('\\'))
            {
                path = path == null ? part : path + "\\" + part;
                using (RegistryKey existing = Registry.CurrentUser.OpenSubKey(path))
                    if (existing == null && _created == null)
                        _created = path;
            }
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(SetupKey))
                for (int i = 0; i < Values.Length; i++)
                {
                    _before[i] = key.GetValue(Values[i]);
                    // With false, DeleteValue does not throw when the value is absent.
                    key.DeleteValue(Values[i], false);
                }
            // The url is ignored: every read comes from the temporary file.
            Feeder.FeedFunction = url => { _reads++; return RssReader.GetFeed(_feedFile); };
        }

        public void Dispose()
        {
            // If the test created a key, the whole tree goes. Otherwise each value is put back,
            // and a null one means it was absent before.
            if (_created != null)
                Registry.CurrentUser.DeleteSubKeyTree(_created, false);
            else
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(SetupKey))
                    for (int i = 0; i < Values.Length; i++)
                        if (_before[i] == null)
                            key.DeleteValue(Values[i], false);
                        else
                            key.SetValue(Values[i], _before[i]);
            Feeder.FeedFunction = _feedBefore;
            // Path.GetTempFileName already created the file, so it exists to delete even when no
            // feed was written.
            File.Delete(_feedFile);
        }

        private void WriteFeed(string title)
        {
            File.WriteAllText(_feedFile, "<?xml version=\"1.0\"?><rss version=\"2.0\"><channel><title>Updates</title>" +
                "<item><title>" + title + "</title><link>http://www.vendor.example/d</link><description>Notes</description></item></channel></rss>");
        }

        /// <summary>
        /// Returns null when the value is absent or is not a string.
        /// </summary>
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
        public void TwoChecksInARow_TheSecondIsSkippedQuietly()
        {
            WriteFeed("Discover 2013 BUILD 135");
            // As the program runs each time: the check, then the registry update.
            CheckForUpdate first = new CheckForUpdate();
            Assert.True(first.DisplayFeed("x", "-ProgName", "Discover"));
            first.UpdateRegistry();
            string checkedOn = Stored("UpdateCheckDate");

            // This check falls inside the skip window, so the feed is read only once in total.
            // UpdateRegistry after a skipped check changes neither the check date nor the last
            // shown version.
            CheckForUpdate second = new CheckForUpdate();
            Assert.False(second.DisplayFeed("x", "-ProgName", "Discover"));
            second.UpdateRegistry();
            Assert.Equal(1, _reads);
            Assert.Equal(checkedOn, Stored("UpdateCheckDate"));
            Assert.Equal("1.0.0.135", Stored("UpdateLastDisplayVersion"));
        }

        [Fact]
        public void ACheckDueWithinTheDisplayWindowComparesWithTheLastShownBuild()
        {
            WriteFeed("Discover 2013 BUILD 135");
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(SetupKey))
            {
                // A check eight days back is due, so the feed is read once. Its build matches the
                // last shown one, so the status is "same" and nothing is displayed.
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
