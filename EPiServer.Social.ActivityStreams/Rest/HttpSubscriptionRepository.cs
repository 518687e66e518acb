/*
 * Adds, lists and removes subscriptions on the remote service. Each async method adapts its input
 * to a request contract, has the request factory build the message, sends it on the client made
 * once in the constructor, and hands the response to the subscription response handler. The sync
 * methods block on their async twins. Failures during sending are rethrown as
 * SocialCommunicationException, and the response is disposed in a finally block after the handler
 * has read it.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

using EPiServer.Social.ActivityStreams.Core;
using EPiServer.Social.Common;
using EPiServer.Social.Common.Rest;

namespace EPiServer.Social.ActivityStreams.Rest
{
	/// <summary>
	/// Http implementation of the <see cref="ISubscriptionRepository" />.
	/// </summary>
	public partial class HttpSubscriptionRepository : ISubscriptionRepository
	{
		/// <summary>
		/// Created once per repository from the factory and reused by every call.
		/// </summary>
		private readonly HttpClient httpClient;
		/// <summary>
		/// Supplied by the caller, so the routes and message shapes can be swapped without changing
		/// this class.
		/// </summary>
		private readonly ISubscriptionRequestFactory requestFactory;
		private readonly SubscriptionAdapter subscriptionAdapter;
		private readonly SubscriptionCriteriaAdapter subscriptionCriteriaAdapter;
		private readonly ExtensionRequestAdapter requestAdapter;
		/// <summary>
		/// Turns responses into results, including the added subscription and result pages.
		/// </summary>
		private readonly SubscriptionResponseMessageHandler responseMessageHandler;

		/// <summary>
		/// Initialize a new instance of the <see cref="HttpSubscriptionRepository"/> class.
		/// </summary>
		/// <param name="httpClientFactory">The http client factory</param>
		/// <param name="requestFactory">The Http request factory</param>
		public HttpSubscriptionRepository(IHttpClientFactory httpClientFactory, ISubscriptionRequestFactory requestFactory)
		{
			this.httpClient = httpClientFactory.Create();
			this.subscriptionAdapter = new SubscriptionAdapter();
			this.subscriptionCriteriaAdapter = new SubscriptionCriteriaAdapter();
			this.requestFactory = requestFactory;
			this.requestAdapter = new ExtensionRequestAdapter();
			this.responseMessageHandler = new SubscriptionResponseMessageHandler();
		}

		/// <inheritdoc />
		public Subscription Add(Subscription subscription)
		{
			return AddAsync(subscription).GetAwaiter().GetResult();
		}

		/// <inheritdoc />
		public async Task<Subscription> AddAsync(Subscription subscription)
		{
			// The domain subscription is reduced to subscriber id, target id and type string
			// before sending.
			var requestSubscription = this.subscriptionAdapter.Adapt(subscription);
			using (var requestMessage = this.requestFactory.Add(requestSubscription))
			{
				HttpResponseMessage responseMessage = null;
				try
				{
					// Only the send is wrapped, so errors raised while handling the response keep
					// their own type.
					try
					{
						responseMessage = await this.httpClient.SendAsync(requestMessage).ConfigureAwait(false);
					}
					catch (Exception ex)
					{
						throw new SocialCommunicationException(ex);
					}

					// The returned subscription is built from the service's response, so it
					// carries the id and creation time the service assigned.
					return await this.responseMessageHandler.HandleAdd(responseMessage).ConfigureAwait(false);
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

		/// <inheritdoc />
		public void Remove(SubscriptionId id)
		{
			RemoveAsync(id).GetAwaiter().GetResult();
		}

		/// <inheritdoc />
		public async Task RemoveAsync(SubscriptionId id)
		{
			// The id is passed as its string form, which the delete route is built from.
			using (var requestMessage = this.requestFactory.Delete(id.ToString()))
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

					// The handler is awaited so that a failing response surfaces as an exception
					// before the response is disposed.
					await this.responseMessageHandler.HandleRemove(responseMessage);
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

		/// <inheritdoc />
		public void Remove(Criteria<SubscriptionFilter> criteria)
		{
			RemoveAsync(criteria).GetAwaiter().GetResult();
		}

		/// <inheritdoc />
		public async Task RemoveAsync(Criteria<SubscriptionFilter> criteria)
		{
			// Only the filter reaches the delete request, so any paging in the criteria has no
			// effect on removal.
			var request = this.subscriptionCriteriaAdapter.AdaptDeleteByCriteria(criteria);
			using (var requestMessage = this.requestFactory.Delete(request))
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

					await this.responseMessageHandler.HandleRemove(responseMessage);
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

		/// <inheritdoc />
		public ResultPage<Subscription> Get(Criteria<SubscriptionFilter> criteria)
		{
			return GetAsync(criteria).GetAwaiter().GetResult();
		}

		/// <inheritdoc />
		public async Task<ResultPage<Subscription>> GetAsync(Criteria<SubscriptionFilter> criteria)
		{
			// The criteria are adapted into a request carrying filters, offset, size, sort and the
			// total-count flag.
			var getRequest = this.subscriptionCriteriaAdapter.AdaptGetByCriteria(criteria);

			using (var requestMessage = this.requestFactory.Get(getRequest))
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

					// The caller's page info is passed along, so the result page reports the
					// requested page alongside the service's total count and HasMore flag.
					return await this.responseMessageHandler.HandleGetByCriteria(responseMessage, criteria.PageInfo).ConfigureAwait(false);
				}
				finally
				{
					// responseMessage is still null when the send threw, hence the check.
					if (responseMessage != null)
					{
						responseMessage.Dispose();
					}
				}
			}
		}
	}
}
