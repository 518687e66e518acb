/*
 * Converts subscriptions between domain objects and service contracts. Outgoing subscriptions are
 * reduced to subscriber, target and type strings; responses are rebuilt through the domain Create
 * factories, and paged responses become a result page.
 */
using System.Linq;

using EPiServer.Social.ActivityStreams.Core;
using EPiServer.Social.ActivityStreams.Rest.Contracts;
using EPiServer.Social.Common;
using EPiServer.Social.Common.Rest.Contracts;

namespace EPiServer.Social.ActivityStreams.Rest
{
	internal class SubscriptionAdapter
	{
		public AddSubscriptionRequest Adapt(Subscription subscription)
		{
			// Only the reference ids and the type string are sent; the service assigns the id and
			// creation time of the new subscription.
			return new AddSubscriptionRequest
				   {
					   Subscriber = subscription.Subscriber.Id,
					   Target = subscription.Target.Id,
					   Type = subscription.Type.Type
				   };
		}

		public Subscription Adapt(SubscriptionResponse subscriptionResponse)
		{
			var id = SubscriptionId.Create(subscriptionResponse.Id);
			var subscriber = Reference.Create(subscriptionResponse.Subscriber);
			var target = Reference.Create(subscriptionResponse.Target);
			var subscriptionType = SubscriptionType.Create(subscriptionResponse.Type);
			// The creation time is taken from the service as returned.
			return new Subscription(id, subscriber, target, subscriptionType, subscriptionResponse.Created);
		}

		public ResultPage<Subscription> Adapt(PagedResponse<SubscriptionResponse> pagedSubscriptionResponse, PageInfo pageInfo)
		{
			// Results are mapped one by one through Adapt, while total count and HasMore come from
			// the response and page info from the caller.
			return new ResultPage<Subscription>(pagedSubscriptionResponse.Results.Select(Adapt),
												pagedSubscriptionResponse.TotalCount,
												pageInfo,
												pagedSubscriptionResponse.HasMore);
		}
	}
}
