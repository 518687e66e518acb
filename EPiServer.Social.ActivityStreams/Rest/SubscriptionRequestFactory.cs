/*
 * Builds the HTTP messages for subscription calls: a JSON POST for add, a GET with query filters
 * and paging for lookup, and DELETE messages by id or by criteria. Each call returns a new message
 * that the caller disposes.
 */
using System;
using System.Net.Http;
using System.Net.Http.Formatting;

using EPiServer.Social.ActivityStreams.Rest.Contracts;
using EPiServer.Social.Common.Rest;

namespace EPiServer.Social.ActivityStreams.Rest
{
	public class SubscriptionRequestFactory : ISubscriptionRequestFactory
	{
		public HttpRequestMessage Add(AddSubscriptionRequest request)
		{
			// The route is relative, so it is resolved against the client's base address.
			var requestMessage = new HttpRequestMessage(HttpMethod.Post, new AddSubscriptionRouteFormatter().Build());
			var formatter = new JsonMediaTypeFormatter();
			requestMessage.Content = new ObjectContent(typeof(AddSubscriptionRequest), request, formatter);
			return requestMessage;
		}

		public HttpRequestMessage Get(GetSubscriptionsByCriteriaRequest request)
		{
			// Offset and size are turned into strings for the query, and sort and count options
			// are passed through.
			var routeFormatter = new GetSubscriptionsByCriteriaRouteFormatter()
								 .WithSubscriber(request.Subscriber)
								 .WithTarget(request.Target)
								 .WithType(request.Type)
								 .WithOffset(request.Offset.ToString())
								 .WithSize(request.Size.ToString())
								 .WithCalculateTotalCount(request.CalculateTotalCount)
								 .WithSort(request.Sort);

			return new HttpRequestMessage(HttpMethod.Get, routeFormatter.Build());
		}

		public HttpRequestMessage Delete(string id)
		{
			return new HttpRequestMessage(HttpMethod.Delete, new DeleteSubscriptionByIdRouteFormatter(id).Build());
		}

		public HttpRequestMessage Delete(DeleteSubscriptionsByCriteriaRequest request)
		{
			// Deletion by criteria filters on subscriber, target and type only; no paging or sort
			// values are sent.
			var routeFormatter = new GetSubscriptionsByCriteriaRouteFormatter()
				.WithSubscriber(request.Subscriber)
				.WithTarget(request.Target)
				.WithType(request.Type);

			return new HttpRequestMessage(HttpMethod.Delete, routeFormatter.Build());
		}
	}
}
