/*
 * One feed item as the service answers it, with the extension data of its activity.
 */
using System;
using EPiServer.Social.Common.Rest.Contracts;

namespace EPiServer.Social.ActivityStreams.Rest.Contracts
{
	public class FeedResponse
	{
		public string ActivityId { get; set; }

		public string Actor { get; set; }

		public string Target { get; set; }

		public DateTime ActivityDate { get; set; }

		public ExtensionResponse Extension { get; set; }
	}
}
