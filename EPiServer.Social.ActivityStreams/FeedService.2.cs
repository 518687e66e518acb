/*
 * Reads feed items from the repository after checking the paging criteria. Plain and composite
 * queries each have a blocking and an async entry point. The blocking methods wait on the async
 * ones, so both paths share the same validation.
 */
using EPiServer.Social.ActivityStreams.Core;
using EPiServer.Social.Common;
using System;
using System.Threading.Tasks;

namespace EPiServer.Social.ActivityStreams
{
    public class FeedService : IFeedService
    {
        readonly IFeedItemRepository feedRepository;

        public FeedService(IFeedItemRepository feedRepository)
        {
            if (feedRepository == null) throw new ArgumentNullException("feedRepository");
            this.feedRepository = feedRepository;
        }

        /// <summary>
        /// Gets the feed aggregations of activities shared by the actors.
        /// </summary>
        public ResultPage<FeedItem> Get(Criteria<FeedItemFilter> criteria)
        {
            // Blocks the calling thread until the repository task completes; GetResult rethrows
            // the original exception rather than an AggregateException.
            return GetAsync(criteria).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Gets the feed aggregations of activities shared by the actors.
        /// </summary>
        public Task<ResultPage<FeedItem>> GetAsync(Criteria<FeedItemFilter> criteria)
        {
            // Validation runs before any Task exists, so bad criteria throw directly from GetAsync
            // instead of faulting the returned task.
            AssertForGet(criteria);
            return feedRepository.GetAsync(criteria);
        }

        /// <summary>
        /// Get the composite feed.
        /// </summary>
        public ResultPage<Composite<FeedItem, TExtension>> Get<TExtension>(CompositeCriteria<FeedItemFilter, TExtension> criteria) where TExtension : class
        {
            return GetAsync(criteria).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Get the composite feed.
        /// </summary>
        public Task<ResultPage<Composite<FeedItem, TExtension>>> GetAsync<TExtension>(CompositeCriteria<FeedItemFilter, TExtension> criteria) where TExtension : class
        {
            // CompositeCriteria is accepted by AssertForGet, so composite queries follow the same
            // paging rules.
            AssertForGet(criteria);
            return feedRepository.GetAsync(criteria);
        }

        private void AssertForGet(Criteria<FeedItemFilter> criteria)
        {
            if (criteria == null) throw new ArgumentNullException("criteria");
            if (criteria.PageInfo == null) throw new InvalidPageInfoException("PageInfo field must be non-null.");
            // PageSize must lie between 0 and 1000 inclusive: 1000 passes, while 1001 and -1
            // throw; zero is allowed.
            if (criteria.PageInfo.PageSize > 1000) throw new InvalidPageInfoException("PageSize cannot be greater than 1000");
            if (criteria.PageInfo.PageSize < 0) throw new InvalidPageInfoException("PageSize cannot be a negative number");
            // PageOffset may be any non-negative value; no upper bound is checked.
            if (criteria.PageInfo.PageOffset < 0) throw new InvalidPageInfoException("PageOffset cannot be a negative number");
        }
    }
}
