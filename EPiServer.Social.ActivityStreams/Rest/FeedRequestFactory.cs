/*
 * Builds the HTTP GET message for a feed query from a feed request object. Every request field is
 * passed to a fresh route formatter through its chained With methods. The resulting relative path
 * becomes the message's URI, which HttpClient resolves against its base address.
 */
using System;
using System.Net.Http;

using EPiServer.Social.ActivityStreams.Rest.Contracts;

namespace EPiServer.Social.ActivityStreams.Rest
{
    public class FeedRequestFactory : IFeedRequestFactory
    {
		#region Private fields

		private Common.Rest.FilterExpressionAdapter filterExpressionAdapter;

		#endregion

		#region Constructors

		public FeedRequestFactory()
		{
			filterExpressionAdapter = new Common.Rest.FilterExpressionAdapter();
		}

		#endregion

		#region Public methods

		public HttpRequestMessage GetByCriteria(GetFeedByCriteriaRequest request)
		{
			var route = new GetFeedByCriteriaRouteFormatter();

            // A null extension filter becomes an empty string before it reaches the route
            // formatter.
            var extensionFilter = request.ExtensionFilter != null ? filterExpressionAdapter.Adapt(request.ExtensionFilter) : string.Empty;

			// Offset and size are converted to strings here, as the formatter's With methods
			// receive them.
			return new HttpRequestMessage(HttpMethod.Get,
				route
                .WithSubscriber(request.Subscriber)
                .WithActor(request.Actor)
				.WithTarget(request.Target)
				.WithOffset(request.Offset.ToString())
				.WithSize(request.Size.ToString())
				.WithCalculateTotalCount(request.CalculateTotalCount)
				.WithSort(request.Sort)
                .WithExtensionType(request.ExtensionType)
                .WithExtensionFilter(extensionFilter)                
                .WithIncludeSubclasses(request.IncludeSubclasses)
				.Build());
		}

		#endregion
	}
}
