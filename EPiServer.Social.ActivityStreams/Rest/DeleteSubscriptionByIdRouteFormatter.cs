/*
 * Builds the path for deleting one subscription by appending the given id to the subscriptions
 * path; a null id leaves only the trailing slash.
 */
namespace EPiServer.Social.ActivityStreams.Rest
{
    /// <summary>
    /// Provides methods to format and build a route to the Web API resource for deleting a subscription by Id.
    /// </summary>    
	public class DeleteSubscriptionByIdRouteFormatter : Common.Rest.RouteFormatter
    {
        private string id;

        public DeleteSubscriptionByIdRouteFormatter(string id)
        {
            this.id = id;
        }

        public override string Build()
        {
            return "/api/subscriptions/" + id;
        }
    }
}
