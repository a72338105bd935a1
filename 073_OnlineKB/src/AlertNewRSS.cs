/*
 * Shows an always-on-top balloon of recent feed items, placed and shown by
 * FormPreview.ShowLoadAlert. Assigning RssFeeds rebuilds its markup. Hovering raises the fade
 * target and suspends auto-close, and timerFade steps Opacity toward that target. The two scroll
 * timers share _targetScrollPos and _needResetTimer to move panelScroll down a page at a time.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text;
using Galrono;
using Galrono.RSS.Reader;
using System.Diagnostics;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Rendering;

namespace OnlineKB
{
    public partial class AlertNewRSS : Balloon
    {
        #region Fields

        /// <summary>
        /// Matches the designer's starting Opacity of 0.6, so timerFade changes nothing until the
        /// mouse enters.
        /// </summary>
        private double _targetOpacity = 0.6;
        private int _targetScrollPos;
        private bool _needResetTimer = true;
        /// <summary>
        /// Added to the target on each page step, giving 92. Because timerScroll moves in steps of
        /// 5, scrolling from 0 stops at 95, not 92.
        /// </summary>
        private int _scrollIncrement = 23 * 4;
        List<RssFeed> _rssFeeds = new List<RssFeed>();

        #endregion

        #region Properties
        public List<RssFeed> RssFeeds
        {
            get
            {
                return _rssFeeds;
            }
            set
            {
                _rssFeeds = value;
                // The list must not be null, because UpdateContent reads its Count.
                UpdateContent();
            }
        }

        #endregion

        #region Construcotr

        public AlertNewRSS()
        {
            InitializeComponent();
        }

        #endregion


        #region Methods

        private void UpdateContent()
        {
            StringBuilder _sb = new StringBuilder();

            for (int i = 0; i < _rssFeeds.Count; i++)
            {
                // A feed with a non-empty ErrorMessage shows only that message as one line, and
                // its items are skipped.
                if (_rssFeeds[i].ErrorMessage != null && _rssFeeds[i].ErrorMessage.Length > 0)
                {
                    _sb.AppendFormat("{0}<br/>", _rssFeeds[i].ErrorMessage);
                }
                else
                {
                    // At most NumItemPreview items are shown per feed: with a setting of 3, a feed
                    // of 5 shows its first 3. Every entry links to the same fixed page, not to the
                    // item's own Link.
                    int maxItem = Properties.Settings.Default.NumItemPreview;
                    for (int j = 0; j < _rssFeeds[i].Items.Count && j < maxItem; j++)
                    {
                        _sb.AppendFormat("<div padding=\"1,1,3,3\">- <a href=\"{0}\">{1}</a><br/></div>", @"http://kb.vendor.example/categories.php?categoryid=144", _rssFeeds[i].Items[j].Title);
                    }
                }
            }
            this.labelContent.Text = _sb.ToString();
        }

        #endregion

        private void labelContent_MarkupLinkClick(object sender, MarkupLinkClickEventArgs e)
        {
            Uri uri;
            // Only absolute http or https links are handed to the shell's URL handler, quoted. The
            // balloon closes whatever link was clicked.
            if (Uri.TryCreate(e.HRef, UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
                System.Diagnostics.Process.Start("rundll32.exe", "url.dll,FileProtocolHandler \"" + uri.AbsoluteUri + "\"");
            Close();
        }

        private void AlertNewRSS_Load(object sender, EventArgs e)
        {
        }

        private void reflectionImage_Click(object sender, EventArgs e)
        {
            // With the flag true, Program's NOTIFY loop ends once this balloon is disposed, and
            // the tool exits with it.
            FormPreview.CloseToolWhenAlertCloses = true;
            Close();
        }

        private void AlertNewRSS_MouseEnter(object sender, EventArgs e)
        {
            // Turning AutoClose off keeps the balloon open while it is hovered. The labels share
            // these handlers, so hovering them counts too.
            this._targetOpacity = 1.0;
            this.AutoClose = false;
            this.timerFade.Enabled = true;
        }

        private void AlertNewRSS_MouseLeave(object sender, EventArgs e)
        {
            this._targetOpacity = 0.6;
            this.AutoClose = true;
        }

        private void timerFade_Tick(object sender, EventArgs e)
        {
            // Moves 0.1 per tick and clamps at the target, so going from 0.6 to 1.0 takes four
            // ticks.
            if (this.Opacity < this._targetOpacity)
            {
                this.Opacity += 0.1;
                if (this.Opacity > this._targetOpacity)
                    this.Opacity = _targetOpacity;
                return;
            }

            if (this.Opacity > this._targetOpacity)
            {
                this.Opacity -= 0.1;
                if (this.Opacity < this._targetOpacity)
                    this.Opacity = _targetOpacity;
            }
        }

        private void AlertNewRSS_CloseButtonClick(object sender, EventArgs e)
        {
            FormPreview.CloseToolWhenAlertCloses = true;
            Close();
        }

        private void timerScroll_Tick(object sender, EventArgs e)
        {
            int value = this.panelScroll.VerticalScroll.Value;
            try
            { 
                // Moves 5 units per tick until the target is reached. On arrival, switching
                // timerScrollPage off and on once restarts its 5000 ms pause.
                if (value < this._targetScrollPos)
                    this.panelScroll.VerticalScroll.Value += 5;
                else if (this._needResetTimer)
                {
                    this._needResetTimer = false;
                    this.timerScrollPage.Enabled = false;
                    this.timerScrollPage.Enabled = true;
                }
            }
            catch
            {
                // Setting Value beyond the scroll range throws, so reaching the end stops both
                // timers.
                this.timerScroll.Enabled = false;
                this.timerScrollPage.Enabled = false;
            }        
        }

        private void timerScrollPage_Tick(object sender, EventArgs e)
        {
            _needResetTimer = true; 
            _targetScrollPos += _scrollIncrement;
        }
    }
}
