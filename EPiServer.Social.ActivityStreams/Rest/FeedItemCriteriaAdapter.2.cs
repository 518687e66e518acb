/*
 * Translates feed criteria into the request object that the feed request factory turns into a
 * query. The plain overload maps the subscriber, actor and target filters, the paging and the sort
 * order. The generic overload reuses it and then adds the extension filter, the subclass flag and
 * the extension type derived from TExtension.
 */
using EPiServer.Social.ActivityStreams.Core;
using EPiServer.Social.ActivityStreams.Rest.Contracts;
using EPiServer.Social.Common;
using EPiServer.Social.Common.Rest;
using EPiServer.Social.Common.Rest.Contracts;
using System.Collections.Generic;
using System.Linq;

namespace EPiServer.Social.ActivityStreams.Rest
{
    public class FeedItemCriteriaAdapter
    {
        /// <summary>
        /// Wire names that SortInfoAdapter sends for the four sortable feed fields.
        /// </summary>
        private static readonly Dictionary<SortField, string> sortFields = new Dictionary<SortField, string>()
        {
            { FeedItemSortFields.ActivityId, "activityid" },
            { FeedItemSortFields.ActivityDate, "activitydate" },
            { FeedItemSortFields.Actor, "actor" },
            { FeedItemSortFields.Target, "target" }
        };

        private readonly FilterExpressionAdapter filterAdapter;
        private readonly SortInfoAdapter sortInfoAdapter;
        private readonly ExtensionRequestAdapter extensionRequestAdapter;

        public FeedItemCriteriaAdapter()
        {
            sortInfoAdapter = new SortInfoAdapter(sortFields);
            filterAdapter = new FilterExpressionAdapter();
            extensionRequestAdapter = new ExtensionRequestAdapter();
        }

        public GetFeedByCriteriaRequest Adapt(Criteria<FeedItemFilter> criteria)
        {
            return new GetFeedByCriteriaRequest
            {
                Subscriber = Reference.IsNullOrEmpty(criteria.Filter.Subscriber) ? string.Empty : criteria.Filter.Subscriber.Id,
                Actor = Reference.IsNullOrEmpty(criteria.Filter.Actor) ? string.Empty : criteria.Filter.Actor.Id,
                Target = Reference.IsNullOrEmpty(criteria.Filter.Target) ? string.Empty : criteria.Filter.Target.Id,
                CalculateTotalCount = criteria.PageInfo.CalculateTotalCount,
                Offset = criteria.PageInfo.PageOffset,
                Size = criteria.PageInfo.PageSize,
                Sort = (criteria.OrderBy != null && criteria.OrderBy.Count() > 0) ? sortInfoAdapter.Adapt(criteria.OrderBy) : null,
            };
        }

        public GetFeedByCriteriaRequest Adapt<TExtension>(CompositeCriteria<FeedItemFilter, TExtension> criteria) 
        {
            var getFeedByCriteriaRequest = Adapt(criteria as Criteria<FeedItemFilter>);
            // The extension filter is converted here to the request's form, and FeedRequestFactory
            // later turns it into a query-string fragment.
            getFeedByCriteriaRequest.ExtensionFilter = (criteria.ExtensionFilter != null) ? filterAdapter.Adapt(criteria.ExtensionFilter) : null;
            getFeedByCriteriaRequest.IncludeSubclasses = criteria.IncludeSubclasses;
            getFeedByCriteriaRequest.ExtensionType = extensionRequestAdapter.AdaptToExtensionType<TExtension>();
            
            return getFeedByCriteriaRequest;
        }
    }
}
