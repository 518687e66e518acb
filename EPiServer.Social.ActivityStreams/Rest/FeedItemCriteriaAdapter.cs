/*
 * Turns feed item criteria into a feed request object for the service. The filter's subscriber,
 * actor and target references are flattened to their ids, with an empty string for any that is
 * null or empty, and paging values are copied across. Sorting is translated through a static table
 * of feed item sort fields. The generic overload also sets an extension filter, the subclass flag
 * and an extension type.
 */
using System.Linq;
using System.Collections.Generic;

using EPiServer.Social.ActivityStreams.Core;
using EPiServer.Social.ActivityStreams.Rest.Contracts;
using EPiServer.Social.Common;

namespace EPiServer.Social.ActivityStreams.Rest
{
    /// <summary>
    /// Contains methods to adapt feed item filter criteria to a requestable feed item resource that conforms to a given web contract. 
    /// </summary>	
	public class FeedItemCriteriaAdapter
	{
		#region Private fields

		private readonly Common.Rest.FilterExpressionAdapter filterAdapter;
		private readonly Common.Rest.SortInfoAdapter sortInfoAdapter;
        private readonly Common.Rest.ExtensionRequestAdapter extensionRequestAdapter;

		/// <summary>
		/// Maps the four listed feed item sort fields to their lower-case request names; it is
		/// filled once in the static constructor and shared by every instance.
		/// </summary>
		private static readonly Dictionary<SortField, string> sortFields;

		#endregion

        static FeedItemCriteriaAdapter()
		{
			sortFields = new Dictionary<SortField, string>
			{
                { FeedItemSortFields.ActivityId, "activityid" },
				{ FeedItemSortFields.ActivityDate, "activitydate" },
				{ FeedItemSortFields.Actor, "actor" },
                { FeedItemSortFields.Target, "target" },
			};
		}

		#region Constructors

        public FeedItemCriteriaAdapter()
		{           
            sortInfoAdapter = new Common.Rest.SortInfoAdapter(sortFields);
            filterAdapter = new Common.Rest.FilterExpressionAdapter();
            extensionRequestAdapter = new Common.Rest.ExtensionRequestAdapter();
		}

		#endregion

		#region Public methods

		/// <summary>
		/// criteria.Filter and criteria.PageInfo must be non-null. A null or empty OrderBy gives a
		/// null Sort; for example, an OrderBy with no entries is never passed to the sort adapter.
		/// </summary>
		public GetFeedByCriteriaRequest Adapt(Criteria<FeedItemFilter> criteria)
		{			
			return new GetFeedByCriteriaRequest {
			    Subscriber = Reference.IsNullOrEmpty(criteria.Filter.Subscriber) ? string.Empty : criteria.Filter.Subscriber.Id,
                Actor = Reference.IsNullOrEmpty(criteria.Filter.Actor) ? string.Empty : criteria.Filter.Actor.Id,
                Target = Reference.IsNullOrEmpty(criteria.Filter.Target) ? string.Empty : criteria.Filter.Target.Id,
			    CalculateTotalCount = criteria.PageInfo.CalculateTotalCount,
                Offset = criteria.PageInfo.PageOffset,
				Size = criteria.PageInfo.PageSize,
                Sort = criteria.OrderBy != null && criteria.OrderBy.Count() > 0 ? sortInfoAdapter.Adapt(criteria.OrderBy) : null
			};
		}

        public GetFeedByCriteriaRequest Adapt<TExtension>(CompositeCriteria<FeedItemFilter, TExtension> criteria)
        {			
			var request = Adapt((Criteria<FeedItemFilter>)criteria);
    
            // A missing extension filter is left null on the request instead of being adapted.
            request.ExtensionFilter = criteria.ExtensionFilter != null ? filterAdapter.Adapt(criteria.ExtensionFilter) : null;
            request.IncludeSubclasses = criteria.IncludeSubclasses;
            // The extension type is derived from TExtension alone, not from any value held in the
            // criteria.
            request.ExtensionType = extensionRequestAdapter.AdaptToExtensionType<TExtension>();

            return request;
		}

        #endregion
	}
}
