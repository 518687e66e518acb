/*
 * Filter values of the request that deletes every matching subscription; empty means any.
 */
namespace EPiServer.Social.ActivityStreams.Rest.Contracts
{
	public class DeleteSubscriptionsByCriteriaRequest
	{
		public string Subscriber { get; set; }

		public string Target { get; set; }

		public string Type { get; set; }
	}
}
