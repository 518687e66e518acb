using EPiServer.Social.Common;
using System.Threading.Tasks;

namespace EPiServer.Social.ActivityStreams.Core
{
    /// <summary>
    /// Defines the contract of an feed item repository
    /// </summary>
    public interface IFeedItemRepository
    {
        /// <summary>
        /// Get paginated feed items based on the specified criteria.
        /// </summary>
        /// <param name="criteria">Criteria used to filter feed items when retrieving</param>
        /// <returns>Result of a query based on the specified criteria</returns>
        ResultPage<FeedItem> Get(Criteria<FeedItemFilter> criteria);

        /// <summary>
        /// Asynchronously gets paginated feed items based on the specified criteria.
        /// </summary>
        /// <param name="criteria">Criteria used to filter feed items when retrieving</param>
        /// <returns>Result of a query based on the specified criteria</returns>
        Task<ResultPage<FeedItem>> GetAsync(Criteria<FeedItemFilter> criteria);

        /// <summary>
        /// Gets paginated feed items and their activity extensions based on the specified criteria.
        /// </summary>
        /// <typeparam name="TExtension">Type of the feed item's extension</typeparam>
        /// <param name="criteria">Criteria used to filter feed items and extension when retrieving. The feed item is the "key" and extension is the "value".</param>
        /// <returns>Result of the feed item and extension based on the specified criteria</returns>
        ResultPage<Composite<FeedItem, TExtension>> Get<TExtension>(CompositeCriteria<FeedItemFilter, TExtension> criteria)
            where TExtension : class;

        /// <summary>
        /// Asynchronously gets paginated feed items and their activity extensions based on the specified criteria.
        /// </summary>
        /// <typeparam name="TExtension">Type of the feed item's extension</typeparam>
        /// <param name="criteria">Criteria used to filter feed items and extension when retrieving. The feed item is the "key" and extension is the "value".</param>
        /// <returns>Result of the feed item and extension based on the specified criteria</returns>
        Task<ResultPage<Composite<FeedItem, TExtension>>> GetAsync<TExtension>(CompositeCriteria<FeedItemFilter, TExtension> criteria)
            where TExtension : class;
    }
}
