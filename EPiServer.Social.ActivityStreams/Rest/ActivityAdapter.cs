/*
 * Copies an activity's actor and target ids into an add request; the caller sets the extension.
 */
using EPiServer.Social.ActivityStreams.Core;
using EPiServer.Social.ActivityStreams.Rest.Contracts;

namespace EPiServer.Social.ActivityStreams.Rest
{
	internal class ActivityAdapter
	{
		public AddActivityRequest Adapt(Activity activity)
		{
			return new AddActivityRequest
				   {
					   Actor = activity.Actor.Id,
					   Target = activity.Target.Id
				   };
		}
	}
}
