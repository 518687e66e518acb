using EPiServer.Social.ActivityStreams.Core;
using EPiServer.Social.ActivityStreams.Rest.Contracts;
using EPiServer.Social.Common;
using EPiServer.Social.Common.Rest;
using EPiServer.Social.Common.Rest.Configuration;
using Microsoft.Extensions.Options;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace EPiServer.Social.ActivityStreams.Rest
{
    public class HttpActivityRepository : IActivityRepository
    {
        private readonly System.Net.Http.HttpClient httpClient;
        private readonly IActivityRequestFactory requestFactory;
        private readonly ActivityAdapter activityAdapter;
        private readonly ExtensionRequestAdapter requestAdapter;
        private readonly ExtensionResponseAdapter extensionResponseAdapter;
        private readonly ActivityResponseMessageHandler responseMessageHandler;

        public HttpActivityRepository(IHttpClientFactory httpClientFactory, IActivityRequestFactory requestFactory, IOptions<SocialOptions> socialOptions)
        {
            // Both repositories ask for the same named client, "activitystreams". Base address and
            // timeout are reapplied on every construction.
            httpClient = httpClientFactory.CreateClient("activitystreams");
            httpClient.BaseAddress = new Uri(socialOptions.Value.EndPoints.ActivityStreams);
            // Settings.TimeOut is read as whole seconds; for example, 30 gives a 30-second
            // timeout.
            httpClient.Timeout = new TimeSpan(0, 0, socialOptions.Value.Settings.TimeOut);
            activityAdapter = new ActivityAdapter();
            this.requestFactory = requestFactory;
            requestAdapter = new ExtensionRequestAdapter();
            extensionResponseAdapter = new ExtensionResponseAdapter();
            responseMessageHandler = new ActivityResponseMessageHandler();
        }

        public void Add<TExtension>(Activity activity, TExtension extension) where TExtension : class
        {
            // This blocks the calling thread until the async send completes. ConfigureAwait(false)
            // inside keeps the continuation off the caller's context.
            AddAsync(activity, extension).GetAwaiter().GetResult();
        }

        public async Task AddAsync<TExtension>(Activity activity, TExtension extension) where TExtension : class
        {
            var addActivityRequest = activityAdapter.Adapt(activity);
            // The extension is set after adaptation because ActivityAdapter fills in only actor
            // and target.
            addActivityRequest.Extension = requestAdapter.AdaptToExtensionRequest<TExtension>(extension);
            var requestMessage = requestFactory.Add(addActivityRequest);

            HttpResponseMessage responseMessage = null;
            try
            {
                try
                {
                    responseMessage = await httpClient.SendAsync(requestMessage).ConfigureAwait(false);
                }
                catch (Exception exception)
                {
                    // Only transport failures from SendAsync are wrapped. Errors raised by
                    // HandleAdd pass through unwrapped.
                    throw new SocialCommunicationException(exception);
                }

                await responseMessageHandler.HandleAdd(responseMessage).ConfigureAwait(false);
            }
            finally
            {
                // Both messages are disposed whether sending, handling or wrapping fails. The
                // response is null if SendAsync threw.
                requestMessage.Dispose();
                responseMessage?.Dispose();
            }
        }
    }
}
