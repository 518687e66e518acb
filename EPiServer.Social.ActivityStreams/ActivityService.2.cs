/*
 * Entry point for activities. Add validates an activity and enqueues a copy stamped with the
 * current UTC time, to be dispatched later by the queue. Watch hands a typed handler to the
 * dispatcher so it runs for queued activities whose extension is of that type.
 */
using System;
using EPiServer.Social.ActivityStreams.Core;
using EPiServer.Social.Common;

namespace EPiServer.Social.ActivityStreams
{
    public class ActivityService : IActivityService
    {
        readonly ISocialLogger logger;
        readonly IActivityQueue activityQueue;
        readonly IActivityDispatcher activityDispatcher;

        public ActivityService(IActivityQueue activityQueue, IActivityDispatcher activityDispatcher, ISocialLogger logger)
        {
            this.logger = logger;
            this.activityQueue = activityQueue;
            this.activityDispatcher = activityDispatcher;
        }

        public void Add<TExtension>(Core.Activity activity, TExtension extension) where TExtension : class
        {
            logger.Debug("send activity-type: {0}", GetActivityTypeName<TExtension>());
            AssertForAdd(activity, extension);
            // Only Actor and Target are copied; any Created value on the caller's activity is
            // replaced by DateTime.UtcNow at enqueue time.
            activityQueue.Enqueue(new Composite<Core.Activity, object>(new Core.Activity(activity.Actor, activity.Target, DateTime.UtcNow), extension));
        }

        public void Watch<TExtension>(IActivityHandler<TExtension> activityTypeHandler) where TExtension : class
        {
            var typeName = GetActivityTypeName<TExtension>();
            // Logging happens before registration, so the message appears even if Register throws
            // for a null handler.
            logger.Debug("watch activity-type: {0}", typeName);
            activityDispatcher.Register(activityTypeHandler);
        }

        string GetActivityTypeName<T>()
        {
            return typeof(T).FullName;
        }

        private void AssertForAdd<TExtension>(Core.Activity activity, TExtension extension) where TExtension : class
        {
            // Checks run in order, so a null activity is reported before a null extension; the
            // target is tested with Reference.IsNullOrEmpty rather than a plain null check.
            if (activity == null) throw new ArgumentNullException("activity");
            if (extension == null) throw new ArgumentNullException("extension");
            if (activity.Actor == null) throw new ArgumentNullException("activity.Actor");
            if (Reference.IsNullOrEmpty(activity.Target)) throw new ArgumentException("activity.Target must not be null or empty");
        }
    }
}
