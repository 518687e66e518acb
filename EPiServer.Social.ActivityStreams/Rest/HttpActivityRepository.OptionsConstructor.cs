/*
 * Constructor that configures the named "activitystreams" client from SocialOptions and creates
 * the adapters and response handler that the repository's calls share. Only the request factory is
 * injected.
 */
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
    public partial class HttpActivityRepository
    {
        public HttpActivityRepository(IHttpClientFactory httpClientFactory, IActivityRequestFactory requestFactory, IOptions<SocialOptions> socialOptions)
        {
            httpClient = httpClientFactory.CreateClient("activitystreams");
            // new Uri throws if the ActivityStreams endpoint setting is not a valid absolute URI.
            httpClient.BaseAddress = new Uri(socialOptions.Value.EndPoints.ActivityStreams);
            // TimeOut is read as seconds, so a value of 30 gives a 30-second timeout.
            httpClient.Timeout = new TimeSpan(0, 0, socialOptions.Value.Settings.TimeOut);
            activityAdapter = new ActivityAdapter();
            this.requestFactory = requestFactory;
            requestAdapter = new ExtensionRequestAdapter();
            extensionResponseAdapter = new ExtensionResponseAdapter();
            responseMessageHandler = new ActivityResponseMessageHandler();
        }
    }
}
