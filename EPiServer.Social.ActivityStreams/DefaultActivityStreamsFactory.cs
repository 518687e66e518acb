/*
 * Builds and wires the activity streams services. The first CreateActivityService call, under a
 * static lock, creates the dispatcher, the queue receiver that forwards to it and the in-memory
 * queue, and starts the queue's consumers on a background task. It then registers the default
 * handler that saves activities through the HTTP repository, and finally creates the activity
 * service. These objects live in static properties, so every factory instance returns the same
 * service afterwards. Feed and subscription services are built new on each call over HTTP
 * repositories configured from the application config. Virtual Get methods let subclasses swap the
 * logger, queue and repositories.
 */
using System.Configuration;
using System.Diagnostics.CodeAnalysis;
using System.Net.Http;
using System.Threading.Tasks;
using EPiServer.Social.ActivityStreams.Core;
using EPiServer.Social.ActivityStreams.Rest;
using EPiServer.Social.ActivityStreams.Rest.Contracts;
using EPiServer.Social.Common;
using EPiServer.Social.Common.Rest;
using EPiServer.Social.Common.Rest.Configuration;

namespace EPiServer.Social.ActivityStreams
{
	/// <summary>
	/// Default implementation of SocialActivityStreamsFactory which provides an ActivityService and default services using HTTP connectivity.
	/// </summary>
	[ExcludeFromCodeCoverage]
	public class DefaultActivityStreamsFactory
	{
		/// <summary>
		/// A static lock shared by all factory instances, guarding the one-time setup in
		/// CreateActivityService.
		/// </summary>
		private static readonly object lockObject = new object();
		/// <summary>
		/// These static properties hold the wired pipeline. Once ActivityService is set, later
		/// calls from any factory instance skip setup.
		/// </summary>
		private static IActivityDispatcher ActivityDispatcher { get; set; }
		private static IActivityQueue ActivityQueue { get; set; }
		private static IActivityQueueReceiver ActivityQueueReceiver { get; set; }
		private static IActivityService ActivityService { get; set; }
		private static DefaultActivityHandler DefaultActivityHandler { get; set; }


		/// <summary>
		/// Creates and initializes an instance of <see cref="IActivityService"/>.
		/// </summary>
		/// <returns>new instance</returns>
		public IActivityService CreateActivityService()
		{
			lock (lockObject)
			{
				// ActivityService stays null until setup finishes. The first caller runs
				// InitializeActivityStreams, and concurrent callers wait on the lock and then get
				// the stored instance.
				return ActivityService ?? InitializeActivityStreams();
			}
		}

		/// <summary>
		/// Initialize the activity service
		/// </summary>
		/// <returns>an instance of <see cref="IActivityService"/></returns>
		private IActivityService InitializeActivityStreams()
		{
			CreateActivityStreamsLogger().Information("initializing activity streams service");
			// Order matters: this step creates the dispatcher that the next step registers the
			// default handler on. The service created last needs both the queue and the
			// dispatcher.
			InitializeActivityServiceQueue();
			InitializeActivityReceivedFlow();
			return InitializeActivityService();
		}

		/// <summary>
		/// Initialize the activity queue
		/// </summary>
		private void InitializeActivityServiceQueue()
		{
			CreateActivityStreamsLogger().Information("initializing activity streams service queue");

			// The dispatcher must exist before the receiver, and the receiver before the queue,
			// because each constructor takes the object built before it.
			ActivityDispatcher = new ActivityDispatcher(CreateActivityStreamsLogger());
			ActivityQueueReceiver = new ActivityQueueReceiver(ActivityDispatcher, CreateActivityStreamsLogger());
			ActivityQueue = CreateActivityQueue(ActivityQueueReceiver);

			// Start runs on a separate task, so CreateActivityService does not wait for it. With
			// CancellationToken.None the consumers are never cancelled.
			Task.Factory.StartNew(() => ActivityQueue.Start(System.Threading.CancellationToken.None));
		}

		/// <summary>
		/// Initialize the activity service
		/// </summary>
		/// <returns>an instance of <see cref="IActivityService"/></returns>
		private IActivityService InitializeActivityService()
		{
			ActivityService = new ActivityService(ActivityQueue, ActivityDispatcher, CreateActivityStreamsLogger());
			return ActivityService;
		}

		/// <summary>
		/// Register handling of activities
		/// </summary>
		private void InitializeActivityReceivedFlow()
		{
			SaveActivityViaDal();
		}

		/// <summary>
		/// A default activity handler registered which handles 'normal' posting of activities.
		/// </summary>
		private void SaveActivityViaDal()
		{
			CreateActivityStreamsLogger().Information("initializing default activity handler");
			DefaultActivityHandler = new DefaultActivityHandler(CreateActivityStreamsLogger(), GetActivityRepository());

			// Registered as an IActivityHandler<object>, so the dispatcher calls it for every
			// activity whatever its extension type.
			ActivityDispatcher.Register(DefaultActivityHandler);
		}

		/// <summary>
		/// Creates and returns an instance of <see cref="IFeedService"/>.
		/// </summary>
		/// <returns>new instance</returns>
		public IFeedService CreateFeedService()
		{
			// Not cached: each call builds a new service and repository and reloads configuration.
			return new FeedService(GetFeedRepository());
		}

