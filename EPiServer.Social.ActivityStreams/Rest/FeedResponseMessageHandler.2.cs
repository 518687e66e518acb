/*
 * Reads the service's reply to a feed query into a result page of feed items, with or without
 * typed extensions. Each overload first sends an unsuccessful response to the inherited
 * HandleUnsuccessful. It then deserializes the body as a paged feed response through the inherited
 * responseMessageAdapter and hands the result to FeedItemAdapter along with the caller's PageInfo.
 */
using EPiServer.Social.ActivityStreams.Core;
using EPiServer.Social.ActivityStreams.Rest.Contracts;
using EPiServer.Social.Common;
using EPiServer.Social.Common.Rest;
using EPiServer.Social.Common.Rest.Contracts;
using System.Net.Http;
using System.Threading.Tasks;

namespace EPiServer.Social.ActivityStreams.Rest
{
    public class FeedResponseMessageHandler : ResponseMessageHandler
    {
        /// <summary>
        /// One adapter instance is reused for every response this handler reads.
        /// </summary>
        private readonly FeedItemAdapter adapter;

        public FeedResponseMessageHandler()
        {
            adapter = new FeedItemAdapter();
        }

        public async Task<ResultPage<Composite<FeedItem, TExtension>>> HandleGetByCriteria<TExtension>(HttpResponseMessage httpResponseMessage, PageInfo pageInfo) 
            where TExtension : class
        {
            if (WasUnsuccessful(httpResponseMessage))
            {
                await HandleUnsuccessful(httpResponseMessage).ConfigureAwait(false);
            }

            var pagedFeedResponse = await responseMessageAdapter.Adapt<PagedResponse<FeedResponse>>(httpResponseMessage).ConfigureAwait(false);
            // Each result is read with the extension type TExtension, and a result without an
            // extension keeps a null one.
            return adapter.Adapt<TExtension>(pagedFeedResponse, pageInfo);
        }

        public async Task<ResultPage<FeedItem>> HandleGetByCriteria(HttpResponseMessage httpResponseMessage, PageInfo pageInfo)
        {
            if (WasUnsuccessful(httpResponseMessage))
            {
                await HandleUnsuccessful(httpResponseMessage).ConfigureAwait(false);
            }

            var pagedFeedResponse = await responseMessageAdapter.Adapt<PagedResponse<FeedResponse>>(httpResponseMessage).ConfigureAwait(false);
            return adapter.Adapt(pagedFeedResponse, pageInfo);
        }
    }
}
