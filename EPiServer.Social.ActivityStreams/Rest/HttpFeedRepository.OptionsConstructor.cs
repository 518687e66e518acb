/*
 * Constructor that points the named "activitystreams" client at the ActivityStreams endpoint from
 * SocialOptions. It also creates the criteria adapter, the feed item adapter and the response
 * handler, while the request factory is injected.
 */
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
    public partial class HttpFeedRepository
    {
        public HttpFeedRepository(IHttpClientFactory httpClientFactory, IFeedRequestFactory requestFactory, IOptions<SocialOptions> socialOptions)
        {
            adapter = new FeedItemAdapter();
            httpClient = httpClientFactory.CreateClient("activitystreams");
            httpClient.BaseAddress = new Uri(socialOptions.Value.EndPoints.ActivityStreams);
            // TimeOut counts seconds, and HttpClient rejects a zero or negative timeout, so the
            // setting must be positive.
            httpClient.Timeout = new TimeSpan(0, 0, socialOptions.Value.Settings.TimeOut);
            criteriaAdapter = new FeedItemCriteriaAdapter();
            this.requestFactory = requestFactory;
            responseMessageHandler = new FeedResponseMessageHandler();
        }
    }
}
