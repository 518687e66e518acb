/*
 * Constructs an HTTP-backed subscription repository from dependency injection. It takes the client
 * named "activitystreams" from the factory, points it at the configured activity streams endpoint
 * and applies the configured timeout. It creates its own subscription and criteria adapters,
 * extension adapter and response handler. Only the request factory is supplied from outside, so
 * how requests are built can be replaced, but how results are mapped cannot.
 */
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
	public partial class HttpSubscriptionRepository
	{
        public HttpSubscriptionRepository(IHttpClientFactory httpClientFactory, ISubscriptionRequestFactory requestFactory, Microsoft.Extensions.Options.IOptions<SocialOptions> socialOptions)
        {
            // Base address and timeout are set on the client returned here, before it sends
            // anything. HttpClient throws if either is changed after its first request.
            httpClient = httpClientFactory.CreateClient("activitystreams");
            // new Uri throws if the configured endpoint is null or cannot be parsed. The relative
            // routes, such as "/api/subscriptions", are resolved against this address when
            // requests are sent.
            httpClient.BaseAddress = new Uri(socialOptions.Value.EndPoints.ActivityStreams);
            // The configured timeout is read as whole seconds; a timeout surfaces as a failed send,
            // which the send methods wrap in SocialCommunicationException.
            httpClient.Timeout = TimeSpan.FromSeconds(socialOptions.Value.Settings.TimeOut);
            subscriptionAdapter = new SubscriptionAdapter();
            subscriptionCriteriaAdapter = new SubscriptionCriteriaAdapter();
            this.requestFactory = requestFactory;
            this.requestAdapter = new ExtensionRequestAdapter();
            this.responseMessageHandler = new SubscriptionResponseMessageHandler();
        }
    }
}
