/*
 * Contract for building the HTTP request message that adds an activity from its request contract.
 */
using EPiServer.Social.ActivityStreams.Rest.Contracts;
using System.Net.Http;

namespace EPiServer.Social.ActivityStreams.Rest
{
    public interface IActivityRequestFactory
    {
        HttpRequestMessage Add(AddActivityRequest activityRequest);
    }
}
