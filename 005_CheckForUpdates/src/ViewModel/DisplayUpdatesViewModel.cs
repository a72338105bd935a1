/*
 * Holds the strings and progress visibility that a window binds to, raising PropertyChanged from
 * every property setter so bound controls refresh. Update turns a release status, a feed item and
 * feed settings into header and description text, then hides the progress display.
 */
using System.ComponentModel;
using System.Net;
using System.Runtime.CompilerServices;
using Galrono.RSS.Reader;
using CheckForUpdates.FeedSettings;
using System.Windows;

namespace CheckForUpdates.ViewModel
{
    public class DisplayUpdatesViewModel : INotifyPropertyChanged
    {
        string _title;
        string _header;
        string _description;
        string _URI;
        string _linkText;
        /// <summary>
        /// Close-button and waiting text start from resources, so they are shown before Update
        /// runs.
        /// </summary>
        string _closeButton = Properties.Resources.Close;
        string _progressText = Properties.Resources.waitingText;
        Visibility _progressVisibility;

        public string Title { get => _title; set { _title = value; RaisePropertyChanged(); } }
        public string Header { get => _header; set { _header = value; RaisePropertyChanged(); } }
        public string Description { get => _description; set { _description = value; RaisePropertyChanged(); } }
        public string URI { get => _URI; set { _URI = value; RaisePropertyChanged(); } }
        public string LinkText { get => _linkText; set { _linkText = value; RaisePropertyChanged(); } }
        public string CloseButton { get => _closeButton; set { _closeButton = value; RaisePropertyChanged(); } }
        public Visibility ProgressVisibility { get => _progressVisibility; set { _progressVisibility = value; RaisePropertyChanged(); } }
        public string ProgressText { get => _progressText; set { _progressText = value; RaisePropertyChanged(); } }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills memberName with the calling property's name, so assigning Title
        /// raises PropertyChanged for "Title".
        /// </summary>
        void RaisePropertyChanged([CallerMemberName] string memberName = "")
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(memberName));
            }
        }

        /// <summary>
        /// Only the newer case sets URI and LinkText, so error and same leave them unchanged; any
        /// other status value changes no text.
        /// </summary>
        internal void Update(RssItem ReleaseFeed, Constants.ReleaseStatus status, IFeedSettings settings)
        {
            switch (status)
            {
                case Constants.ReleaseStatus.newer:
                    URI = ReleaseFeed.Link;
                    LinkText = Properties.Resources.moreInfo;
                    Header = settings.NewVersionMessage;
                    // _linkText was assigned just above, so the description is the decoded title,
                    // two line breaks, then the more-info text; HtmlDecode turns entities like
                    // "&amp;" into "&".
                    Description = WebUtility.HtmlDecode(ReleaseFeed.Title) + System.Environment.NewLine + System.Environment.NewLine + _linkText;//info link text
                    break;
                case Constants.ReleaseStatus.error:
                    Header = settings.ErrorStatusMessage;
                    Description = Properties.Resources.ErrorCheckingForUpdates;
                    break;
                case Constants.ReleaseStatus.same:
                    Header = settings.NoNewVersionMessage;
                    Description = settings.UpToDateMessage;
                    break;
                default:
                    break;
            }
            // Runs after every branch, including default, so the progress display collapses once
            // any result arrives.
            ProgressVisibility = Visibility.Collapsed;
        }


    }
}
