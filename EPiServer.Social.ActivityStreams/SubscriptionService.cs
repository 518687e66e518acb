/*
 * Manages activity subscriptions through an ISubscriptionRepository: add, remove by id, remove by
 * criteria, and query. Each async method runs the matching AssertForSubscription check and then
 * returns the repository's task without awaiting it. Each sync method blocks on its async twin
 * with GetAwaiter().GetResult(), which rethrows the original exception.
 */
using System.Threading.Tasks;
using EPiServer.Social.ActivityStreams.Core;
using EPiServer.Social.Common;

namespace EPiServer.Social.ActivityStreams
{
	/// <summary>
	/// Implementation of <see cref="ISubscriptionService"/> 
	/// </summary>
	public class SubscriptionService : ISubscriptionService
	{
		private readonly ISubscriptionRepository subscriptionRepository;

		public SubscriptionService(ISubscriptionRepository subscriptionRepository)
		{
			this.subscriptionRepository = subscriptionRepository;
		}

		/// <summary>
		///   Adds a new subscription entity.
		/// </summary>
		/// <param name="subscription">Defines scope and match for the feed item query.</param>
		/// <returns>Returns the created subscription.</returns>
		public Subscription Add(Subscription subscription)
		{
			// Blocks the calling thread until the repository's add completes, then returns the
			// subscription the repository produced.
			return AddAsync(subscription).GetAwaiter().GetResult();
		}

		/// <summary>
		///   Asynchronously adds a new subscription entity.
		/// </summary>
		/// <param name="subscription">Defines scope and match for the feed item query.</param>
		/// <returns>Returns the created subscription.</returns>
		public Task<Subscription> AddAsync(Subscription subscription)
		{
			// Validation happens first, so a rejected subscription throws from AddAsync itself and
			// the repository is never called.
			AssertForSubscription.Add(subscription);
			return subscriptionRepository.AddAsync(subscription);
		}

		/// <summary>
		///   Removes an existing subscription entity.
		/// </summary>
		/// <param name="id">Identifies the subscription entity to remove.</param>
		public void Remove(SubscriptionId id)
		{
			// Blocks until the removal completes; repository errors are rethrown here.
			RemoveAsync(id).GetAwaiter().GetResult();
		}

		/// <summary>
		///   Asynchronously removes an existing subscription entity.
		/// </summary>
		/// <param name="id">Identifies the subscription entity to remove.</param>
		public Task RemoveAsync(SubscriptionId id)
		{
			// AssertForSubscription.Remove checks the id before the repository sees it, so an
			// invalid id throws synchronously.
			AssertForSubscription.Remove(id);
			return subscriptionRepository.RemoveAsync(id);
		}

		/// <summary>
		///   Removes existing subscription entities matching a specified criteria.
		/// </summary>
		/// <param name="criteria">Defines scope and match for subscription entities to be removed.</param>
		public void Remove(Criteria<SubscriptionFilter> criteria)
		{
			// The criteria overload removes, in one repository call, whichever subscriptions the
			// repository finds matching.
			RemoveAsync(criteria).GetAwaiter().GetResult();
		}

		/// <summary>
		///   Asynchronously removes existing subscription entities matching a specified criteria.
		/// </summary>
		/// <param name="criteria">Defines scope and match for subscription entities to be removed.</param>
		public Task RemoveAsync(Criteria<SubscriptionFilter> criteria)
		{
			// Uses the criteria overload of AssertForSubscription.Remove, which is separate from
			// the id check.
			AssertForSubscription.Remove(criteria);
			return subscriptionRepository.RemoveAsync(criteria);
		}

		/// <summary>
		///   Obtains subscription entities matching a specified criteria.
		/// </summary>
		/// <param name="criteria">Defines scope and match for subscription queries.</param>
		/// <returns>Results of the subscription query.</returns>
		public ResultPage<Subscription> Get(Criteria<SubscriptionFilter> criteria)
		{
			// Blocks and returns one page of results.
			return GetAsync(criteria).GetAwaiter().GetResult();
		}

		/// <summary>
		///   Asynchronously obtains subscription entities matching a specified criteria.
		/// </summary>
		/// <param name="criteria">Defines scope and match for subscription queries.</param>
		/// <returns>Results of the subscription query.</returns>
		public Task<ResultPage<Subscription>> GetAsync(Criteria<SubscriptionFilter> criteria)
		{
			// Query criteria go through AssertForSubscription.Get, not the paging checks that
			// FeedService applies.
			AssertForSubscription.Get(criteria);
			return subscriptionRepository.GetAsync(criteria);
		}

	}
}
