/*
 * Reads the service's reply to a feed query and turns it into a page of feed items, either plain
 * or paired with extension data. Each handler method first passes a failed reply to the inherited
 * failure handling. It then reads the body as a paged feed response and hands it, with the
 * caller's paging details, to a FeedItemAdapter.
 */
using System.Net.Http;
using System.Threading.Tasks;

using EPiServer.Social.ActivityStreams.Core;
using EPiServer.Social.Common;
using EPiServer.Social.ActivityStreams.Rest.Contracts;
using EPiServer.Social.Common.Rest.Contracts;

namespace EPiServer.Social.ActivityStreams.Rest
{
    public class FeedResponseMessageHandler : Common.Rest.ResponseMessageHandler
    {
        #region Private fields

        /// <summary>
        /// One adapter is built per handler and reused for every reply that handler reads.
        /// </summary>
        private readonly FeedItemAdapter adapter;

        #endregion

        #region Constructor

        public FeedResponseMessageHandler()
        {
            adapter = new FeedItemAdapter();
        }

        #endregion

        #region Public methods

        public async Task<ResultPage<FeedItem>> HandleGetByCriteria(HttpResponseMessage httpResponseMessage, PageInfo pageInfo)
        {
            if (WasUnsuccessful(httpResponseMessage))
            {
                await HandleUnsuccessful(httpResponseMessage).ConfigureAwait(false);
            }   

            var pagedFeedResponse = await responseMessageAdapter.Adapt<PagedResponse<FeedResponse>>(httpResponseMessage).ConfigureAwait(false);

            return adapter.Adapt(pagedFeedResponse, pageInfo);
        }

        /// <summary>
        /// Follows the same steps as the plain overload. TExtension must be a class because an item
        /// whose reply carries no extension gets null for it.
        /// </summary>
        public async Task<ResultPage<Composite<FeedItem, TExtension>>> HandleGetByCriteria<TExtension>(HttpResponseMessage httpResponseMessage, PageInfo pageInfo) where TExtension : class
        {
            if (WasUnsuccessful(httpResponseMessage))
            {
                await HandleUnsuccessful(httpResponseMessage).ConfigureAwait(false);
            }

            var pagedFeedResponse = await responseMessageAdapter.Adapt<PagedResponse<FeedResponse>>(httpResponseMessage).ConfigureAwait(false);

            return adapter.Adapt<TExtension>(pagedFeedResponse, pageInfo);
        }

        #endregion
    }
}
