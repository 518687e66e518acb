/*
 * Registers the activity-stream client in a dependency-injection container. It adds the shared
 * common services, then a named HTTP client, then one singleton implementation for each service
 * interface. The named client's outgoing requests pass through an authenticating handler and then
 * a client-version handler. Singletons are built when first resolved, so their registration order
 * doesn't matter.
 */
using EPiServer.Social.ActivityStreams.Core;
using EPiServer.Social.ActivityStreams.Rest;
using EPiServer.Social.ActivityStreams.Rest.Contracts;
using EPiServer.Social.Common;
using EPiServer.Social.Common.Rest;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Http;
using System.Threading;
using System.Threading.Tasks;

namespace EPiServer.Social.ActivityStreams
{
    public static class ServiceCollectionExtensions
    {
        public static IServiceCollection AddActivityStreams(this IServiceCollection services)
        {
            services.AddSocialCommon();

            // Handlers are resolved from the container, and the first one added is outermost, so
            // authentication sees each request before the version handler does.
            services
                .AddHttpClient("activitystreams")
                .AddHttpMessageHandler<AuthenticatingMessageHandler>()
                .AddHttpMessageHandler<ClientVersionMessageHandler>();

            // Each implementation is created once and shared for the container's lifetime.
            services.AddSingleton<ISocialLogger, DefaultSocialLogger>();
            services.AddSingleton<IActivityDispatcher, ActivityDispatcher>();
            services.AddSingleton<ISubscriptionRequestFactory, SubscriptionRequestFactory>();
            services.AddSingleton<ISubscriptionRepository, HttpSubscriptionRepository>();
            services.AddSingleton<IFeedRequestFactory, FeedRequestFactory>();
            services.AddSingleton<IFeedItemRepository, HttpFeedRepository>();
            services.AddSingleton<IActivityRequestFactory, ActivityRequestFactory>();
            services.AddSingleton<IActivityRepository, HttpActivityRepository>();
            services.AddSingleton<IActivityQueueReceiver, ActivityQueueReceiver>();
            services.AddSingleton<IActivityQueue, InMemoryActivityQueue>();
            // As DefaultActivityStreamsFactory does, the default handler is registered with the
            // dispatcher and the queue's consumers are started before the service is handed out.
            services.AddSingleton<IActivityService>(provider =>
            {
                var dispatcher = provider.GetRequiredService<IActivityDispatcher>();
                var queue = provider.GetRequiredService<IActivityQueue>();
                dispatcher.Register(provider.GetRequiredService<IActivityHandler<object>>());
                Task.Factory.StartNew(() => queue.Start(CancellationToken.None));
                return new ActivityService(queue, dispatcher, provider.GetRequiredService<ISocialLogger>());
            });
            services.AddSingleton<IFeedService, FeedService>();
            services.AddSingleton<ISubscriptionService, SubscriptionService>();
            services.AddSingleton<IActivityHandler<object>, DefaultActivityHandler>();

            // Returning the same collection lets callers chain further registrations.
            return services;
        }
    }
}
