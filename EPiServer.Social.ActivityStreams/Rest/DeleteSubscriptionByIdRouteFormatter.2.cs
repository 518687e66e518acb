/*
 * Builds the route for deleting one subscription by adding the given id as a path segment after
 * the subscriptions route.
 */
using EPiServer.Social.Common.Rest;

namespace EPiServer.Social.ActivityStreams.Rest
{
    public class DeleteSubscriptionByIdRouteFormatter : RouteFormatter
    {
        private readonly string id;

        public DeleteSubscriptionByIdRouteFormatter(string id)
		{
			this.id = id;
        }

        public override string Build()
        {
            // An id of "s1" gives "/api/subscriptions/s1".
            return $"{RouteFormat.Subscriptions}/{id}";
        }
    }
}
