/*
 * Returns the fixed relative route for adding an activity, with no parameters or query string.
 */
using EPiServer.Social.Common.Rest;

namespace EPiServer.Social.ActivityStreams.Rest
{
    public class AddActivityRouteFormatter : RouteFormatter
    {
        public override string Build()
        {
            return RouteFormat.Activities;
        }
    }
}