		/// <summary>
		/// Creates and returns an instance of <see cref="ISubscriptionService"/>.
		/// </summary>
		/// <returns>new instance</returns>
		public ISubscriptionService CreateSubscriptionService()
		{
			return new SubscriptionService(GetSubscriptionRepository());
		}

		/// <summary>
		/// Creates and returns an instance of <see cref="ISocialLogger"/>.
		/// </summary>
		/// <returns>new instance</returns>
		internal ISocialLogger CreateActivityStreamsLogger()
		{
			// Each call returns a new logger from the overridable GetActivityStreamsLogger.
			return GetActivityStreamsLogger();
		}

		/// <summary>
		/// Creates and returns an instance of <see cref="IActivityQueue"/>.
		/// </summary>
		/// <param name="activityHandler">The <see cref="IActivityQueueReceiver"/> responsible for handling activities removed from the activity queue</param>
		/// <returns>new instance</returns>
		public IActivityQueue CreateActivityQueue(IActivityQueueReceiver activityHandler)
		{
			return GetActivityQueue(activityHandler);
		}


		/// <summary>
		/// Creates and returns an instance of <see cref="ISocialLogger"/>.
		/// </summary>
		/// <returns>new instance</returns>
		public virtual ISocialLogger GetActivityStreamsLogger()
		{
			return new DefaultLoggerFactory().CreateSocialLogger();
		}

		/// <summary>
		/// Returns an instance of <see cref="IActivityQueue"/> for the activity streams service.
		/// </summary>
		/// <param name="activityHandler">The <see cref="IActivityQueueReceiver"/> responsible for handling activities removed from the activity queue</param>
		/// <returns>instance of <see cref="IActivityQueue"/></returns>
		protected virtual IActivityQueue GetActivityQueue(IActivityQueueReceiver activityHandler)
		{
			// The queue is given the factory's receiver, which hands every dequeued item to the
			// dispatcher.
			return new InMemoryActivityQueue(activityHandler, CreateActivityStreamsLogger());
		}

		/// <summary>
		///   Returns an instance of <see cref="IActivityRepository"/> for activity streams operations.
		/// </summary>
		/// <returns>instance of <see cref="IActivityRepository"/></returns>
		protected virtual IActivityRepository GetActivityRepository()
		{
			try
			{
				// Configuration is read while building the client factory, so configuration errors
				// surface here. They are rethrown as SocialException carrying the original
				// message; other exceptions pass through unchanged.
				return new HttpActivityRepository(GetHttpClientFactory(), new ActivityRequestFactory());
			}
			catch (ConfigurationErrorsException e)
			{
				throw new SocialException(string.Format("A service error occurred while attempting to retrieve configuration details from the application config: {0}", e.Message));
			}


		}

		/// <summary>
		/// Returns an instance of <see cref="IFeedItemRepository"/> for feed item operations.
		/// </summary>
		/// <returns>instance of <see cref="IFeedItemRepository"/></returns>
		protected virtual IFeedItemRepository GetFeedRepository()
		{
			try
			{
				// Configuration errors are wrapped the same way as in GetActivityRepository.
				return new HttpFeedRepository(GetHttpClientFactory(), new FeedRequestFactory());
			}
			catch (ConfigurationErrorsException e)
			{
				throw new SocialException(string.Format("A service error occurred while attempting to retrieve configuration details from the application config: {0}", e.Message));
			}


		}

		/// <summary>
		/// Returns an instance of <see cref="ISubscriptionRepository"/> for subscription operations.
		/// </summary>
		/// <returns>instance of <see cref="ISubscriptionRepository"/></returns>
		protected virtual ISubscriptionRepository GetSubscriptionRepository()
		{
			try
			{
				// Configuration errors are wrapped the same way as in GetActivityRepository.
				return new HttpSubscriptionRepository(GetHttpClientFactory(), new SubscriptionRequestFactory());
			}
			catch (ConfigurationErrorsException e)
			{
				throw new SocialException(string.Format("A service error occurred while attempting to retrieve configuration details from the application config: {0}", e.Message));
			}
		}

        /// <summary>
        /// Return an instance of <see cref="CachingHttpClientFactory"/> for http operations.
		/// </summary>
		/// <returns>instance of <see cref="CachingHttpClientFactory"/></returns>
		protected CachingHttpClientFactory GetHttpClientFactory()
		{
			// Loads configuration on every call and reads the endpoint named "ActivityStreams",
			// the timeout, and the application id and secret.
			SocialConfiguration appSettings = SocialConfiguration.Load();
			SocialEndpointConfigurationElement endpoint = appSettings.GetEndpoint("ActivityStreams");
            int timeout = appSettings.Settings.Timeout;
            string appId = appSettings.Authentication.ApplicationId;
            string secret = appSettings.Authentication.Secret;

			// The application id and secret feed an HMAC algorithm. Its header factory is wrapped
			// in the message handler that the client factory receives.
			var authenticationHandler = new AuthenticatingMessageHandler(new HmacAuthenticationHeaderValueFactory(new HmacAlgorithm(appId, secret)));


            return new CachingHttpClientFactory(endpoint.Value, timeout, authenticationHandler);
        }
	}
}
