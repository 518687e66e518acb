/*
 * Stores every activity and its extension through the activity repository, logging before and
 * after the call. As an IActivityHandler<object> it fits the dispatcher's default-handler list. A
 * repository exception is not caught here and passes to the caller.
 */
using EPiServer.Social.ActivityStreams.Core;
using EPiServer.Social.Common;

namespace EPiServer.Social.ActivityStreams
{
    internal class DefaultActivityHandler : IActivityHandler<object>
    {
        private readonly IActivityRepository activityRepo;
        readonly ISocialLogger logger;

        public DefaultActivityHandler(ISocialLogger logger, IActivityRepository activityRepo)
        {
            this.logger = logger;
            this.activityRepo = activityRepo;
        }

        public void Handle(Core.Activity activity, object extension)
        {
            logger.Debug("start handling activity date: {0} type: {1}", activity.Created, extension.GetType().FullName); 
            activityRepo.Add(activity, extension);
            logger.Debug("done handling activity date: {0} type: {1}", activity.Created, extension.GetType().FullName);
        }
    }
}
