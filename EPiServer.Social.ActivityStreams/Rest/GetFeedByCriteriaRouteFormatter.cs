/*
 * Builds the relative feed route, adding subscriber, actor and target as query parameters only
 * when a value is given. The With methods return the same instance so they can be chained before
 * Build.
 */
using EPiServer.Social.Common.Rest;

namespace EPiServer.Social.ActivityStreams.Rest
{
    public class GetFeedByCriteriaRouteFormatter : CriteriaRouteFormatter
    {
        public GetFeedByCriteriaRouteFormatter WithSubscriber(string subscriber)
        {
            // Null, empty or whitespace-only values are skipped, so an unset filter adds no
            // parameter.
            if (!string.IsNullOrWhiteSpace(subscriber))
            {
                this.queryString["subscriber"] = subscriber;
            }

            return this;
        }

        public GetFeedByCriteriaRouteFormatter WithActor(string actor)
        {
            if (!string.IsNullOrWhiteSpace(actor))
            {
                this.queryString["actor"] = actor;
            }

            return this;
        }

        public GetFeedByCriteriaRouteFormatter WithTarget(string target)
        {
            if (!string.IsNullOrWhiteSpace(target))
            {
                this.queryString["target"] = target;
            }

            return this;
        }

        public override string Build()
        {
            var format = "api/feeds";
            // With no filters set, Build returns the bare "api/feeds" with no trailing "?".
            if (this.queryString.Count > 0)
            {
                format = format + "?" + this.queryString;
            }

            return format;
        }
    }
}
