/*
 * Builds the fixed relative path for adding an activity. It takes no input, so no query string or
 * identifier is ever appended.
 */
namespace EPiServer.Social.ActivityStreams.Rest
{
    /// <summary>
    /// Provides methods to format and build a route to the "Add activity" Web API resource.
    /// </summary>    
	public class AddActivityRouteFormatter : Common.Rest.RouteFormatter
    {
        public override string Build()
        {
        	return "/api/activities";
        }
    }
}
