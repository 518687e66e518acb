/*
 * Turns subscription criteria into request objects for the get and delete calls. Both methods
 * flatten the filter's subscriber and target references to their ids and the subscription type to
 * its type string. Any of these that is null or empty becomes an empty string. The get request
 * also carries paging values and a sort translated through a static table of field names; the
 * delete request carries only the three filter values.
 */
using System.Collections.Generic;

using EPiServer.Social.ActivityStreams.Rest.Contracts;
using EPiServer.Social.Common;
using EPiServer.Social.ActivityStreams.Core;

namespace EPiServer.Social.ActivityStreams.Rest
{
    public class SubscriptionCriteriaAdapter
    {
         #region Private fields

        /// <summary>
        /// Maps each listed subscription sort field to the lower-case name placed in the request;
        /// it is built once and shared by every instance.
        /// </summary>
        private static readonly Dictionary<SortField, string> subscriptionSortFields;

        private readonly Common.Rest.FilterExpressionAdapter filterAdapter;
		private readonly Common.Rest.SortInfoAdapter sortInfoAdapter;
        private readonly Common.Rest.ExtensionRequestAdapter extensionRequestAdapter;        

        #endregion

        static SubscriptionCriteriaAdapter()
        {
            subscriptionSortFields = new Dictionary<SortField, string>
			{
				{ SubscriptionSortFields.Id, "id" },
				{ SubscriptionSortFields.Created, "created" },
				{ SubscriptionSortFields.Subscriber, "subscriber" },
				{ SubscriptionSortFields.Target, "target" },
				{ SubscriptionSortFields.Type, "type" }
			};
        }

        #region Constructor

        public SubscriptionCriteriaAdapter()
        {
            // Each instance gets its own sort adapter, but all of them read the same static table.
            sortInfoAdapter = new Common.Rest.SortInfoAdapter(subscriptionSortFields);
            filterAdapter = new Common.Rest.FilterExpressionAdapter();
            extensionRequestAdapter = new Common.Rest.ExtensionRequestAdapter();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// criteria.Filter and criteria.PageInfo are dereferenced without checks, so both must be
        /// set. A null or empty OrderBy yields a null Sort rather than an empty one.
        /// </summary>
        public GetSubscriptionsByCriteriaRequest AdaptGetByCriteria(Criteria<SubscriptionFilter> criteria)
        {
            return new GetSubscriptionsByCriteriaRequest {
                Subscriber = Reference.IsNullOrEmpty(criteria.Filter.Subscriber) ? string.Empty : criteria.Filter.Subscriber.Id,
                Target = Reference.IsNullOrEmpty(criteria.Filter.Target) ? string.Empty : criteria.Filter.Target.Id,              
                Type = SubscriptionType.IsNullOrEmpty(criteria.Filter.Type) ? string.Empty : criteria.Filter.Type.Type,
                Offset = criteria.PageInfo.PageOffset,
                Size = criteria.PageInfo.PageSize,
                Sort = criteria.OrderBy != null && criteria.OrderBy.Count > 0 ? sortInfoAdapter.Adapt(criteria.OrderBy) : null,
                CalculateTotalCount = criteria.PageInfo.CalculateTotalCount                
            }; 
        }

        /// <summary>
        /// Any paging or sort settings in the criteria are ignored here.
        /// </summary>
        public DeleteSubscriptionsByCriteriaRequest AdaptDeleteByCriteria(Criteria<SubscriptionFilter> criteria)
        {
            return new DeleteSubscriptionsByCriteriaRequest
            {
                Subscriber = Reference.IsNullOrEmpty(criteria.Filter.Subscriber) ? string.Empty : criteria.Filter.Subscriber.Id,
                Target = Reference.IsNullOrEmpty(criteria.Filter.Target) ? string.Empty : criteria.Filter.Target.Id,
                Type = SubscriptionType.IsNullOrEmpty(criteria.Filter.Type) ? string.Empty : criteria.Filter.Type.Type
            };
        }

        #endregion
    }
}
