using EPiServer.Social.Common;
using System.Threading.Tasks;

namespace EPiServer.Social.ActivityStreams.Core
{
    /// <summary>
    /// Defines the contract of a subscription service
    /// </summary>
    public interface ISubscriptionService
    {
        /// <summary>
        /// Adds a specific subscription to the dataset.
        /// </summary>
        /// <param name="subscription">Subscription to add</param>
        /// <returns>Subscription added</returns>
        Subscription Add(Subscription subscription);

        /// <summary>
        /// Asynchronously adds a specific subscription to the dataset.
        /// </summary>
        /// <param name="subscription">Subscription to add</param>
        /// <returns>Subscription added</returns>
        Task<Subscription> AddAsync(Subscription subscription);

        /// <summary>
        /// Removes the subscription with the specified ID from the dataset.
        /// </summary>
        /// <param name="id">ID of the subscription to be removed</param>
        void Remove(SubscriptionId id);

        /// <summary>
        /// Asynchronously removes the subscription with the specified ID from the dataset.
        /// </summary>
        /// <param name="id">ID of the subscription to be removed</param>
        Task RemoveAsync(SubscriptionId id);


        /// <summary>
        /// Removes subscriptions that match the specified criteria from the dataset.
        /// </summary>
        /// <param name="criteria">Criteria used to filter subscription when removing</param>
        void Remove(Criteria<SubscriptionFilter> criteria);

        /// <summary>
        /// Asynchronously removes subscriptions that match the specified criteria from the dataset.
        /// </summary>
        /// <param name="criteria">Criteria used to filter subscription when removing</param>
        Task RemoveAsync(Criteria<SubscriptionFilter> criteria);


        /// <summary>
        /// Gets subscriptions that match the specified criteria.
        /// </summary>
        /// <param name="criteria">Criteria used to filter subscriptions when retrieving</param>
        /// <returns>Result of a query based on the specified criteria</returns>
        ResultPage<Subscription> Get(Criteria<SubscriptionFilter> criteria);

        /// <summary>
        /// Asynchronously gets subscriptions that match the specified criteria.
        /// </summary>
        /// <param name="criteria">Criteria used to filter subscriptions when retrieving</param>
        /// <returns>Result of a query based on the specified criteria</returns>
        Task<ResultPage<Subscription>> GetAsync(Criteria<SubscriptionFilter> criteria);

    }
}
