/*
 * Reads activity feed items through an IFeedItemRepository, either plain or paired with an
 * extension type. Each async method checks the paging criteria first and then returns the
 * repository's task. Each sync method blocks on its async twin.
 */
using System;
using System.Threading.Tasks;
using EPiServer.Social.ActivityStreams.Core;
using EPiServer.Social.Common;

namespace EPiServer.Social.ActivityStreams
{
	/// <summary>
	/// Implementation of <see cref="IFeedService"/> 
	/// </summary>
	public class FeedService : IFeedService
	{
		private readonly IFeedItemRepository feedRepository;

		/// <summary>
		/// Constructor
		/// </summary>
		public FeedService(IFeedItemRepository feedRepository)
		{
			// A null repository fails here at construction rather than on the first query.
			if (feedRepository == null)
			{
				throw new ArgumentNullException("feedRepository");
			}

			this.feedRepository = feedRepository;
		}

		///<summary>
		/// Retrieves the physical feed item entity.
		///</summary>
		/// <param name="criteria">Defines scope and match for the feed item query.</param>
		/// <returns>Result of the Feed item query.</returns>
		public ResultPage<FeedItem> Get(Criteria<FeedItemFilter> criteria)
		{
			// GetAwaiter().GetResult() blocks the caller and rethrows the task's original
			// exception rather than wrapping it in an AggregateException.
			return GetAsync(criteria).GetAwaiter().GetResult();
		}

		///<summary>
		/// Asynchronously retrieves the physical feed item entity.
		///</summary>
		/// <param name="criteria">Defines scope and match for the feed item query.</param>
		/// <returns>Result of the Feed item query.</returns>
		public Task<ResultPage<FeedItem>> GetAsync(Criteria<FeedItemFilter> criteria)
		{
			// Validation runs before any task exists, so bad criteria throw directly from GetAsync
			// instead of faulting the returned task.
			AssertForGet(criteria);
			return feedRepository.GetAsync(criteria);
		}


		///<summary>
		/// Retrieves the physical feed composite object grouping <see cref="FeedItem"/> and extension <typeparamref name="TExtension"/>.
		///</summary>
		/// <param name="criteria">Defines scope and match for the feed item query.</param>
		/// <returns>Result of the Feed item query.</returns>
		public ResultPage<Composite<FeedItem, TExtension>> Get<TExtension>(CompositeCriteria<FeedItemFilter, TExtension> criteria) where TExtension : class
		{
			// Blocks in the same way as the non-generic Get.
			return GetAsync(criteria).GetAwaiter().GetResult();
		}

		///<summary>
		/// Asynchronously retrieves the physical feed composite object grouping <see cref="FeedItem"/> and extension <typeparamref name="TExtension"/>.
		///</summary>
		/// <param name="criteria">Defines scope and match for the feed item query.</param>
		/// <returns>Result of the Feed item query.</returns>
		public Task<ResultPage<Composite<FeedItem, TExtension>>> GetAsync<TExtension>(CompositeCriteria<FeedItemFilter, TExtension> criteria) where TExtension : class
		{
			// Composite criteria go through the same Criteria<FeedItemFilter> checks, so both
			// query paths share the paging limits.
			AssertForGet(criteria);
			return feedRepository.GetAsync(criteria);
		}

		/// <summary>
		/// Enforces business rules for get activity feed service API
		/// 
		///  - criteria must not be null
		///  - criteria.PageInfo must not be null
		///  - criteria.PageInfo.PageSize should be between 0 and 1000 (inclusive)
		///  - criteria.PageInfo.PageOffset should be non-negative
		/// </summary>
		private void AssertForGet(Criteria<FeedItemFilter> criteria)
		{
			if (criteria == null)
			{
				throw new ArgumentNullException("criteria");
			}

			if (criteria.PageInfo == null)
			{
				throw new InvalidPageInfoException("PageInfo field must be non-null.");
			}

			// PageSize is accepted from 0 to 1000 inclusive, so 1000 and 0 pass, while 1001 and -1
			// throw InvalidPageInfoException.
			if (criteria.PageInfo.PageSize > 1000)
			{
				throw new InvalidPageInfoException("PageSize cannot be greater than 1000");
			}

			if (criteria.PageInfo.PageSize < 0)
			{
				throw new InvalidPageInfoException("PageSize cannot be a negative number");
			}

			// An offset of 0 is allowed and only negative offsets are rejected; no upper bound is
			// checked here.
			if (criteria.PageInfo.PageOffset < 0)
			{
				throw new InvalidPageInfoException("PageOffset cannot be a negative number");
			}
		}

	}
}
