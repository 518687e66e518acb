/*
 * Starts the stand-in service on a free loopback port, writes a config file whose "social"
 * section points at it and makes it the application's config file, then creates the services
 * through one start: DefaultActivityStreamsFactory, or AddActivityStreams where CONTAINER is
 * defined. Both starts share one in-memory queue in a process, so each start has its own test
 * assembly and a start that never runs its queue can't be hidden by the other's. Every test class
 * shares this fixture in one collection, so tests that rewrite the config file run alone.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ActivityStreamsService;
using EPiServer.Social.ActivityStreams.Core;
using EPiServer.Social.Common;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace EPiServer.Social.ActivityStreams.Tests
{
	[CollectionDefinition("service")]
	public class ServiceTestCollection : ICollectionFixture<ServiceFixture>
	{
	}

	public class ServiceFixture : IAsyncLifetime
	{
		private const string SocialSection = @"<social>
    <authentication applicationId=""test-app"" secret=""test-secret"" />
    <endpoints><add name=""ActivityStreams"" value=""{0}/"" /></endpoints>
    <settings timeout=""10"" />
  </social>";

		private readonly string configPath = Path.Combine(Path.GetTempPath(), "activitystreams-tests-" + Guid.NewGuid().ToString("N") + ".config");
		private WebApplication server;
#if CONTAINER
		private ServiceProvider provider;
#endif

		public string Address { get; private set; }

		public IActivityService Activities { get; private set; }

		public IFeedService Feeds { get; private set; }

		public ISubscriptionService Subscriptions { get; private set; }

		public async Task InitializeAsync()
		{
			// Set before anything reads configuration, which then loads this file.
			AppDomain.CurrentDomain.SetData("APP_CONFIG_FILE", this.configPath);
			this.server = await StartServer();
			this.Address = this.server.Urls.First();
			this.WriteConfig(this.Address);

#if CONTAINER
			this.provider = new ServiceCollection().AddActivityStreams().BuildServiceProvider();
			this.Activities = this.provider.GetRequiredService<IActivityService>();
			this.Feeds = this.provider.GetRequiredService<IFeedService>();
			this.Subscriptions = this.provider.GetRequiredService<ISubscriptionService>();
#else
			var factory = new DefaultActivityStreamsFactory();
			this.Activities = factory.CreateActivityService();
			this.Feeds = factory.CreateFeedService();
			this.Subscriptions = factory.CreateSubscriptionService();
#endif
		}

		public async Task DisposeAsync()
		{
#if CONTAINER
			this.provider.Dispose();
#endif
			await this.server.StopAsync();
			File.Delete(this.configPath);
		}

		public static async Task<WebApplication> StartServer()
		{
			var app = ActivityStreamsServer.Build(new[] { "--urls", "http://127.0.0.1:0" });
			await app.StartAsync();
			return app;
		}

		public void WriteConfig(string address)
		{
			this.WriteConfigFile(string.Format(SocialSection, address));
		}

		public void WriteConfigFile(string socialSection)
		{
			File.WriteAllText(this.configPath, @"<?xml version=""1.0"" encoding=""utf-8""?>
<configuration>
  <configSections>
    <section name=""social"" type=""EPiServer.Social.Common.Rest.Configuration.SocialConfiguration, EPiServer.Social.Common"" />
  </configSections>
  " + socialSection + @"
</configuration>");
		}

		public static Reference NewReference(string kind)
		{
			return Reference.Create(kind + "://" + Guid.NewGuid().ToString("N"));
		}

		public static Criteria<FeedItemFilter> FeedOf(Reference subscriber)
		{
			var criteria = new Criteria<FeedItemFilter>
			{
				Filter = new FeedItemFilter { Subscriber = subscriber },
				PageInfo = new PageInfo { PageSize = 10 }
			};
			criteria.OrderBy.Add(new SortInfo(FeedItemSortFields.ActivityDate, true));
			return criteria;
		}

		// Activities are posted by queue consumers in the background, so the feed is read until
		// it holds the expected number of items or five seconds pass.
		public static ResultPage<FeedItem> WaitForFeed(IFeedService feeds, Criteria<FeedItemFilter> criteria, int count)
		{
			var page = feeds.Get(criteria);
			for (int attempt = 0; page.Results.Count() < count && attempt < 50; attempt++)
			{
				Thread.Sleep(100);
				page = feeds.Get(criteria);
			}

			return page;
		}
	}
}
