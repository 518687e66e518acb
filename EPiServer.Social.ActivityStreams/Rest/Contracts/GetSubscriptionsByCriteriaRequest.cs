/*
 * Filter, paging and sort values of the request that lists subscriptions.
 */
namespace EPiServer.Social.ActivityStreams.Rest.Contracts
{
	public class GetSubscriptionsByCriteriaRequest
	{
		public string Subscriber { get; set; }

		public string Target { get; set; }

		public string Type { get; set; }

		public int Offset { get; set; }

		public int Size { get; set; }

		public string Sort { get; set; }

		public bool CalculateTotalCount { get; set; }
	}
}
