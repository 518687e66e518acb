/*
 * Filter, paging, sort and extension values of the request that reads a subscriber's feed.
 */
using EPiServer.Social.Common.Rest.Contracts;

namespace EPiServer.Social.ActivityStreams.Rest.Contracts
{
	public class GetFeedByCriteriaRequest
	{
		public string Subscriber { get; set; }

		public string Actor { get; set; }

		public string Target { get; set; }

		public int Offset { get; set; }

		public int Size { get; set; }

		public string Sort { get; set; }

		public bool CalculateTotalCount { get; set; }

		public FilterExpressionRequest ExtensionFilter { get; set; }

		public bool IncludeSubclasses { get; set; }

		public string ExtensionType { get; set; }
	}
}
