/*
 * Body of the request that adds an activity: actor and target ids and the extension data.
 */
using EPiServer.Social.Common.Rest.Contracts;

namespace EPiServer.Social.ActivityStreams.Rest.Contracts
{
	public class AddActivityRequest
	{
		public string Actor { get; set; }

		public string Target { get; set; }

		public ExtensionRequest Extension { get; set; }
	}
}
