/*
 * Supplies update-check settings for one product. Registry locations come from application
 * settings, and the title and message text come from resources. Only the feed address is computed:
 * its getter reads an InstallationType value under the version registry base and combines it with
 * the current process's bitness to pick one of four configured feed settings. Every other property
 * returns a stored value or a literal.
 */
using System;
using Microsoft.Win32;

namespace CheckForUpdates.FeedSettings
{
    public class DiscoverFeedSettings : IFeedSettings
    {
        public string VersionRegBase
        {
            get
            {
                return Properties.Settings.Default.DiscoverVersionRegBase;
            }
        }

        public string BuildKey
        {
            get
            {
                return "Version";
            }
        }

        /// <summary>
        /// The numeric values match the InstallationType registry value: 0 means standalone and 1
        /// means bundle.
        /// </summary>
        private enum INSTALLMODE
        {
            STANDALONE = 0,
            BUNDLE = 1
        }

        public string UserRegBase 
        {
            get
            {
                return Properties.Settings.Default.DiscoverUserRegBase;
            }
        }

        public string FeedAddress
        {
            get
            {
                // This stays STANDALONE if the registry read or the conversion throws, so an
                // unreadable value selects a standalone feed.
                INSTALLMODE installtype = INSTALLMODE.STANDALONE;

                try
                {
                    // The "0" default applies when the value name is absent. A non-numeric string
                    // throws and is swallowed below. For example, a stored 1 casts to BUNDLE.
                    installtype = (INSTALLMODE)Convert.ToInt32(Microsoft.Win32.Registry.GetValue(this.VersionRegBase, "InstallationType", "0"));
                }
                catch (Exception)
                {
                }

                // This checks the process, not the operating system, so a 32-bit process on 64-bit
                // Windows takes the non-64 settings.
                bool is64bitOperation = Environment.Is64BitProcess;
                string feedAddress = "";

                switch (installtype)
                {
                    case INSTALLMODE.STANDALONE:
                        if (is64bitOperation)
                        {
                            feedAddress = Properties.Settings.Default.Discover64UpdateRSSStandalone;
                        }
                        else
                        {
                            feedAddress = Properties.Settings.Default.DiscoverUpdateRSSStandalone;
                        }
                        break;
                    case INSTALLMODE.BUNDLE:
                        if (is64bitOperation)
                        {
                            feedAddress = Properties.Settings.Default.Discover64UpdateRSSBundle;
                        }
                        else
                        {
                            feedAddress = Properties.Settings.Default.DiscoverUpdateRSSBundle;
                        }
                        break;
                    // Reached when the registry holds an integer other than 0 or 1, such as 2,
                    // because the enum cast accepts any int value.
                    default:
                        throw new ApplicationException("Could not determine application type");
                }
                return feedAddress;
            }
        }
            
        public string Title
        {
            get
            {
                return Properties.Resources.DiscoverTitle;
            }
        }

        public string UpToDateMessage
        {
            get
            {
                return Properties.Resources.DiscoverUpToDate;
            }
        }

        public string ErrorStatusMessage
        {
            get
            {
                return Properties.Resources.DiscoverErrorStatus;
            }
        }

        public string NewVersionMessage
        {
            get
            {
                return Properties.Resources.DiscoverNewVersionAvailable;
            }
        }

        public string NoNewVersionMessage
        {
            get
            {
                return Properties.Resources.DiscoverNoNewVersionAvailable;
            }
        }
    }
}
