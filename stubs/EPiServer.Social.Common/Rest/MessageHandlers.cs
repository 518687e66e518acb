/*
 * Stand-in for the Common library's outgoing message handlers. HmacAlgorithm signs a text with
 * the application's secret (HMAC-SHA256); the header value factory signs the method, the absolute
 * URI, a timestamp and a nonce; AuthenticatingMessageHandler puts that value in the Authorization
 * header of each request and ClientVersionMessageHandler adds the client library's version.
 */
using System;
using System.Globalization;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace EPiServer.Social.Common.Rest
{
	public class HmacAlgorithm
	{
		private readonly byte[] key;

		public HmacAlgorithm(string applicationId, string secret)
		{
			this.ApplicationId = applicationId;
			this.key = Encoding.UTF8.GetBytes(secret);
		}

		public string ApplicationId { get; private set; }

		public string Sign(string text)
		{
			using (var hmac = new HMACSHA256(this.key))
			{
				return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(text)));
			}
		}
	}

	public class HmacAuthenticationHeaderValueFactory
	{
		public const string Scheme = "hmac";
		private readonly HmacAlgorithm algorithm;

		public HmacAuthenticationHeaderValueFactory(HmacAlgorithm algorithm)
		{
			this.algorithm = algorithm;
		}

		public AuthenticationHeaderValue Create(HttpRequestMessage request)
		{
			var timestamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString(CultureInfo.InvariantCulture);
			var nonce = Guid.NewGuid().ToString("N");
			var signature = this.algorithm.Sign(this.algorithm.ApplicationId + request.Method.Method + request.RequestUri.AbsoluteUri + timestamp + nonce);
			return new AuthenticationHeaderValue(Scheme, string.Join(":", this.algorithm.ApplicationId, timestamp, nonce, signature));
		}
	}

	public class AuthenticatingMessageHandler : DelegatingHandler
	{
		private readonly HmacAuthenticationHeaderValueFactory headerValueFactory;

		public AuthenticatingMessageHandler(HmacAuthenticationHeaderValueFactory headerValueFactory)
		{
			this.headerValueFactory = headerValueFactory;
		}

		protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
		{
			request.Headers.Authorization = this.headerValueFactory.Create(request);
			return base.SendAsync(request, cancellationToken);
		}
	}

	public class ClientVersionMessageHandler : DelegatingHandler
	{
		public const string HeaderName = "X-Client-Version";

		protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
		{
			request.Headers.Add(HeaderName, typeof(ClientVersionMessageHandler).Assembly.GetName().Version.ToString());
			return base.SendAsync(request, cancellationToken);
		}
	}
}
