/*
 * Turns the service's reply to an add-activity request into one of two outcomes: the shared
 * failure handling, or a quiet completion, since nothing is read from a successful reply.
 */
using System.Threading.Tasks;
using System.Net.Http;

namespace EPiServer.Social.ActivityStreams.Rest
{
    public class ActivityResponseMessageHandler: Common.Rest.ResponseMessageHandler
    {
        #region Public methods

        public async Task HandleAdd(HttpResponseMessage httpResponseMessage)
        {
            if (WasUnsuccessful(httpResponseMessage))
            {                
                await HandleUnsuccessful(httpResponseMessage).ConfigureAwait(false);
                return;
            }    
        }

        #endregion
    }
}
