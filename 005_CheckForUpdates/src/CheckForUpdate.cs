using Microsoft.Win32;
using Galrono.Windows.Forms;
using Galrono.RSS.Reader;
using System;
using System.Linq;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace CheckForUpdates
{
    /// <summary>
    /// Decides whether an update dialog is due and records the outcome; DisplayFeed must run before
    /// UpdateRegistry, which relies on the feed and versions it sets.
    /// </summary>
    public class CheckForUpdate
    {
        /// <summary>
        /// Number of days to wait before checking again.
        /// This will be pulled from the registry.
        /// </summary>
        private int checkFrequency = 7;

        /// <summary>
        /// Number of days to wait before forcing the user to look at an update. 
        /// </summary>
        private int forceDisplayFrequency = 28;

        private DateTime lastCheck;
        private DateTime lastShow;
        private Version mostRecentVersion;
        private string programName = "DISCOVER";

        private FormShowUpdate.ReleaseStatus _releaseStatus;
        private bool _forceDisplay;
        private Version _disVersion;
        private int extractedDisversion;
        

        private bool isDisplayed;
        private bool isChecked;

        public FormShowUpdate.ReleaseStatus ReleaseStatus
        {
            get { return _releaseStatus; }
        }

        public bool ForceDisplay
        {
            get
            {
                return _forceDisplay;
            }
        }

        public Version DisplayVersion
        {
            get { return _disVersion; }
        }

        private Galrono.RSS.Reader.RssFeed _rssFeed;

        public Galrono.RSS.Reader.RssFeed rssFeed
        {
            get
            {
                return _rssFeed;
            }
        }

        /// <summary>
        /// Returns true when the dialog should be shown. Flags are name/value pairs read through
        /// Arguments; ProgName selects the registry setup and Force bypasses the date throttling.
        /// </summary>
        public bool DisplayFeed(params string[] args)
        {
            bool internalResult = false;
            bool result = false;

                Arguments arguments = new Arguments(args);

            // Passed in Program Name from Discover
            if (null != arguments["ProgName"])
            {
                programName = arguments["ProgName"];
            }

            // Determine whether to force display
            if (null != arguments["Force"])
            {
                // Convert.ToBoolean accepts only "True"/"False" in any case; any other text throws
                // out of this method to the caller.
                _forceDisplay = Convert.ToBoolean(arguments["Force"]);
            }

            // Must run after ProgName is read, because only the DISCOVER name loads the installed
            // version, dates and frequencies.
            initialiseRegistryVariables();

            // Determine whether to display the feed.
            if (!_forceDisplay)
            {
                TimeSpan tsCheck;
                TimeSpan tsShow;
                // TimeSpan.Days truncates, so a check 6 days 23 hours ago counts as 6 and is still
                // inside a 7-day window.
                tsCheck = DateTime.Now.Subtract(this.lastCheck);
                tsShow = DateTime.Now.Subtract(this.lastShow);
                try
                {
                    // Checked recently, so skip the feed entirely; internalResult true means "do
                    // nothing".
                    if (tsCheck.Days < checkFrequency)
                        internalResult = true;
                    // Only reached when a check is due; comparing against the last displayed
                    // version instead of the installed build suppresses repeat prompts for a build
                    // already shown within the force window.
                    if (tsShow.Days < forceDisplayFrequency && !(internalResult))
                        this._disVersion = this.mostRecentVersion;
                }
                catch
                {
                    internalResult = true;
                }
            }

            if (!internalResult)
            {
                // Get Feed
                this.setupRSS();

                // Get the first entry from the RSS Feed.
                // Entries are sorted in order of build number.
                if (!_forceDisplay)
                {
                    // An empty feed ends quietly unless forced; a forced run goes on and shows the
                    // error view instead.
                    if (this.rssFeed.Items.Count == 0)
                    {
                        internalResult = true;
                    }
                }

                if (!internalResult)
                {
                    // Marks that a check completed so UpdateRegistry stamps the check date.
                    isChecked = true;
                    Application.EnableVisualStyles();
                    Application.DoEvents();


                    _releaseStatus = FormShowUpdate.ReleaseStatus.same;
                    if (this.rssFeed.Items.Count == 0)
                    {
                        _releaseStatus = FormShowUpdate.ReleaseStatus.error;
                    }
                    else if (this.isNewerRelease())
                        _releaseStatus = FormShowUpdate.ReleaseStatus.newer;

                    // If we have an update and should display or were forced, display it.
                    if (((this.rssFeed.Items.Count > 0) && (this.isNewerRelease())) || this._forceDisplay)
                    {
                        isDisplayed = true;
                        result = true;
                    }

                }
            }
            return result;
        }
       
        public void UpdateRegistry()
        {
            updateRegistry(this.isChecked,this.isDisplayed);
        }

        /// <summary>
        /// Saves the new version number and time to the registry.
        /// Only does so when we have updates.
        /// </summary>
        private void updateRegistry(bool isChecked, bool isDisplayed)
        {
            // Update Last Displayed Version
            if ((null != this.rssFeed) && (null != this.rssFeed.Items) && (this.rssFeed.Items.Count > 0))
            {
                if (isNewerRelease())
                {
                    Version newDisVersion = new Version(this._disVersion.Major, this._disVersion.Minor, this._disVersion.Build, this.extractedDisversion);
                    RegAccess.updateRegValue("UpdateLastDisplayVersion", newDisVersion.ToString());
                }
            }
            if (isDisplayed)
            {
                // Dates are stored as culture-formatted text and read back with DateTime.TryParse
                // under the same culture.
                RegAccess.updateRegValue("UpdateDisplayDate", DateTime.Now.ToString());
            }
            if (isChecked)
            {
                RegAccess.updateRegValue("UpdateCheckDate", DateTime.Now.ToString());
            }
        }

        /// <summary>
        /// Returns true if the latest release is newer .
        /// </summary>
        /// <returns></returns>
        private bool isNewerRelease()
        {
            // Only the revision part is compared; major, minor and build are ignored.
            return this.extractedDisversion > this._disVersion.Revision;
        }

        /// <summary>
        /// Sets up the RSS Feeds and figures out what version we are after reviewing the results.
        /// </summary>
        private void setupRSS()
        {
            // Installation type selects the feed: 0 or a missing value uses the standalone feed, 1
            // the bundle feed.
            int tmp = 0;
            try
            {
                tmp = Convert.ToInt32(
                    Registry.GetValue(
                    Properties.Settings.Default.DiscoverHKLMBase,
                    "InstallationType",
                    "0"));
            }
            catch (Exception)
            {
                // This is ok, we just won't use the installation type
            }

            // Any other type leaves _rssFeed unset, so the Items access below runs against
            // whatever was assigned before.
            switch (tmp)
            {
                case 0:
                    _rssFeed = Feeder.GetFeed(Properties.Settings.Default.DiscoverUpdateRSSStandalone);
                    break;
                case 1:
                    _rssFeed = Feeder.GetFeed(Properties.Settings.Default.DiscoverUpdateRSSBundle);
                    break;
                default:
                    break;;
            }


            // Parse the first notice from the feed if
            // we have one.
            if (this.rssFeed.Items.Count > 0)
            {
                // Only the first item is used; the feed is expected to list the newest build
                // first.
                parseReleaseString(rssFeed.Items[0].Title);
            }

        }

        /// <summary>
        /// Takes the string that is the RSS Feed title and
        /// takes out the build number that follows "BUILD ".
        /// </summary>
        /// <param name="releaseNotice"></param>
        private void parseReleaseString(string releaseNotice)
        {
            try
            {
                // The lookbehind takes the digits straight after "BUILD ", e.g. "Release BUILD
                // 135" yields 135. No match gives an empty string, which int.Parse rejects.
                string revisionSubString = Regex.Match(releaseNotice, @"(?<=BUILD )[0-9]+", RegexOptions.IgnoreCase).Value;
                extractedDisversion = int.Parse(revisionSubString);
            }
            catch (Exception)
            {
                // If all else fails assume we are running the latest version
                extractedDisversion = this._disVersion.Revision;
            }
        }

        /// <summary>
        /// Loads the installed build, last displayed version, dates and frequencies, seeding
        /// missing per-user values. Program names other than DISCOVER leave _disVersion null.
        /// </summary>
        private void initialiseRegistryVariables()
        {
            switch (programName.ToUpper())
            {
                case Constants.DISCOVER:
                    // Determine the registry path.
                    try
                    {
                        // First we run a constrained version of the 
                        // program and use HKLM
                        _disVersion = new Version((string)Microsoft.Win32.Registry.GetValue(
                                    Properties.Settings.Default.DiscoverHKLMBase,
                                    Constants.BUILD_KEY,
                                    "1.0.0.0"));
                    }
                    catch (Exception)
                    {
                        // Just assume the lowest version.
                        _disVersion = new Version("1.0.0.0");
                    }
                    
                    // Set up the registry with defaults if this is the first time we've run
                    mostRecentVersion = new Version(RegAccess.ensureRegistrySet(Constants.UPDATE_LAST_DISPLAY_VERSION, _disVersion.ToString()));

                    // A major above 2000 is treated as an invalid stored version and replaced with
                    // the installed build.
                    if (mostRecentVersion.Major > 2000)
                    {
                        mostRecentVersion = _disVersion;
                        RegAccess.updateRegValue(Constants.UPDATE_LAST_DISPLAY_VERSION, mostRecentVersion.ToString());
                    }
                    // A first-run seed of 7 days 1 hour ago guarantees the default 7-day check is
                    // already due.
                    if (!DateTime.TryParse(RegAccess.ensureRegistrySet(Constants.UPDATE_CHECK_DATE, DateTime.Now.Subtract(new TimeSpan(7, 1, 00, 00)).ToString()), out lastCheck))
                    {
                        lastCheck = DateTime.Now;
                    }
                    // Likewise 28 days 1 hour ago makes the default 28-day forced display due on
                    // first run.
                    if (!DateTime.TryParse(RegAccess.ensureRegistrySet(Constants.UPDATE_DISPLAY_DATE, DateTime.Now.Subtract(new TimeSpan(28, 1, 00, 00)).ToString()), out lastShow))
                    {
                        lastShow = DateTime.Now;
                    }
                    try
                    {
                        checkFrequency = Convert.ToInt32(
                            RegAccess.ensureRegistrySet(Constants.UPDATE_CHECK_FREQUENCY,
                            checkFrequency.ToString()));
                    }
                    catch (Exception)
                    {
                        // Just let the user try again another day
                    }
                    try
                    {
                        forceDisplayFrequency = Convert.ToInt32(
                            RegAccess.ensureRegistrySet(Constants.UPDATE_FORCE_DISPLAY_FREQUENCY,
                            forceDisplayFrequency.ToString()));
                    }
                    catch (Exception)
                    {
                        // Just let the user try again another day
                    }
                    // check this config here
                    if (forceDisplayFrequency < checkFrequency)
                    {
                        forceDisplayFrequency = checkFrequency;
                    }
                break;

                default:
                    break;
            }
        }
    }
}
