/*
 * Accepts activities from callers and queues them for asynchronous handling, and registers typed
 * handlers with the dispatcher. Add validates the activity, rebuilds it with the current UTC time
 * and enqueues it with its extension, returning before any handler runs. Queue consumers later
 * pass the activity to the dispatcher.
 */
using System;
using EPiServer.Social.ActivityStreams.Core;
using EPiServer.Social.Common;

namespace EPiServer.Social.ActivityStreams
{
	/// <summary>
	/// Implementation of <see cref="IActivityService"/> 
	/// </summary>
	public class ActivityService : IActivityService
	{
		private readonly IActivityQueue activityQueue;
		private readonly IActivityDispatcher activityDispatcher;
		private readonly ISocialLogger logger;

		/// <summary>
		/// Constructor
		/// </summary>
		public ActivityService(IActivityQueue activityQueue, IActivityDispatcher activityDispatcher, ISocialLogger logger)
		{
			this.logger = logger;
			this.activityQueue = activityQueue;
			this.activityDispatcher = activityDispatcher;
		}

		/// <summary>
		/// Add (send) asynchronously a new activity to the addresser.
		/// </summary>
		public void Add<TExtension>(Activity activity, TExtension extension) where TExtension : class
		{
			logger.Debug("send activity-type: {0}", GetActivityTypeName<TExtension>());

			AssertForAdd(activity, extension);

			// The queued activity is a new Activity built from Actor, Target and DateTime.UtcNow,
			// so no other value the caller set on the original is carried over.
			activityQueue.Enqueue(new Composite<Activity, object>(new Activity(activity.Actor, activity.Target, DateTime.UtcNow), extension));
		}

		/// <summary>
		/// Watch (subscribe) asynchronously for new activity messages having a given activity payload type.
		/// </summary>
		public void Watch<TExtension>(IActivityHandler<TExtension> activityTypeHandler) where TExtension : class
		{
			string activityTypeName = GetActivityTypeName<TExtension>();
			logger.Debug("watch activity-type: {0}", activityTypeName);

			// The dispatcher files handlers under TExtension and looks them up by the extension's
			// exact runtime type. A handler for a base type is therefore not called for derived
			// extensions.
			activityDispatcher.Register(activityTypeHandler);
		}

		private string GetActivityTypeName<T>()
		{
			return typeof(T).FullName;
		}

		/// <summary>
		/// Enforces business rules for add activity
		/// 
		///  - Activity must not be NULL
		///  - Extension must not be NULL
		///  - activity.Actor must not be NULL
		///  - activity.Target must not be NULL or EMPTY
		/// </summary>
		private void AssertForAdd<TExtension>(Activity activity, TExtension extension)
		  where TExtension : class
		{
			// These checks run on the caller's thread before enqueueing, so invalid input throws
			// from Add rather than inside a queue consumer.
			if (activity == null)
			{
				throw new ArgumentNullException("activity");
			}

			if (extension == null)
			{
				throw new ArgumentNullException("extension");
			}

			if (activity.Actor == null)
			{
				throw new ArgumentNullException("activity.Actor");
			}

			if (Reference.IsNullOrEmpty(activity.Target))
			{
				throw new ArgumentException("activity.Target must not be null or empty");
			}

		}
	}
}
