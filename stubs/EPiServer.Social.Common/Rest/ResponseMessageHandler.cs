/*
 * Stand-in for the Common library's response handling. ResponseMessageAdapter reads a JSON body
 * into a contract; ResponseMessageHandler tells failed answers apart and turns them into a
 * SocialException that carries the message of the service's error body.
 */
using System.Net.Http;
using System.Threading.Tasks;
using EPiServer.Social.Common.Rest.Contracts;
using Newtonsoft.Json;

namespace EPiServer.Social.Common.Rest
{
	public class ResponseMessageAdapter
	{
		public async Task<T> Adapt<T>(HttpResponseMessage httpResponseMessage)
		{
			var body = await httpResponseMessage.Content.ReadAsStringAsync().ConfigureAwait(false);
			return JsonConvert.DeserializeObject<T>(body);
		}
	}

	public class ResponseMessageHandler
	{
		protected readonly ResponseMessageAdapter responseMessageAdapter = new ResponseMessageAdapter();

		protected bool WasUnsuccessful(HttpResponseMessage httpResponseMessage)
		{
			return !httpResponseMessage.IsSuccessStatusCode;
		}

		public virtual async Task HandleUnsuccessful(HttpResponseMessage httpResponseMessage)
		{
			ErrorResponse errorResponse = null;
			try
			{
				errorResponse = await this.responseMessageAdapter.Adapt<ErrorResponse>(httpResponseMessage).ConfigureAwait(false);
			}
			catch (JsonException)
			{
			}

			throw new SocialException(errorResponse?.Message ?? string.Format("The service answered {0} {1}.", (int)httpResponseMessage.StatusCode, httpResponseMessage.ReasonPhrase));
		}
	}
}
