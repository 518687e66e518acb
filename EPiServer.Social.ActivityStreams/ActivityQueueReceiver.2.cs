/*
 * Connects the queue to the dispatcher: each dequeued composite is logged at debug level, and its
 * activity and extension are passed on to Dispatch unchanged.
 */
using EPiServer.Social.ActivityStreams.Core;
using EPiServer.Social.Common;

namespace EPiServer.Social.ActivityStreams
{
    public class ActivityQueueReceiver : IActivityQueueReceiver
    {
        readonly IActivityDispatcher activityDispatcher;
        readonly ISocialLogger logger;

        public ActivityQueueReceiver(IActivityDispatcher activityDispatcher, ISocialLogger logger)
        {
            this.activityDispatcher = activityDispatcher;
            this.logger = logger;
        }

        public void Handle(Common.Composite<Core.Activity, object> compositeActivity)
        {
            // Target's type is read here, so a null Target would throw; ActivityService rejects
            // such activities before they are queued.
            logger.Debug("dispatching activity date: {0} payload: {1} actor: {2} target: {3} target type: {4}", compositeActivity.Data.Created, compositeActivity.Extension.GetType().FullName, compositeActivity.Data.Actor, compositeActivity.Data.Target, compositeActivity.Data.Target.GetType().FullName);
            activityDispatcher.Dispatch(compositeActivity.Data, compositeActivity.Extension);
        }
    }
}
