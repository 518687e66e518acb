/*
 * Passes requests to add, remove and query subscriptions to the repository after checking them
 * with AssertForSubscription. Each operation has an async form and a blocking form that waits on
 * it, so both forms go through the same check.
 */
using EPiServer.Social.ActivityStreams.Core;
using EPiServer.Social.Common;
using System.Threading.Tasks;

namespace EPiServer.Social.ActivityStreams
{
    public class SubscriptionService : ISubscriptionService
    {
        readonly ISubscriptionRepository subscriptionRepository;

        public SubscriptionService(ISubscriptionRepository subscriptionRepository)
        {
            this.subscriptionRepository = subscriptionRepository;
        }

        public Subscription Add(Subscription subscription)
        {
            // GetResult blocks the caller and rethrows the task's exception without wrapping it.
            return AddAsync(subscription).GetAwaiter().GetResult();
        }

        /// <see cref="Core.ISubscriptionService.AddAsync"/>
        public Task<Subscription> AddAsync(Subscription subscription)
        {
            // The check runs before the repository call and before a Task is returned, so anything
            // it throws comes out of AddAsync directly rather than through the task.
            AssertForSubscription.Add(subscription);
            return subscriptionRepository.AddAsync(subscription);
        }

        public void Remove(SubscriptionId id)
        {
            RemoveAsync(id).GetAwaiter().GetResult();
        }

        /// <see cref="Core.ISubscriptionService.RemoveAsync"/>
        public Task RemoveAsync(SubscriptionId id)
        {
            AssertForSubscription.Remove(id);
            return subscriptionRepository.RemoveAsync(id);
        }

        /// <summary>
        /// Removes by filter criteria rather than by id; the criteria go to a different
        /// AssertForSubscription.Remove overload than the id form.
        /// </summary>
        public void Remove(Criteria<SubscriptionFilter> criteria)
        {
            RemoveAsync(criteria).GetAwaiter().GetResult();
        }

        /// <see cref="Core.ISubscriptionService.RemoveAsync"/>
        public Task RemoveAsync(Criteria<SubscriptionFilter> criteria)
        {
            AssertForSubscription.Remove(criteria);
            return subscriptionRepository.RemoveAsync(criteria);
        }

        public ResultPage<Subscription> Get(Criteria<SubscriptionFilter> criteria)
        {
            return GetAsync(criteria).GetAwaiter().GetResult();
        }

        /// <see cref="Core.ISubscriptionService.GetAsync"/>
        public Task<ResultPage<Subscription>> GetAsync(Criteria<SubscriptionFilter> criteria)
        {
            // As with the other operations, the check runs synchronously, and the repository's
            // task is returned as is.
            AssertForSubscription.Get(criteria);
            return subscriptionRepository.GetAsync(criteria);
        }
    }
}
