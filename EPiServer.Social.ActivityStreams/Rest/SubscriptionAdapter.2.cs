/*
 * Maps between the core Subscription model and the REST contracts in both directions. A
 * subscription becomes an add request that carries only plain identifier strings. A single
 * subscription response, or a paged set of them, is rebuilt into core objects.
 */
using EPiServer.Social.ActivityStreams.Core;
using EPiServer.Social.ActivityStreams.Rest.Contracts;
using EPiServer.Social.Common;
using EPiServer.Social.Common.Rest.Contracts;
using System.Linq;
using SubscriptionRequest = EPiServer.Social.ActivityStreams.Rest.Contracts.AddSubscriptionRequest;

namespace EPiServer.Social.ActivityStreams.Rest
{
	internal class SubscriptionAdapter
    {
        public SubscriptionRequest Adapt(Subscription subscription)
        {
            // Only the subscriber, target and type values are sent; the request has no id or
            // created time. A null Subscriber, Target or Type throws NullReferenceException here.
            return new SubscriptionRequest()
            {
				Subscriber = subscription.Subscriber.Id,
				Target = subscription.Target.Id,
				Type = subscription.Type.Type
            };
		}

		public Subscription Adapt(SubscriptionResponse subscriptionResponse)
		{
			// The response's plain strings are wrapped back into typed values, and the created
			// time is copied as received.
			return new Subscription(
				SubscriptionId.Create(subscriptionResponse.Id),
				Reference.Create(subscriptionResponse.Subscriber),
				Reference.Create(subscriptionResponse.Target),
				SubscriptionType.Create(subscriptionResponse.Type),
				subscriptionResponse.Created);
        }

		public ResultPage<Subscription> Adapt(PagedResponse<SubscriptionResponse> pagedSubscriptionResponse, PageInfo pageInfo)
		{
			// Select is deferred, so each result is mapped through the single-response overload
			// when enumerated. Total count and has-more come from the response, while the page
			// info is the caller's.
			return new ResultPage<Subscription>(pagedSubscriptionResponse.Results.Select<SubscriptionResponse, Subscription>(Adapt), pagedSubscriptionResponse.TotalCount, pageInfo, pagedSubscriptionResponse.HasMore);
		}
	}
}
