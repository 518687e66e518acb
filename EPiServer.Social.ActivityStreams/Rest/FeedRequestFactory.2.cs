/*
 * Builds the HTTP GET for a feed query. Every field of the criteria request is fed into the route
 * formatter's fluent builder, the built route becomes the request URI, and no body is sent.
 */
using EPiServer.Social.ActivityStreams.Rest.Contracts;
using EPiServer.Social.Common.Rest;
using System.Net.Http;

namespace EPiServer.Social.ActivityStreams.Rest
{
    public class FeedRequestFactory : IFeedRequestFactory
    {
        private readonly FilterExpressionAdapter filterExpressionAdapter;

        public FeedRequestFactory()
        {
            filterExpressionAdapter = new FilterExpressionAdapter();
        }

        public HttpRequestMessage GetByCriteria(GetFeedByCriteriaRequest request)
        {
            var requestFormatter = new GetFeedByCriteriaRouteFormatter();
            // A missing extension filter becomes an empty string before it is handed to the
            // formatter.
            string extensionQueryString = (request.ExtensionFilter != null) ? filterExpressionAdapter.Adapt(request.ExtensionFilter) : string.Empty;
            var routeFragment = requestFormatter.WithSubscriber(request.Subscriber).WithActor(request.Actor).WithTarget(request.Target)
                .WithOffset(request.Offset.ToString()).WithSize(request.Size.ToString()).WithCalculateTotalCount(request.CalculateTotalCount)
                .WithSort(request.Sort).WithExtensionType(request.ExtensionType).WithExtensionFilter(extensionQueryString)
                .WithIncludeSubclasses(request.IncludeSubclasses);
            var route = routeFragment.Build();

            return new HttpRequestMessage(HttpMethod.Get, route);
        }
    }
}
