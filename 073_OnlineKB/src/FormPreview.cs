/*
 * Loads the configured RSS feeds once into a static list that the preview form and the startup
 * balloon share. The constructor and ShowLoadAlert each fill the list only while it is null, so
 * whichever runs first fetches the feeds. The form hides itself on load and renders every item
 * into panelFeed. ShowLoadAlert builds the balloon and exposes it through AlertInstance for
 * Program's wait loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Text;
using Galrono;
using Galrono.RSS.Reader;
using System.Xml;
using DevComponents.DotNetBar.Rendering;

namespace OnlineKB
{
    public partial class FormPreview : Galrono.Windows.Forms.UtilityForm
    {                
        /// <summary>
        /// Set by the constructor, so this holds the most recently created FormPreview.
        /// </summary>
        private static FormPreview _instance = null;
        public static FormPreview Instance { get { return _instance; } }

        private static AlertNewRSS _alert = null;
        public static AlertNewRSS AlertInstance { get { return _alert; } }

        /// <summary>
        /// Read by Program's NOTIFY loop; the balloon's close paths set it to true.
        /// </summary>
        private static bool _closeToolWhenAlertCloses = true;
        public static bool CloseToolWhenAlertCloses { get { return _closeToolWhenAlertCloses; } set { _closeToolWhenAlertCloses = value; } }
                        
        private static List<RssFeed> _rssFeeds = null;

        public FormPreview()
        {
            FormPreview._instance = this;
            InitializeComponent();

            _mapInfo = new MIConnection();
            ConnectMapInfo(true);


            if (_rssFeeds == null)
            {
                _rssFeeds = new List<RssFeed>();
                _rssFeeds.AddRange(GetFeeds());
            }
        }

        private void FormPreview_Load(object sender, EventArgs e)
        {
            // The form hides as soon as it loads, and only the panel markup is prepared.
            this.Hide();
            SetupRssView();
        }


        private void SetupRssView()
        {
            StringBuilder _sb = new StringBuilder();

            for (int i = 0; i < _rssFeeds.Count; i++)
            {
                _sb.AppendFormat("<h4><font color=\"#1CB4AB\">{0}</font></h4><br/>", _rssFeeds[i].Title);
                // Unlike the balloon, this lists every item, each with its description and a View
                // link to its own Link.
                for (int j = 0; j < _rssFeeds[i].Items.Count; j++)
                {
                    _sb.AppendFormat("<h6>{0}</h6>",_rssFeeds[i].Items[j].Title);
                    _sb.AppendFormat("{0}<br/><div align=\"right\" padding=\"-5,0,0,0\" ><a href=\"{1}\">View</a></div><br/>", _rssFeeds[i].Items[j].Description, _rssFeeds[i].Items[j].Link);
                }
            }
            _sb.AppendFormat("<br/>");
            this.panelFeed.Text = _sb.ToString();
        }


        public static RssFeed[] GetFeeds()
        {
            List<RssFeed> _feeds = new List<RssFeed>();

            // With no configured URLs the result is an empty array, so ShowLoadAlert finds no
            // items and returns false.
            if (Properties.Settings.Default.FeedURLs.Count < 1)
                return _feeds.ToArray();

            foreach (object item in Properties.Settings.Default.FeedURLs)
            {
                // Each settings entry is expected to be an XmlNode array whose first node's Value
                // is a feed URL. One feed is fetched per entry.
                XmlNode[] nd = item as XmlNode[];
                _feeds.Add(RssReader.GetFeed(nd[0].Value));
            }

            return _feeds.ToArray();
        }

        public static bool ShowLoadAlert()
        {
            // The balloon is created before the items are counted, so after a false return
            // AlertInstance still refers to a balloon that was never shown.
            _alert = new AlertNewRSS();
            NativeWIN32.RECT r = new NativeWIN32.RECT();
            NativeWIN32.GetWindowRect(MIConnection.Instance.GetMainWindow(), out r);
            
            if (_rssFeeds == null)
            {
                _rssFeeds = new List<RssFeed>();
                _rssFeeds.AddRange(GetFeeds());
            }

            // Counts the items across all feeds; with none, the balloon stays hidden and false
            // tells Program to stop.
            int n = 0;
            foreach (RssFeed feed in _rssFeeds)
            {
                foreach (RssItem item in feed.Items)
                {
                    n++;
                }
            }

            if (n == 0)
                return false;

            // Places the balloon two pixels inside the main window's lower right corner: with
            // Right at 1920 and a balloon 300 wide, X is 1618.
            _alert.Location = new System.Drawing.Point(r.Right - _alert.Width - 2, r.Bottom - _alert.Height - 2);
            // Assigning RssFeeds builds the balloon's content before it is shown.
            _alert.RssFeeds = _rssFeeds;        
            _alert.AutoClose = true;
            _alert.AutoCloseTimeOut = Properties.Settings.Default.PreviewTime;
            _alert.AlertAnimation = DevComponents.DotNetBar.eAlertAnimation.BottomToTop;
            _alert.AlertAnimationDuration = 1000;
            _alert.Show(false);

            return true;
        }

        private void expanablePanel_MarkupLinkClick(object sender, DevComponents.DotNetBar.MarkupLinkClickEventArgs e)
        {
            Uri uri;
            // Only absolute http or https links are opened, and the form stays open afterwards.
            if (Uri.TryCreate(e.HRef, UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
                System.Diagnostics.Process.Start(e.HRef);
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
