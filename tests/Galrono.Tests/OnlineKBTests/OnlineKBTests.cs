using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using DevComponents.DotNetBar;
using Galrono.RSS.Reader;
using OnlineKB;
using Xunit;

namespace Galrono.Tests.OnlineKBTests
{
    public class OnlineKBTests
    {
        [Fact]
        public void FeedsComeFromTheFeedFileInTheSettings()
        {
            // The reader resolves kb.xml against the base directory, which a test host gives without its last separator.
            string beside = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "kb.xml");
            // Resolving against a base without its last separator drops the final folder, so the
            // reader may look one level up.
            string read = new System.Uri(new System.Uri(System.AppDomain.CurrentDomain.BaseDirectory), "kb.xml").LocalPath;
            // The copy is skipped when both paths agree or the file is already there; File.Copy
            // throws on an existing target.
            if (read != beside && !File.Exists(read))
                File.Copy(beside, read);
            RssFeed[] feeds = FormPreview.GetFeeds();

            Assert.Single(feeds);
            Assert.Null(feeds[0].ErrorMessage);
            Assert.Equal("Knowledge Base", feeds[0].Title);
            Assert.NotEmpty(feeds[0].Items);
        }

        [Fact]
        public void AlertListsAtMostTheItemsToPreviewAndFeedErrors()
        {
            string file = Path.GetTempFileName();
            StringBuilder sb = new StringBuilder("<rss version=\"2.0\"><channel><title>KB</title>");
            // Seven items, two more than the alert lists.
            for (int i = 0; i < 7; i++)
                sb.AppendFormat("<item><title>Notice {0}</title><link>http://kb.example/{0}</link></item>", i);
            File.WriteAllText(file, sb.Append("</channel></rss>").ToString());
            // A missing file yields a feed carrying an error message, which the alert must show.
            RssFeed bad = RssReader.GetFeed(file + ".missing");
            try
            {
                using (AlertNewRSS alert = new AlertNewRSS())
                {
                    alert.RssFeeds = new List<RssFeed> { RssReader.GetFeed(file), bad };
                    LabelX label = (LabelX)typeof(AlertNewRSS).GetField("labelContent", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(alert);
                    string text = label.Text;

                    // Only Notice 0 to Notice 4 appear.
                    Assert.Equal(5, Regex.Matches(text, "Notice ").Count);
                    Assert.DoesNotContain("Notice 5", text);
                    Assert.Contains(bad.ErrorMessage, text);
                    // the label paints the plain text its links are found in
                    Assert.DoesNotContain("<", text);
                    // Link offsets index into the painted text, so the second link covers "Notice
                    // 1".
                    Assert.Equal("Notice 1", text.Substring(label.Links[1].Start, label.Links[1].Length));
                }
            }
            finally { File.Delete(file); }
        }
    }
}
