/*
 * Supplies fixed update-check settings for a second product. Registry bases and the feed address
 * come from application settings, the title and messages come from resources, and the version
 * value name is the literal "Version". Unlike the registry-driven variant, nothing here reads the
 * registry or depends on process bitness.
 */
using System;

namespace CheckForUpdates.FeedSettings
{
    public class PAFeedSettings : IFeedSettings
    {
        public string VersionRegBase
        {
            get
            {
                return Properties.Settings.Default.PAVersionRegBase;
            }
        }

        public string BuildKey
        {
            get 
            {
                return "Version";
            }
        }

        public string UserRegBase
        {
            get 
            {
                return Properties.Settings.Default.PAUserRegBase;
            }
        }

        public string FeedAddress
        {
            get 
            {
                // Returned exactly as stored, with no choice between standalone, bundle or 64-bit
                // feeds.
                return Properties.Settings.Default.PAFeedAddress;
            }
        }

        public string Title
        {
            get
            {
                return Properties.Resources.paTitle;
            }
        }

        public string UpToDateMessage
        {
            get
            {
                return Properties.Resources.PAUpToDate;
            }
        }

        public string ErrorStatusMessage
        {
            get
            {
                return Properties.Resources.PAErrorStatus;
            }
        }

        public string NewVersionMessage
        {
            get
            {
                return Properties.Resources.PANewVersionAvailable;
            }
        }

        public string NoNewVersionMessage
        {
            get
            {
                return Properties.Resources.PANoNewVersionAvailable;
            }
        }
    }
}
