/*
 * Maps an activity to the add request sent to the service, carrying only the actor's Id string and
 * the target's Id string.
 */
using EPiServer.Social.ActivityStreams.Core;
using EPiServer.Social.ActivityStreams.Rest.Contracts;

namespace EPiServer.Social.ActivityStreams.Rest
{
    internal class ActivityAdapter
    {
        public AddActivityRequest Adapt(Activity activity)
        {
            return new AddActivityRequest() { Actor = activity.Actor.Id, Target = activity.Target.Id };
        }
    }
}
