/*
 * Dialog that presents the result of a CheckForUpdate run. The constructor copies the feed and
 * release status from the checker, scales two window sizes to the screen DPI, and then
 * SetupRssView picks one of three layouts: error, newer release or up to date. Only the newer
 * layout keeps the footer link text. That layout shows the first feed item's title and description
 * and points the link at that item. Clicking the link opens its target in the browser, and a later
 * click on OK hides the dialog briefly before closing it.
 */
using Galrono.Windows.Forms;
using System;
using System.Windows.Forms;
using Galrono.RSS.Reader;
using System.Net;
using System.Diagnostics;
using System.Threading;
using System.Drawing;

namespace CheckForUpdates
{
    public partial class FormShowUpdate : UtilityForm
    {
        private RssFeed rssFeed;
        private ReleaseStatus releaseStatus;
        /// <summary>
        /// Used for the up-to-date layout; large is used for both the error and the newer-release
        /// layouts.
        /// </summary>
        private Size small;
        private Size large;
        /// <summary>
        /// Set by the footer link handler and read by the OK handler to decide whether to hide and
        /// pause before closing.
        /// </summary>
        private bool _linkClicked;
        /// <summary>
        /// Default link target, replaced by the first feed item's link only in the newer-release
        /// layout.
        /// </summary>
        private String linkLocation = "http://www.vendor.example/template3.asp?pageid=78";
        /// <summary>
        /// CheckForUpdate sets error for an empty feed, newer when the feed's build number exceeds
        /// the installed revision, and same otherwise.
        /// </summary>
        public enum ReleaseStatus
        {
            newer,
            same,
            error
        };


        public FormShowUpdate(CheckForUpdate cfu)
        {
            InitializeComponent();
            Graphics g = this.CreateGraphics();
            // Scales the 96-DPI design sizes: at 144 DPI the ratio is 1.5, giving small 600x195
            // and large 600x315.
            float dpiRatio = g.DpiX / 96;

            small = new Size((int)Math.Ceiling(400f * dpiRatio), (int)Math.Ceiling(130f * dpiRatio));
            large = new Size((int)Math.Ceiling(400f * dpiRatio), (int)Math.Ceiling(210f * dpiRatio));
            rssFeed = cfu.rssFeed;
            releaseStatus = cfu.ReleaseStatus;
            // A height of 0 leaves the height unbounded, so the label wraps at the panel width and
            // grows downward.
            lblBody.MaximumSize = new Size(pnlMessagePanel.Size.Width - pnlMessagePanel.AutoScrollMargin.Width, 0);
            _mapInfo = new Galrono.MIConnection();
            SetupRssView();
            ConnectMapInfo(true);
            _linkClicked = false;
        }

        private void FormShowUpdate_Load(object sender, EventArgs e)
        {
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            // Hides the dialog before the two-second pause, so the pause happens while it is off
            // screen.
            if (_linkClicked)
            {
                this.Hide();
                _linkClicked = false;
                Thread.Sleep(new TimeSpan(0, 0, 2));
            }
            Close();
        }

        /// <summary>
        /// Set up the RSS view - this is just simple code for adding the rss content to the 
        /// view panel.
        /// </summary>
        private void SetupRssView()
        {
            // An empty feed gets the error layout even when the status is not error.
            if (this.rssFeed.Items.Count == 0 || releaseStatus == ReleaseStatus.error)
            {
                this.Size = this.large;
                this.lblUpdateStatus.Text = Properties.Resources.errorStatus;
                this.lblUpToDate.Visible = true;
                this.lblUpToDate.BringToFront();
                this.lblBody.Visible = false;
                this.lblBody.Size = new Size(this.lblBody.Size.Width, this.lblBody.Size.Height + 100);
                this.lblUpToDate.Text = Properties.Resources.errorCheckingForUpdates;
                this.linkLblFooter.Text = "";
                this.pnlMessagePanel.Visible = false;
            }
            else if (releaseStatus == ReleaseStatus.newer) {
                this.Size = this.large;
                // Use the first item in the RSS Feed.
                string rssBody = WebUtility.HtmlDecode(rssFeed.Items[0].Description);
                this.lblUpdateStatus.Text = Properties.Resources.newVersionAvailable;
                this.linkLocation = rssFeed.Items[0].Link;
                this.lblUpToDate.Visible = false;
                // Narrows the body below the width set in the constructor.
                this.lblBody.MaximumSize = new Size(this.pnlMessagePanel.Width-25, 0);
                this.lblBody.Text = WebUtility.HtmlDecode(rssFeed.Items[0].Title) + Environment.NewLine + Environment.NewLine + rssBody;
            }
            else
            {
                this.Size = this.small;
                this.lblUpToDate.Visible = true;
                this.lblBody.Visible = false;
                this.lblUpToDate.BringToFront();
                this.lblUpdateStatus.Text = Properties.Resources.noNewVersionAvailable;
                this.lblUpToDate.Text = Properties.Resources.upToDate;
                this.linkLblFooter.Text = "";
                this.pnlMessagePanel.Visible = false;
            }
        }

        private void linkLblFooter_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                _linkClicked = true;
                Uri linkUri;
                // Only absolute http or https targets are opened; any other value does nothing,
                // but _linkClicked is already true.
                if (Uri.TryCreate(this.linkLocation, UriKind.Absolute, out linkUri)
                    && (linkUri.Scheme == Uri.UriSchemeHttp || linkUri.Scheme == Uri.UriSchemeHttps))
                {
                    Process.Start(linkUri.AbsoluteUri);
                }
            }
            catch (Exception)
            {
                // Don't really care
            }
        }

        
    }
}
