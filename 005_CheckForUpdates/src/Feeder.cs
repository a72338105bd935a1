using System;
using Galrono.RSS.Reader;

namespace CheckForUpdates
{
    /// <summary>
    /// The purpose of this class is to be able to produce 
    /// a fake RSS Feed to test this application as it its otherwise
    /// tightly coupled to the network.
    /// </summary>
    static public class Feeder
    {        
        /// <summary>
        /// The method used to get an RSS feed.
        /// This can be overridden outside of this DLL
        /// for testing purposes.
        /// </summary>
        private static Func<string,RssFeed> _feedFunction = (feedURL) =>
        {
            return RssReader.GetFeed(feedURL);
        };
        
        /// <summary>
        /// Replacing the delegate affects every later GetFeed call in the process, since it is
        /// static.
        /// </summary>
        public static Func<string,RssFeed> FeedFunction{
            get{
                return _feedFunction;
            }
            set{
                _feedFunction = value;
            }
        }

        /// <summary>
        /// Retrieves an RSS feed using a function.
        /// This allows us to modify or swap the function 
        /// for testing purposes.
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        static public RssFeed GetFeed(string url)
        {
            return _feedFunction(url);
        }
       

    }
}
