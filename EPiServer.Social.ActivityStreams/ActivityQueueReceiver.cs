/*
 * Bridges the queue and the dispatcher. Each item a queue consumer removes arrives here, is logged
 * at debug level, and is split into its activity and extension for IActivityDispatcher.Dispatch.
 */
using EPiServer.Social.ActivityStreams.Core;
using EPiServer.Social.Common;

namespace EPiServer.Social.ActivityStreams
{
	internal class ActivityQueueReceiver : IActivityQueueReceiver
	{
		private readonly IActivityDispatcher activityDispatcher;
		private readonly ISocialLogger logger;

		public ActivityQueueReceiver(IActivityDispatcher activityDispatcher, ISocialLogger logger)
		{
			this.activityDispatcher = activityDispatcher;
			this.logger = logger;
		}

		public void Handle(Composite<Activity, object> compositeActivity)
		{
			// Reads the runtime types of Target and Extension, so both must be non-null.
			// ActivityService checks both before enqueueing.
			logger.Debug("dispatching activity date: {0} payload: {1} actor: {2} target: {3} target type: {4}", compositeActivity.Data.Created, compositeActivity.Extension.GetType().FullName, compositeActivity.Data.Actor, compositeActivity.Data.Target, compositeActivity.Data.Target.GetType().FullName);

			activityDispatcher.Dispatch(compositeActivity.Data, compositeActivity.Extension);
		}
	}
}
