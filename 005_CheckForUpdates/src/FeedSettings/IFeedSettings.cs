/*
 * Declares the read-only strings each feed-settings class supplies: registry bases, a value name,
 * a feed address, a title and four messages.
 */
namespace CheckForUpdates.FeedSettings
{
    public interface IFeedSettings
    {
        string VersionRegBase { get; }

        string BuildKey { get; }

        string UserRegBase { get; }

        string FeedAddress { get; }

        string Title { get; }

        string UpToDateMessage { get; }

        string ErrorStatusMessage { get; }

        string NewVersionMessage { get; }

        string NoNewVersionMessage { get; }
    }
}
