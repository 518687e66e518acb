/*
 * Builds the route for querying subscriptions by subscriber, target and type. Each With method
 * here stores a non-blank value in the queryString collection inherited from
 * CriteriaRouteFormatter and returns the same instance. This lets the request factory chain these
 * calls with the base class's paging and sort methods before calling Build.
 */
using EPiServer.Social.Common.Rest;
using Microsoft.AspNetCore.Http;
using System.Linq;

namespace EPiServer.Social.ActivityStreams.Rest
{
    public class GetSubscriptionsByCriteriaRouteFormatter : CriteriaRouteFormatter
    {
        public GetSubscriptionsByCriteriaRouteFormatter WithSubscriber(string subscriber)
        {
            // Blank values are skipped, so an unset filter adds no key to the query string.
            if (!string.IsNullOrWhiteSpace(subscriber))
            {
                queryString["subscriber"] = subscriber;
            }
            return this;
        }

        public GetSubscriptionsByCriteriaRouteFormatter WithTarget(string target)
        {
            if (!string.IsNullOrWhiteSpace(target))
            {
                queryString["target"] = target;
            }
            return this;
        }

        public GetSubscriptionsByCriteriaRouteFormatter WithType(string type)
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

            // An empty collection returns the plain subscriptions route. Otherwise, for example,
            // target "p9" gives "/api/subscriptions?target=p9", with values escaped by
            // QueryString.Create.
            if (queryString.Count > 0)
            {
                routeString += QueryString.Create(queryString.Select(qs => new System.Collections.Generic.KeyValuePair<string, Microsoft.Extensions.Primitives.StringValues>(qs.Key, qs.Value))).ToString();
            }

            return routeString;
        }
    }
}
