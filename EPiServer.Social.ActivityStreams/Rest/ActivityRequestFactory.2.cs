/*
 * Builds the HTTP POST that adds an activity. The add request is serialized to JSON as the body,
 * and the request goes to the route the add-activity formatter builds.
 */
using EPiServer.Social.ActivityStreams.Rest.Contracts;
using Newtonsoft.Json;
using System.Net.Http;
using System.Net.Http.Headers;

namespace EPiServer.Social.ActivityStreams.Rest
{
    public class ActivityRequestFactory : IActivityRequestFactory
    {
        public HttpRequestMessage Add(AddActivityRequest addActivityRequest)
        {
            var httpRequestMessage = new HttpRequestMessage(HttpMethod.Post, new AddActivityRouteFormatter().Build());
            var httpContent = new StringContent(JsonConvert.SerializeObject(addActivityRequest));
            // Replaces StringContent's default text/plain type so the service reads the body as
            // JSON.
            httpContent.Headers.ContentType = MediaTypeHeaderValue.Parse("application/json");
            httpRequestMessage.Content = httpContent;

            return httpRequestMessage;
        }
    }
}
