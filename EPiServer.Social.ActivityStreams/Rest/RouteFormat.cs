/*
 * Holds the service's route paths as constants.
 */
namespace EPiServer.Social.ActivityStreams.Rest
{
    public static class RouteFormat
    {
        public const string Activities = "/api/activities";
        public const string Subscriptions = "/api/subscriptions";
        /// <summary>
        /// Unlike the other two paths, this one has no leading slash.
        /// </summary>
        public const string Feeds = "api/feeds";
    }
}
