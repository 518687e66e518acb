/*
 * Builds the route with a query string for deleting the subscriptions that match a subscriber,
 * target and type filter. Each With method stores a non-blank value in the queryString collection
 * inherited from CriteriaRouteFormatter and returns the same instance, so calls can be chained
 * before Build. Build then appends the stored entries to the subscriptions route.
 */
using EPiServer.Social.Common.Rest;
using Microsoft.AspNetCore.Http;
using System.Linq;

namespace EPiServer.Social.ActivityStreams.Rest
{
    public class DeleteSubscriptionsByCriteriaRouteFormatter : CriteriaRouteFormatter
    {
        public DeleteSubscriptionsByCriteriaRouteFormatter WithSubscriber(string subscriber)
        {
            // A null, empty or whitespace value is skipped, so that key never appears in the URL.
            if (!string.IsNullOrWhiteSpace(subscriber))
            {
                queryString["subscriber"] = subscriber;
            }
            return this;
        }

        public DeleteSubscriptionsByCriteriaRouteFormatter WithTarget(string target)
        {
            if (!string.IsNullOrWhiteSpace(target))
            {
                queryString["target"] = target;
            }
            return this;
        }

        public DeleteSubscriptionsByCriteriaRouteFormatter WithType(string type)
        {
            if (!string.IsNullOrWhiteSpace(type))
            {
                queryString["type"] = type;
            }
            return this;
        }

        public override string Build()
        {
            var routeString = RouteFormat.Subscriptions;

            // With no filters stored, the bare route is returned. Otherwise QueryString.Create
            // escapes each value and yields text starting with '?'. For example, subscriber "u1"
            // and type "t" give "/api/subscriptions?subscriber=u1&type=t", in the order the
            // collection enumerates.
            if (queryString.Count > 0)
            {
                routeString += QueryString.Create(queryString.Select(qs => new System.Collections.Generic.KeyValuePair<string, Microsoft.Extensions.Primitives.StringValues>(qs.Key, qs.Value))).ToString();
            }

            return routeString;
        }
    }
}
