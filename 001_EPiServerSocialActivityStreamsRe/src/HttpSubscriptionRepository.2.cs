using EPiServer.Social.ActivityStreams.Core;
using EPiServer.Social.Common;
using EPiServer.Social.Common.Rest;
using EPiServer.Social.Common.Rest.Configuration;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using SubscriptionRequest = EPiServer.Social.ActivityStreams.Rest.Contracts.AddSubscriptionRequest;

namespace EPiServer.Social.ActivityStreams.Rest
{
    /// <inheritdoc />
	public class HttpSubscriptionRepository : ISubscriptionRepository
	{
        private readonly HttpClient httpClient;
        private readonly ISubscriptionRequestFactory requestFactory;
        private readonly SubscriptionAdapter subscriptionAdapter;
        private readonly SubscriptionCriteriaAdapter subscriptionCriteriaAdapter;
        private readonly ExtensionRequestAdapter requestAdapter;
        private readonly SubscriptionResponseMessageHandler responseMessageHandler;


        /// <summary>
        /// Every member below is created here once and reused by each call, so one repository
        /// instance serves all requests through the same named client.
        /// </summary>
        public HttpSubscriptionRepository(IHttpClientFactory httpClientFactory, ISubscriptionRequestFactory requestFactory, Microsoft.Extensions.Options.IOptions<SocialOptions> socialOptions)
        {
            httpClient = httpClientFactory.CreateClient("activitystreams");
            // Routes built by the route formatters are relative, so they resolve against this base
            // address taken from the options.
            httpClient.BaseAddress = new Uri(socialOptions.Value.EndPoints.ActivityStreams);
            // The configured timeout is read as whole or fractional seconds; a timeout surfaces as
            // a failed send and is wrapped below.
            httpClient.Timeout = TimeSpan.FromSeconds(socialOptions.Value.Settings.TimeOut);
            subscriptionAdapter = new SubscriptionAdapter();
            subscriptionCriteriaAdapter = new SubscriptionCriteriaAdapter();
            this.requestFactory = requestFactory;
            this.requestAdapter = new ExtensionRequestAdapter();
            this.responseMessageHandler = new SubscriptionResponseMessageHandler();
        }

        /// <summary>
        /// Blocks the calling thread until the async call completes; exceptions from the async path
        /// surface here unchanged by GetAwaiter.
        /// </summary>
        public Subscription Add(Subscription subscription)
        {
            return AddAsync(subscription).GetAwaiter().GetResult();
        }

        public async Task<Subscription> AddAsync(Subscription subscription)
        {
            var request = this.subscriptionAdapter.Adapt(subscription);
            var requestMessage = this.requestFactory.Add(request);

            // Kept outside the try so the finally block can dispose it even when the handler
            // throws after a successful send.
            HttpResponseMessage responseMessage = null;
            Subscription result = null;
            try
            {
                try
                {
                    responseMessage = await httpClient.SendAsync(requestMessage).ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    // Only transport failures are wrapped here; errors the service reports in a
                    // response are raised by the handler instead.
                    throw new SocialCommunicationException(ex);
                }
                // The handler throws for a non-success status, so a result is only assigned when
                // the service accepted the subscription.
                result = await this.responseMessageHandler.HandleAdd(responseMessage).ConfigureAwait(false);
            }
            finally
            {
                // The request is disposed on every path, including when the send itself failed and
                // no response exists.
                requestMessage.Dispose();
                if (responseMessage != null)
                {
                    responseMessage.Dispose();
                }
            }
            return result;
        }

        public void Remove(SubscriptionId id)
        {
            RemoveAsync(id).GetAwaiter().GetResult();
        }

        public async Task RemoveAsync(SubscriptionId id)
        {
            // The id travels in the route path, so its string form must be usable as a path
            // segment.
            var requestMessage = this.requestFactory.Delete(id.ToString());
 
            HttpResponseMessage responseMessage = null;
            try
            {
                try
                {
                    responseMessage = await httpClient.SendAsync(requestMessage).ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    throw new SocialCommunicationException(ex);
                }
                // Nothing is returned; success is the absence of an exception from the handler.
                await this.responseMessageHandler.HandleRemove(responseMessage);
            }
            finally
            {
                requestMessage.Dispose();
                if (responseMessage != null)
                {
                    responseMessage.Dispose();
                }
            }
        }

        public void Remove(Criteria<SubscriptionFilter> criteria)
        {
            RemoveAsync(criteria).GetAwaiter().GetResult();
        }

        public async Task RemoveAsync(Criteria<SubscriptionFilter> criteria)
        {
            // Empty filter parts become empty strings, which the formatter leaves out of the
            // query.
            var request = this.subscriptionCriteriaAdapter.AdaptDeleteByCriteria(criteria);
            var requestMessage = this.requestFactory.Delete(request);

            HttpResponseMessage responseMessage = null;
            try
            {
                try
                {
                    responseMessage = await httpClient.SendAsync(requestMessage).ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    throw new SocialCommunicationException(ex);
                }
                await this.responseMessageHandler.HandleRemove(responseMessage);
            }
            finally
            {
                requestMessage.Dispose();
                if (responseMessage != null)
                {
                    responseMessage.Dispose();
                }
            }
        }

        public ResultPage<Subscription> Get(Criteria<SubscriptionFilter> criteria)
        {
            return GetAsync(criteria).GetAwaiter().GetResult();
        }

        public async Task<ResultPage<Subscription>> GetAsync(Criteria<SubscriptionFilter> criteria)
        {
            var request = this.subscriptionCriteriaAdapter.AdaptGetByCriteria(criteria);
            var requestMessage = this.requestFactory.Get(request);

            HttpResponseMessage responseMessage = null;
            ResultPage<Subscription> result = null;
            try
            {
                try
                {
                    responseMessage = await httpClient.SendAsync(requestMessage).ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    throw new SocialCommunicationException(ex);
                }
                // The caller's page info is passed through so the returned page echoes the
                // requested offset and size.
                result = await this.responseMessageHandler.HandleGetByCriteria(responseMessage, criteria.PageInfo).ConfigureAwait(false);
            }
            finally
            {
                requestMessage.Dispose();
                if (responseMessage != null)
                {
                    responseMessage.Dispose();
                }
            }
            return result;
        }
    }
}
