using System;
using System.Collections.Generic;
using System.Xml;

namespace Galrono.RSS.Reader
{
    /// <summary>One entry of an RSS channel.</summary>
    public class RssItem
    {
        public string Title { get; set; }
        public string Description { get; set; }
        public string Link { get; set; }
    }

    /// <summary>An RSS channel; ErrorMessage holds why it could not be read (Items then empty).</summary>
    public class RssFeed
    {
        private readonly List<RssItem> _items = new List<RssItem>();
        public string Title { get; set; }
        public string ErrorMessage { get; set; }
        public List<RssItem> Items { get { return _items; } }
    }

    /// <summary>Reads an RSS 2.0 feed from a URL or file path.</summary>
    public static class RssReader
    {
        public static RssFeed GetFeed(string url)
        {
            RssFeed feed = new RssFeed();
            try
            {
                XmlDocument doc = new XmlDocument();
                // A relative address is a feed file beside the program.
                doc.Load(new Uri(new Uri(AppDomain.CurrentDomain.BaseDirectory), url.Trim()).AbsoluteUri);
                XmlNode channel = doc.SelectSingleNode("/rss/channel");
                if (channel == null)
                    throw new XmlException("No RSS channel in " + url);
                feed.Title = Text(channel, "title");
                foreach (XmlNode node in channel.SelectNodes("item"))
                {
                    feed.Items.Add(new RssItem { Title = Text(node, "title"), Description = Text(node, "description"), Link = Text(node, "link") });
                }
            }
            catch (Exception ex)
            {
                feed.ErrorMessage = ex.Message;
            }
            return feed;
        }

        private static string Text(XmlNode parent, string name)
        {
            XmlNode n = parent.SelectSingleNode(name);
            return n == null ? string.Empty : n.InnerText;
        }
    }
}
