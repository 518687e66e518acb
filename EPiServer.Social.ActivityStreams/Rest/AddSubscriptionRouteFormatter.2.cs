/*
 * Returns the fixed relative subscriptions route used when adding a subscription, with no
 * parameters.
 */
using EPiServer.Social.Common.Rest;

namespace EPiServer.Social.ActivityStreams.Rest
{
    public class AddSubscriptionRouteFormatter : RouteFormatter
    {
        public override string Build()
        {
            return RouteFormat.Subscriptions;
        }
    }
}
