/*
 * Converts core subscription criteria into the REST request contracts for fetching and deleting
 * subscriptions. The filter's subscriber, target and type are reduced to plain strings, with an
 * empty string standing for an unset filter. The route formatters later drop these empty strings
 * from the query string. The get form also carries paging, total-count and sort settings; the
 * delete form carries only the filter.
 */
using EPiServer.Social.ActivityStreams.Core;
using EPiServer.Social.ActivityStreams.Rest.Contracts;
using EPiServer.Social.Common;
using EPiServer.Social.Common.Rest;
using EPiServer.Social.Common.Rest.Contracts;
using System;
using System.Collections.Generic;

namespace EPiServer.Social.ActivityStreams.Rest
{
    public class SubscriptionCriteriaAdapter
	{
		/// <summary>
		/// Maps each sortable subscription field to the sort name used in requests. The sort
		/// adapter receives this map when it is constructed.
		/// </summary>
		private static readonly Dictionary<SortField, string> subscriptionSortFields = new Dictionary<SortField, string>
		{
			{ SubscriptionSortFields.Id, "id" },
			{ SubscriptionSortFields.Created, "created" },
			{ SubscriptionSortFields.Subscriber, "subscriber" },
			{ SubscriptionSortFields.Target, "target" },
			{ SubscriptionSortFields.Type, "type" }
		};
		private readonly FilterExpressionAdapter filterAdapter;
		private readonly SortInfoAdapter sortInfoAdapter;
		private readonly ExtensionRequestAdapter extensionRequestAdapter;

		public SubscriptionCriteriaAdapter()
		{
			this.sortInfoAdapter = new SortInfoAdapter(subscriptionSortFields);
			this.filterAdapter = new FilterExpressionAdapter();
			this.extensionRequestAdapter = new ExtensionRequestAdapter();
		}

		public GetSubscriptionsByCriteriaRequest AdaptGetByCriteria(Criteria<SubscriptionFilter> criteria)
        {
			var getSubsByCriteriaRequest = new GetSubscriptionsByCriteriaRequest
			{
				Subscriber = Reference.IsNullOrEmpty(criteria.Filter.Subscriber) ? string.Empty : criteria.Filter.Subscriber.Id,
				Target = Reference.IsNullOrEmpty(criteria.Filter.Target) ? string.Empty : criteria.Filter.Target.Id,
				Type = SubscriptionType.IsNullOrEmpty(criteria.Filter.Type) ? string.Empty : criteria.Filter.Type.Type,
				Offset = criteria.PageInfo.PageOffset,
				Size = criteria.PageInfo.PageSize,
				Sort = criteria.OrderBy?.Count > 0 ? sortInfoAdapter.Adapt(criteria.OrderBy) : null,
				CalculateTotalCount = criteria.PageInfo.CalculateTotalCount
			};

			return getSubsByCriteriaRequest;
		}

		public DeleteSubscriptionsByCriteriaRequest AdaptDeleteByCriteria(Criteria<SubscriptionFilter> criteria)
		{
			var deleteSubsByCriteriaRequest = new DeleteSubscriptionsByCriteriaRequest()
			{
				Subscriber = Reference.IsNullOrEmpty(criteria.Filter.Subscriber) ? string.Empty : criteria.Filter.Subscriber.Id,
				Target = Reference.IsNullOrEmpty(criteria.Filter.Target) ? string.Empty : criteria.Filter.Target.Id,
				Type = SubscriptionType.IsNullOrEmpty(criteria.Filter.Type) ? string.Empty : criteria.Filter.Type.Type
			};

			return deleteSubsByCriteriaRequest;
		}
	}
}
