/*
 * Turns HTTP responses from the subscription endpoints into domain results. Each Handle method
 * first checks the response with the inherited WasUnsuccessful and, on failure, sends it through
 * HandleUnsuccessful before anything else is read. The body is then deserialized by the inherited
 * responseMessageAdapter and mapped by a single SubscriptionAdapter. The HandleUnsuccessful
 * override reads the body as an error response and raises DuplicateSubscriptionException for the
 * duplicate-subscription code; any other error goes to the base handling.
 */
using System.Net.Http;
using EPiServer.Social.ActivityStreams.Core;
using EPiServer.Social.ActivityStreams.Rest.Contracts;
using EPiServer.Social.Common;
using EPiServer.Social.Common.Rest;
using EPiServer.Social.Common.Rest.Contracts;
using System.Threading.Tasks;

namespace EPiServer.Social.ActivityStreams.Rest
{
    public class SubscriptionResponseMessageHandler : ResponseMessageHandler
    {
        /// <summary>
        /// Created once in the constructor and shared by the add and query paths.
        /// </summary>
        private readonly SubscriptionAdapter subscriptionAdapter;

        public SubscriptionResponseMessageHandler()
        {
            subscriptionAdapter = new SubscriptionAdapter();
        }

        public async Task<Subscription> HandleAdd(HttpResponseMessage httpResponseMessage)
        {
            if (WasUnsuccessful(httpResponseMessage))
            {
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

            var response = await responseMessageAdapter.Adapt<PagedResponse<SubscriptionResponse>>(httpResponseMessage).ConfigureAwait(false);
            // pageInfo goes to the adapter together with the paged response, and the adapter
            // builds the returned ResultPage from both.
            return subscriptionAdapter.Adapt(response, pageInfo);
        }

        /// <summary>
        /// No body is read here; only a failed status leads to further handling.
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
            var errorResponse = await responseMessageAdapter.Adapt<ErrorResponse>(httpResponseMessage).ConfigureAwait(false);
            // The null check covers a body that did not adapt to an error response; in that case,
            // or for any other code, the base handling runs instead.
            if ((errorResponse != null) && (errorResponse.Code == "DUPLICATE_SUBSCRIPTION"))
            {
                throw new DuplicateSubscriptionException(errorResponse.Message);
            }

            await base.HandleUnsuccessful(httpResponseMessage).ConfigureAwait(false);
        }
    }
}
