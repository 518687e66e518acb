/*
 * One subscription as the service answers it.
 */
using System;

namespace EPiServer.Social.ActivityStreams.Rest.Contracts
{
	public class SubscriptionResponse
	{
		public string Id { get; set; }

		public string Subscriber { get; set; }

		public string Target { get; set; }

		public string Type { get; set; }

		public DateTime Created { get; set; }
	}
}
