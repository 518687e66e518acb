/*
 * Body of the request that adds a subscription of a subscriber to a target, of a type.
 */
namespace EPiServer.Social.ActivityStreams.Rest.Contracts
{
	public class AddSubscriptionRequest
	{
		public string Subscriber { get; set; }

		public string Target { get; set; }

		public string Type { get; set; }
	}
}
