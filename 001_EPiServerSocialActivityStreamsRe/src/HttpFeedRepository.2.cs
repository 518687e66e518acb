using EPiServer.Social.ActivityStreams.Core;
using EPiServer.Social.ActivityStreams.Rest.Contracts;
using EPiServer.Social.Common;
using EPiServer.Social.Common.Rest.Configuration;
using Microsoft.Extensions.Options;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace EPiServer.Social.ActivityStreams.Rest
{
    public class HttpFeedRepository : IFeedItemRepository
    {
        private readonly FeedItemAdapter adapter;
        private readonly FeedItemCriteriaAdapter criteriaAdapter;
        private readonly HttpClient httpClient;
        private readonly IFeedRequestFactory requestFactory;
        private readonly FeedResponseMessageHandler responseMessageHandler; 

        public HttpFeedRepository(IHttpClientFactory httpClientFactory, IFeedRequestFactory requestFactory, IOptions<SocialOptions> socialOptions)
        {
            adapter = new FeedItemAdapter();
            httpClient = httpClientFactory.CreateClient("activitystreams");
            httpClient.BaseAddress = new Uri(socialOptions.Value.EndPoints.ActivityStreams);
            httpClient.Timeout = new TimeSpan(0, 0, socialOptions.Value.Settings.TimeOut);
            criteriaAdapter = new FeedItemCriteriaAdapter();
            this.requestFactory = requestFactory;
            responseMessageHandler = new FeedResponseMessageHandler();
        }

        public ResultPage<FeedItem> Get(Criteria<FeedItemFilter> criteria)
        {
            // This blocks synchronously over GetAsync, with the same wrapping and disposal rules.
            return GetAsync(criteria).GetAwaiter().GetResult();
        }

        public async Task<ResultPage<FeedItem>> GetAsync(Criteria<FeedItemFilter> criteria)
        {
            var getFeedByCriteriaRequest = criteriaAdapter.Adapt(criteria);
            var httpRequestMessage = requestFactory.GetByCriteria(getFeedByCriteriaRequest);

            HttpResponseMessage httpResponseMessage = null;
            ResultPage<FeedItem> resultPage = null;
            try
            {
                try
                {
                    httpResponseMessage = await httpClient.SendAsync(httpRequestMessage).ConfigureAwait(false);
                }
                catch (Exception exception)
                {
                    throw new SocialCommunicationException(exception);
                }

                // The page is fully adapted before the finally block disposes the response. Items
                // themselves are projected lazily but hold no reference to the response.
                resultPage = await responseMessageHandler.HandleGetByCriteria(httpResponseMessage, criteria.PageInfo).ConfigureAwait(false);
            }
            finally
            {
                httpRequestMessage.Dispose();
                // The response may be null when SendAsync threw, hence the null-conditional
                // dispose.
                httpResponseMessage?.Dispose();
            }

            return resultPage;
        }

        public ResultPage<Composite<FeedItem, TExtension>> Get<TExtension>(CompositeCriteria<FeedItemFilter, TExtension> criteria)
            where TExtension : class
        {
            return GetAsync(criteria).GetAwaiter().GetResult();
        }

        public async Task<ResultPage<Composite<FeedItem, TExtension>>> GetAsync<TExtension>(CompositeCriteria<FeedItemFilter, TExtension> criteria)
            where TExtension : class
        {
            // This overload resolution picks the composite Adapt, which adds the extension filter
            // and type.
            var getFeedByCriteriaRequest = criteriaAdapter.Adapt(criteria);
            var httpRequestMessage = requestFactory.GetByCriteria(getFeedByCriteriaRequest);

            HttpResponseMessage httpResponseMessage = null;
            ResultPage<Composite<FeedItem, TExtension>> resultPage = null;
            try
            {
                try
                {
                    httpResponseMessage = await httpClient.SendAsync(httpRequestMessage).ConfigureAwait(false);
                }
                catch (Exception exception)
                {
                    throw new SocialCommunicationException(exception);
                }

                // Composite items get a null extension wherever the service returned none.
                resultPage = await responseMessageHandler.HandleGetByCriteria<TExtension>(httpResponseMessage, criteria.PageInfo).ConfigureAwait(false);
            }
            finally
            {
                httpRequestMessage.Dispose();
                httpResponseMessage?.Dispose();
            }

            return resultPage;
        }
    }
}
