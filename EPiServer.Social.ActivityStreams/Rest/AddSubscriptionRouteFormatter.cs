/*
 * Builds the fixed relative path for adding a subscription; with no inputs, every call returns the
 * same string.
 */
namespace EPiServer.Social.ActivityStreams.Rest
{
    /// <summary>
    /// Provides methods to format and build a route to the "Add subscription" Web API resource.
    /// </summary>     
	public class AddSubscriptionRouteFormatter : Common.Rest.RouteFormatter
    {
        public override string Build()
        {
        	return "/api/subscriptions";
        }              
    }
}
