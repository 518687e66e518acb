/*
 * Contract for turning subscription request contracts into HTTP request messages. It covers
 * adding, querying by criteria, and two delete forms: by a single identifier or by filter
 * criteria.
 */
using EPiServer.Social.ActivityStreams.Rest.Contracts;
using System.Net.Http;
using SubscriptionRequest = EPiServer.Social.ActivityStreams.Rest.Contracts.AddSubscriptionRequest;

namespace EPiServer.Social.ActivityStreams.Rest
{
    public interface ISubscriptionRequestFactory
    {
        HttpRequestMessage Add(SubscriptionRequest request);
        HttpRequestMessage Get(GetSubscriptionsByCriteriaRequest request);
		HttpRequestMessage Delete(string id);
		HttpRequestMessage Delete(DeleteSubscriptionsByCriteriaRequest request);
    }
}
