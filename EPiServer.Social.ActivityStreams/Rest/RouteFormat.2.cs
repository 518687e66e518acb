/*
 * Holds the relative route paths for activities, subscriptions and feeds that the route formatters
 * start from.
 */
namespace EPiServer.Social.ActivityStreams.Rest
{
    public static class RouteFormat
    {
		public const string Activities = "/api/activities";
        public const string Subscriptions = "/api/subscriptions";
        public const string Feeds = "api/feeds";
    }
}
