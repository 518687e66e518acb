/*
 * Declares how to build the HTTP request message that adds an activity, leaving route and body
 * encoding to the implementation.
 */
using EPiServer.Social.ActivityStreams.Rest.Contracts;
using System.Net.Http;

namespace EPiServer.Social.ActivityStreams.Rest
{
    public interface IActivityRequestFactory
    {
        /// <summary>
        /// Gets the HTTP request to add an activity. 
        /// </summary>
        /// <returns>The HTTP request.</returns>
        /// <param name="activityRequest">Add activity request.</param>
        HttpRequestMessage Add(AddActivityRequest activityRequest);
    }
}
