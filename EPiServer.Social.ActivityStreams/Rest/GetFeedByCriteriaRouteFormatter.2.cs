/*
 * Builds the feed query route from optional subscriber, actor and target filters. Each With method
 * stores a non-blank value in the inherited queryString collection and returns this instance for
 * chaining. Build appends the stored entries to the feeds route as an escaped query string.
 */
using EPiServer.Social.Common.Rest;
using Microsoft.AspNetCore.Http;
using System.Linq;

namespace EPiServer.Social.ActivityStreams.Rest
{
    public class GetFeedByCriteriaRouteFormatter : CriteriaRouteFormatter
    {
        public GetFeedByCriteriaRouteFormatter WithSubscriber(string subscriber)
        {
            // Null, empty or whitespace input leaves the collection untouched, so the key is
            // absent from the URL.
            if (!string.IsNullOrWhiteSpace(subscriber))
            {
                queryString["subscriber"] = subscriber;
            }

            return this;
        }

        public GetFeedByCriteriaRouteFormatter WithActor(string actor)
        {
            if (!string.IsNullOrWhiteSpace(actor))
            {
                queryString["actor"] = actor;
            }

            return this;
        }

        public GetFeedByCriteriaRouteFormatter WithTarget(string target)
        {
            if (!string.IsNullOrWhiteSpace(target))
            {
                queryString["target"] = target;
            }

            return this;
        }

        public override string Build()
        {
            var routeString = RouteFormat.Feeds;

            // With nothing stored the result is just "api/feeds". Actor "a1" alone gives
            // "api/feeds?actor=a1", with the value escaped by QueryString.Create.
            if (queryString.Count > 0)
            {
                routeString += QueryString.Create(queryString.Select(qs => new System.Collections.Generic.KeyValuePair<string, Microsoft.Extensions.Primitives.StringValues>(qs.Key, qs.Value))).ToString();
            }

            return routeString;
        }
    }
}
