/*
 * Posts activities with custom extension data to the remote service. AddAsync adapts the activity
 * to an add request, attaches the extension converted by the extension request adapter, has the
 * request factory build the message and sends it; the response handler only checks the outcome and
 * nothing is returned. The sync Add blocks on AddAsync. Send failures are rethrown as
 * SocialCommunicationException, and both messages are disposed afterwards.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

using EPiServer.Social.ActivityStreams.Core;
using EPiServer.Social.ActivityStreams.Rest.Contracts;
using EPiServer.Social.Common;
using EPiServer.Social.Common.Rest;

namespace EPiServer.Social.ActivityStreams.Rest
{
	/// <summary>
	/// Http implementation of the <see cref="IActivityRepository" />.
	/// </summary>
	public partial class HttpActivityRepository : IActivityRepository
	{
		private readonly HttpClient httpClient;
		private readonly IActivityRequestFactory requestFactory;
		private readonly ActivityAdapter activityAdapter;
		private readonly ExtensionRequestAdapter requestAdapter;
		private readonly ExtensionResponseAdapter extensionResponseAdapter;
		private readonly ActivityResponseMessageHandler responseMessageHandler;

		/// <summary>
		/// Initialize a new instance of the <see cref="HttpActivityRepository"/> class.
		/// </summary>
		/// <param name="httpClientFactory">The http client factory</param>
		/// <param name="requestFactory">The activity request factory</param>
		public HttpActivityRepository(IHttpClientFactory httpClientFactory, IActivityRequestFactory requestFactory)
		{
			this.httpClient = httpClientFactory.Create();
			this.activityAdapter = new ActivityAdapter();
			this.requestFactory = requestFactory;
			this.requestAdapter = new ExtensionRequestAdapter();
			this.extensionResponseAdapter = new ExtensionResponseAdapter();
			this.responseMessageHandler = new ActivityResponseMessageHandler();
		}

		/// <inheritdoc />
		public void Add<TExtension>(Activity activity, TExtension extension) where TExtension : class
		{
			this.AddAsync(activity, extension).GetAwaiter().GetResult();
		}

		/// <inheritdoc />
		public async Task AddAsync<TExtension>(Activity activity, TExtension extension) where TExtension : class
		{
			var requestActivity = this.activityAdapter.Adapt(activity);
			// The extension is attached after adapting because the activity adapter fills only
			// actor and target.
			requestActivity.Extension = this.requestAdapter.AdaptToExtensionRequest(extension);
			using (var requestMessage = this.requestFactory.Add(requestActivity))
			{
				HttpResponseMessage responseMessage = null;
				try
				{
					// Only the send is wrapped; errors from the response handler propagate
					// unchanged.
					try
					{
						responseMessage = await this.httpClient.SendAsync(requestMessage).ConfigureAwait(false);
					}
					catch (Exception ex)
					{
						throw new SocialCommunicationException(ex);
					}

					// Awaiting the handler makes an error response throw before the response is
					// disposed in the finally block.
					await this.responseMessageHandler.HandleAdd(responseMessage).ConfigureAwait(false);
				}
				finally
				{
					if (responseMessage != null)
					{
						responseMessage.Dispose();
					}
				}
			}
		}
	}
}
