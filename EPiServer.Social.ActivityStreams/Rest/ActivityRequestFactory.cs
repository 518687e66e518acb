/*
 * Builds the POST message for adding an activity, with the request contract serialized as JSON by
 * the Web API formatter.
 */
using System.Net.Http;
using System.Net.Http.Formatting;

using EPiServer.Social.ActivityStreams.Rest.Contracts;

namespace EPiServer.Social.ActivityStreams.Rest
{
	/// <summary>
	/// Constructs HTTP requests for communicating with the activity API.
	/// </summary>
	public class ActivityRequestFactory : IActivityRequestFactory  
	{
		/// <inheritdoc />
		public HttpRequestMessage Add(AddActivityRequest addActivityRequest)
		{
			var requestMessage = new HttpRequestMessage(HttpMethod.Post, new AddActivityRouteFormatter().Build());
			var formatter = new JsonMediaTypeFormatter();
			// Giving AddActivityRequest as the declared type makes the formatter serialize the
			// body by that contract type.
			requestMessage.Content = new ObjectContent(typeof(AddActivityRequest), addActivityRequest, formatter);
			return requestMessage;
		}
	}
}
