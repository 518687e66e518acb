/*
 * Builds the HTTP request messages for the subscription endpoints from request contracts, using
 * the route formatters for paths and query strings. Add posts a JSON body to the subscriptions
 * route; the get and both delete requests carry everything in the URL. Every message uses a
 * relative URI, so it depends on the sending client's base address.
 */
using EPiServer.Social.ActivityStreams.Rest.Contracts;
using Newtonsoft.Json;
using System.Net.Http;
using System.Net.Http.Headers;
using SubscriptionRequest = EPiServer.Social.ActivityStreams.Rest.Contracts.AddSubscriptionRequest;

namespace EPiServer.Social.ActivityStreams.Rest
{
    public class SubscriptionRequestFactory : ISubscriptionRequestFactory
    {
        public HttpRequestMessage Add(SubscriptionRequest request)
        {
            // Newtonsoft serializes with its default settings. The content type is then replaced
            // with application/json because StringContent defaults to text/plain.
            var jsonContent = new StringContent(JsonConvert.SerializeObject(request));
            jsonContent.Headers.ContentType = MediaTypeHeaderValue.Parse("application/json");

            return new HttpRequestMessage(HttpMethod.Post, new AddSubscriptionRouteFormatter().Build())
            {
                Content = jsonContent
            };
        }

		public HttpRequestMessage Get(GetSubscriptionsByCriteriaRequest request)
		{
			// The formatter drops blank subscriber, target or type values. An all-empty filter
			// therefore still queries /api/subscriptions, with only the remaining parameters.
			return new HttpRequestMessage(HttpMethod.Get, new GetSubscriptionsByCriteriaRouteFormatter()
                .WithSubscriber(request.Subscriber)
                .WithTarget(request.Target)
                .WithType(request.Type)
				.WithOffset(request.Offset.ToString())
				.WithSize(request.Size.ToString())
				.WithCalculateTotalCount(request.CalculateTotalCount)
				.WithSort(request.Sort)
				.Build());
        }

		public HttpRequestMessage Delete(string id)
		{
			// The id goes into the path: "s1" gives DELETE /api/subscriptions/s1.
			return new HttpRequestMessage(HttpMethod.Delete, new DeleteSubscriptionByIdRouteFormatter(id).Build());
		}

        public HttpRequestMessage Delete(DeleteSubscriptionsByCriteriaRequest request)
        {
            // This builds the URL with the get-by-criteria formatter. For these three values it
            // produces the same URL as the delete-by-criteria formatter, so only the DELETE method
            // separates this call from a query. With no filter values the request is DELETE
            // /api/subscriptions.
            return new HttpRequestMessage(HttpMethod.Delete, new GetSubscriptionsByCriteriaRouteFormatter()
                .WithSubscriber(request.Subscriber)
                .WithTarget(request.Target)
                .WithType(request.Type)
                .Build());
        }
    }
}
