/*
 * Declares how to build the HTTP request message that reads a feed by criteria.
 */
using System.Net.Http;

namespace EPiServer.Social.ActivityStreams.Rest.Contracts
{
	public interface IFeedRequestFactory
	{
		HttpRequestMessage GetByCriteria(GetFeedByCriteriaRequest request);
	}
}
