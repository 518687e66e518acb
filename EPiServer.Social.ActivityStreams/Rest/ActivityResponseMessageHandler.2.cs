/*
 * Checks the response to an add-activity call: only an unsuccessful status is passed to the
 * inherited HandleUnsuccessful, and the body of a successful response is never read.
 */
using EPiServer.Social.Common.Rest;
using System.Net.Http;
using System.Threading.Tasks;

namespace EPiServer.Social.ActivityStreams.Rest
{
    public class ActivityResponseMessageHandler : ResponseMessageHandler
    {
        public async Task HandleAdd(HttpResponseMessage httpResponseMessage)
        {
            if (WasUnsuccessful(httpResponseMessage))
            {
                await HandleUnsuccessful(httpResponseMessage).ConfigureAwait(false);
            }
        }
    }
}
