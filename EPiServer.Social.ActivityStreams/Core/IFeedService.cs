using EPiServer.Social.Common;
using System.Threading.Tasks;

namespace EPiServer.Social.ActivityStreams.Core
{
    /// <summary>
    /// Defines the contract of a feed service for retrieving feed items.
    /// </summary>
    public interface IFeedService
    {
        /// <summary>
        /// Gets feed items based on the criteria specified.
        /// </summary>
        /// <param name="criteria">Criteria used to filter feed items when retrieving</param>
        /// <returns>Paginated result of feed items</returns>
        ResultPage<FeedItem> Get(Criteria<FeedItemFilter> criteria);

        /// <summary>
        /// Asynchronously gets feed items based on the criteria specified.
        /// </summary>
        /// <param name="criteria">Criteria used to filter feed items when retrieving</param>
        /// <returns>Paginated result of feed items</returns>
        Task<ResultPage<FeedItem>> GetAsync(Criteria<FeedItemFilter> criteria);

        /// <summary>
        /// Gets feed items and their extensions based on the criteria specified
        /// </summary>
        /// <typeparam name="TExtension">Type of the extension in the composite feed items</typeparam>
        /// <param name="criteria">Criteria used to filter feed items and extensions when retrieving</param>
        /// <returns>Paginated result of composite feed items</returns>
        ResultPage<Composite<FeedItem, TExtension>> Get<TExtension>(CompositeCriteria<FeedItemFilter, TExtension> criteria) where TExtension : class;

        /// <summary>
        /// Asynchronously gets feed items and their extensions based on the criteria specified
        /// </summary>
        /// <typeparam name="TExtension">Type of the extension in the composite feed items</typeparam>
        /// <param name="criteria">Criteria used to filter feed items and extensions when retrieving</param>
        /// <returns>Paginated result of composite feed items</returns>
        Task<ResultPage<Composite<FeedItem, TExtension>>> GetAsync<TExtension>(CompositeCriteria<FeedItemFilter, TExtension> criteria) where TExtension : class;
    }
}
