/*
 * Saves every dispatched activity to the remote activity repository, with a debug log line before
 * and after the save. It is the default handler that the factory registers with the dispatcher,
 * which calls it for every extension type.
 */
using System.Diagnostics.CodeAnalysis;
using EPiServer.Social.ActivityStreams.Core;
using EPiServer.Social.Common;

namespace EPiServer.Social.ActivityStreams
{
	/// <summary>
	/// Class used to handling activities received for the default activity type 
	/// </summary>
	internal class DefaultActivityHandler : IActivityHandler<object>
	{
		private readonly IActivityRepository activityRepo;
		private readonly ISocialLogger logger;

		/// <summary>
		/// Constructor
		/// </summary>
		public DefaultActivityHandler(ISocialLogger logger, IActivityRepository activityRepo)
		{
			this.logger = logger;
			this.activityRepo = activityRepo;
		}

		/// <summary>
		/// Save the activity
		/// </summary>
		public void Handle(Activity activity, object extension)
		{
			// Reads the extension's runtime type, so a null extension fails here. ActivityService
			// rejects null extensions before queueing.
			logger.Debug("start handling activity date: {0} type: {1}", activity.Created, extension.GetType().FullName);

			activityRepo.Add(activity, extension);

			logger.Debug("done handling activity date: {0} type: {1}", activity.Created, extension.GetType().FullName);
		}

	}
}
