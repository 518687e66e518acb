/*
 * Reads feed items from the remote service, either plain or paired with a caller-defined extension
 * type. Each async method turns the criteria into a request contract with the criteria adapter,
 * has the request factory build the HTTP message, sends it on the shared client and passes the
 * response to the feed response handler with the caller's page info. Each sync method blocks on
 * its async twin, so both behave the same. Send failures become SocialCommunicationException; the
 * request and response are both disposed once the handler is done.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

using EPiServer.Social.ActivityStreams.Core;
using EPiServer.Social.ActivityStreams.Rest.Contracts;
using EPiServer.Social.Common;
using EPiServer.Social.Common.Rest;

namespace EPiServer.Social.ActivityStreams.Rest
{
	/// <summary>
	/// Http adapter for the FeedItemRepository.
	/// </summary>
	public partial class HttpFeedRepository : IFeedItemRepository
	{
		private readonly FeedItemAdapter adapter;
		private readonly FeedItemCriteriaAdapter criteriaAdapter;
		private readonly HttpClient httpClient;
		private readonly IFeedRequestFactory requestFactory;
		private readonly FeedResponseMessageHandler responseMessageHandler;

		/// <summary>
		/// Initialize a new instance of the <see cref="HttpFeedRepository"/> class.
		/// </summary>
		/// <param name="httpClientFactory">The http client factory</param>
		/// <param name="requestFactory">The feed request factory</param>
		public HttpFeedRepository(IHttpClientFactory httpClientFactory, IFeedRequestFactory requestFactory)
		{
			adapter = new FeedItemAdapter();
			httpClient = httpClientFactory.Create();
			criteriaAdapter = new FeedItemCriteriaAdapter();
			this.requestFactory = requestFactory;
			responseMessageHandler = new FeedResponseMessageHandler();
		}

		/// <inheritdoc />
		public ResultPage<FeedItem> Get(Criteria<FeedItemFilter> criteria)
		{
			// GetAwaiter().GetResult() rethrows the original exception rather than an
			// AggregateException, so sync callers see the same SocialCommunicationException as
			// async callers.
			return GetAsync(criteria).GetAwaiter().GetResult();
		}

		/// <inheritdoc />
		public async Task<ResultPage<FeedItem>> GetAsync(Criteria<FeedItemFilter> criteria)
		{
			var getRequest = this.criteriaAdapter.Adapt(criteria);
			using (var requestMessage = this.requestFactory.GetByCriteria(getRequest))
			{
				HttpResponseMessage responseMessage = null;
				try
				{
					// Only the send is wrapped, so errors raised by the response handler reach the
					// caller unchanged and are not reported as communication failures.
					try
					{
						// ConfigureAwait(false) avoids resuming on a captured context, which keeps
						// the blocking sync wrapper from deadlocking on a single-threaded context.
						responseMessage = await this.httpClient.SendAsync(requestMessage).ConfigureAwait(false);
					}
					catch (Exception ex)
					{
						throw new SocialCommunicationException(ex);
					}

					// The page info comes from the caller's criteria, not from the response, so
					// the returned page echoes what was asked for.
					return await this.responseMessageHandler.HandleGetByCriteria(responseMessage, criteria.PageInfo).ConfigureAwait(false);
				}
				finally
				{
					// responseMessage stays null when the send throws, so the check is needed
					// before disposing.
					if (responseMessage != null)
					{
						responseMessage.Dispose();
					}
				}
			}
		}

		/// <inheritdoc />
		public ResultPage<Composite<FeedItem, TExtension>> Get<TExtension>(CompositeCriteria<FeedItemFilter, TExtension> criteria) where TExtension : class
		{
			return GetAsync(criteria).GetAwaiter().GetResult();
		}

		/// <inheritdoc />
		public async Task<ResultPage<Composite<FeedItem, TExtension>>> GetAsync<TExtension>(CompositeCriteria<FeedItemFilter, TExtension> criteria) where TExtension : class
		{
			var getRequest = this.criteriaAdapter.Adapt(criteria);
			using (var requestMessage = this.requestFactory.GetByCriteria(getRequest))
			{
				HttpResponseMessage responseMessage = null;
				try
				{
					try
					{
						responseMessage = await this.httpClient.SendAsync(requestMessage).ConfigureAwait(false);
					}
					catch (Exception ex)
					{
						throw new SocialCommunicationException(ex);
					}

					// The extension type argument lets the handler read each item's extension data
					// as TExtension.
					return await this.responseMessageHandler.HandleGetByCriteria<TExtension>(responseMessage, criteria.PageInfo).ConfigureAwait(false);
				}
				finally
				{
					if (responseMessage != null)
					{
						responseMessage.Dispose();
					}
				}
			}
		}
	}
}
