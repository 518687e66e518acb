/*
 * Turns subscription endpoint responses into results or exceptions. Each Handle method first
 * checks WasUnsuccessful and runs HandleUnsuccessful on failure. On success it reads the body
 * through the inherited response adapter and maps it with a SubscriptionAdapter. The
 * HandleUnsuccessful override reads the error body and raises DuplicateSubscriptionException for
 * the duplicate-subscription code. Every other failure goes to the base handler.
 */
using EPiServer.Social.ActivityStreams.Core;
using EPiServer.Social.ActivityStreams.Rest.Contracts;
using EPiServer.Social.Common;
using EPiServer.Social.Common.Rest;
using EPiServer.Social.Common.Rest.Contracts;
using System.Net.Http;
using System.Threading.Tasks;
using SubscriptionRequest = EPiServer.Social.ActivityStreams.Rest.Contracts.AddSubscriptionRequest;

namespace EPiServer.Social.ActivityStreams.Rest
{
    public class SubscriptionResponseMessageHandler : ResponseMessageHandler
    {
        private readonly SubscriptionAdapter subscriptionAdapter;
        public SubscriptionResponseMessageHandler()
        {
            subscriptionAdapter = new SubscriptionAdapter();
        }

        public async Task<Subscription> HandleAdd(HttpResponseMessage httpResponseMessage)
		{
			if (WasUnsuccessful(httpResponseMessage))
			{
				// The code reaches the body mapping below only if HandleUnsuccessful returns
				// rather than throws.
				await HandleUnsuccessful(httpResponseMessage).ConfigureAwait(false);
			}

			var subscriptionResponse = await responseMessageAdapter.Adapt<SubscriptionResponse>(httpResponseMessage).ConfigureAwait(false);

			return subscriptionAdapter.Adapt(subscriptionResponse);
		}

		public async Task<ResultPage<Subscription>> HandleGetByCriteria(HttpResponseMessage httpResponseMessage, PageInfo pageInfo)
		{
			if (WasUnsuccessful(httpResponseMessage))
			{
				await HandleUnsuccessful(httpResponseMessage).ConfigureAwait(false);
			}

			// The paged body supplies the results, total count and has-more flag. The caller's
			// pageInfo is passed through unchanged into the result page.
			var pagedSubscriptionResponse = await responseMessageAdapter.Adapt<PagedResponse<SubscriptionResponse>>(httpResponseMessage).ConfigureAwait(false);

			return subscriptionAdapter.Adapt(pagedSubscriptionResponse, pageInfo);
		}

		/// <summary>
		/// Removal has no body to map, so a successful response completes the task with no value.
		/// </summary>
		public async Task HandleRemove(HttpResponseMessage httpResponseMessage)
		{
			if (WasUnsuccessful(httpResponseMessage))
			{
				await HandleUnsuccessful(httpResponseMessage).ConfigureAwait(false);
			}
		}

        public override async Task HandleUnsuccessful(HttpResponseMessage httpResponseMessage)
        {
			// The body is read as an error response before any check. A null result skips the
			// duplicate test and falls through to the base handling.
			var errorResponse = await responseMessageAdapter.Adapt<ErrorResponse>(httpResponseMessage).ConfigureAwait(false);
			// The code comparison is exact and case-sensitive. Any other code, or none, goes to
			// the base handler with the same response message.
			if (errorResponse != null && errorResponse.Code == "DUPLICATE_SUBSCRIPTION")
			{
				throw new DuplicateSubscriptionException(errorResponse.Message);
			}
			await base.HandleUnsuccessful(httpResponseMessage).ConfigureAwait(false);
        }
    }
}
