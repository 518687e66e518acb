/*
 * Stand-in for the Common library's client factory. It builds one HttpClient over the given
 * message handler, with the service's base address and timeout, and hands that same client out
 * on every call. Create() asks for the client without a name.
 */
using System;
using System.Net.Http;
using Microsoft.Extensions.Options;

namespace EPiServer.Social.Common.Rest
{
	public class CachingHttpClientFactory : IHttpClientFactory
	{
		private readonly object clientLock = new object();
		private readonly string baseAddress;
		private readonly int timeout;
		private readonly DelegatingHandler handler;
		private HttpClient client;

		public CachingHttpClientFactory(string baseAddress, int timeout, DelegatingHandler handler)
		{
			this.baseAddress = baseAddress;
			this.timeout = timeout;
			this.handler = handler;
		}

		public HttpClient CreateClient(string name)
		{
			lock (this.clientLock)
			{
				if (this.client == null)
				{
					this.handler.InnerHandler = this.handler.InnerHandler ?? new HttpClientHandler();
					this.client = new HttpClient(this.handler)
					{
						BaseAddress = new Uri(this.baseAddress),
						Timeout = TimeSpan.FromSeconds(this.timeout)
					};
				}

				return this.client;
			}
		}
	}

	public static class HttpClientFactoryExtensions
	{
		public static HttpClient Create(this IHttpClientFactory httpClientFactory)
		{
			return httpClientFactory.CreateClient(Options.DefaultName);
		}
	}
}
