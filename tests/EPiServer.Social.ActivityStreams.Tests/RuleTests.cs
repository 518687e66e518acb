/*
 * The rules the services rest on: argument and paging checks, the error answers the services turn
 * into exceptions, the routes the formatters build, and failures of sending and of configuration.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using EPiServer.Social.ActivityStreams.Core;
using EPiServer.Social.ActivityStreams.Rest;
using EPiServer.Social.Common;
using Xunit;

namespace EPiServer.Social.ActivityStreams.Tests
{
	/// <summary>
	/// Tests here rewrite the shared config file, which the "service" collection keeps from running
	/// alongside other tests.
	/// </summary>
	[Collection("service")]
	public class RuleTests
	{
		private readonly ServiceFixture fixture;

		public RuleTests(ServiceFixture fixture)
		{
			this.fixture = fixture;
		}

		[Fact]
		public void FeedServiceChecksThePageBeforeSending()
		{
			var feeds = this.fixture.Feeds;
			Criteria<FeedItemFilter> Page(PageInfo pageInfo) => new Criteria<FeedItemFilter> { Filter = new FeedItemFilter(), PageInfo = pageInfo };

			Assert.Throws<ArgumentNullException>(() => feeds.Get(null));
			// A null PageInfo gives InvalidPageInfoException here, while the subscription
			// service's Remove throws ArgumentNullException for it.
			Assert.Throws<InvalidPageInfoException>(() => feeds.Get(Page(null)));
			// Sizes 1001 and -1 fail and 1000 passes, so 1000 is the largest size accepted; a
			// negative offset also fails.
			Assert.Throws<InvalidPageInfoException>(() => feeds.Get(Page(new PageInfo { PageSize = 1001 })));
			Assert.Throws<InvalidPageInfoException>(() => feeds.Get(Page(new PageInfo { PageSize = -1 })));
			Assert.Throws<InvalidPageInfoException>(() => feeds.Get(Page(new PageInfo { PageSize = 10, PageOffset = -1 })));
			Assert.Empty(feeds.Get(Page(new PageInfo { PageSize = 1000 })).Results);
		}

		[Fact]
		public void SubscriptionServiceRejectsInvalidSubscriptionsIdsAndCriteria()
		{
			var subscriptions = this.fixture.Subscriptions;
			var user = Reference.Create("user://a");
			Criteria<SubscriptionFilter> Page(PageInfo pageInfo) => new Criteria<SubscriptionFilter> { Filter = new SubscriptionFilter(), PageInfo = pageInfo };

			Assert.Throws<ArgumentNullException>(() => subscriptions.Add(null));
			// Assert.Throws checks the exact type, so these incomplete subscriptions must raise
			// ArgumentException itself, not ArgumentNullException.
			Assert.Throws<ArgumentException>(() => subscriptions.Add(new Subscription(Reference.Empty, user)));
			Assert.Throws<ArgumentException>(() => subscriptions.Add(new Subscription(user, null)));
			Assert.Throws<ArgumentException>(() => subscriptions.Add(new Subscription(user, user, null)));
			// The cast picks the id overload of Remove rather than the criteria overload.
			Assert.Throws<ArgumentNullException>(() => subscriptions.Remove((SubscriptionId)null));
			Assert.Throws<ArgumentException>(() => subscriptions.Remove(SubscriptionId.Empty));
			Assert.Throws<ArgumentNullException>(() => subscriptions.Get(null));
			Assert.Throws<ArgumentNullException>(() => subscriptions.Remove(Page(null)));
			Assert.Throws<InvalidPageInfoException>(() => subscriptions.Get(Page(new PageInfo { PageSize = 1001 })));
			Assert.Throws<InvalidPageInfoException>(() => subscriptions.Get(Page(new PageInfo { PageSize = -1 })));
			Assert.Throws<InvalidPageInfoException>(() => subscriptions.Get(Page(new PageInfo { PageOffset = -1 })));
		}

		[Fact]
		public void ActivityServiceRejectsIncompleteActivities()
		{
			var activities = this.fixture.Activities;
			var user = Reference.Create("user://a");

			Assert.Throws<ArgumentNullException>(() => activities.Add<Rated>(null, new Rated()));
			// The explicit type argument is needed because a null literal gives nothing to infer T
			// from.
			Assert.Throws<ArgumentNullException>(() => activities.Add<Rated>(new Activity(user, user), null));
			Assert.Throws<ArgumentNullException>(() => activities.Add(new Activity(null, user), new Rated()));
			Assert.Throws<ArgumentException>(() => activities.Add(new Activity(user, Reference.Empty), new Rated()));
		}

		[Fact]
		public void AddingTheSameSubscriptionAgainRaisesDuplicateSubscriptionException()
		{
			var subscriptions = this.fixture.Subscriptions;
			// Fresh references make the first Add succeed, so only the repeat can be the
			// duplicate.
			var subscription = new Subscription(ServiceFixture.NewReference("user"), ServiceFixture.NewReference("page"));
			subscriptions.Add(subscription);

			Assert.Throws<DuplicateSubscriptionException>(() => subscriptions.Add(subscription));
		}

		[Fact]
		public void RouteFormattersLeaveOutBlankFiltersAndEncodeValues()
		{
			// Blank filters, whether null, empty or whitespace, are left out, so this route has no
			// query. The feed route has no leading slash, the subscription routes do.
			Assert.Equal("api/feeds", new GetFeedByCriteriaRouteFormatter().WithSubscriber(" ").WithActor(null).WithTarget("").Build());
			Assert.Equal("api/feeds?subscriber=user%3a%2f%2fa+b&target=page%3fx%3d1%26y",
				new GetFeedByCriteriaRouteFormatter().WithSubscriber("user://a b").WithActor(" ").WithTarget("page?x=1&y").Build());
			Assert.Equal("/api/subscriptions?type=a%26b",
				new GetSubscriptionsByCriteriaRouteFormatter().WithSubscriber(null).WithTarget(" ").WithType("a&b").Build());
			Assert.Equal("/api/subscriptions", new DeleteSubscriptionsByCriteriaRouteFormatter().WithSubscriber("").Build());
		}

		[Fact]
		public async Task SendingToAStoppedServiceRaisesSocialCommunicationException()
		{
			// Starting a server and stopping it gives a loopback address that now refuses
			// connections.
			var stopped = await ServiceFixture.StartServer();
			string address = stopped.Urls.First();
			await stopped.StopAsync();
			this.fixture.WriteConfig(address);
			try
			{
				// A new factory is made after the rewrite, so its services are built from the
				// config pointing at the stopped server.
				var factory = new DefaultActivityStreamsFactory();
				Assert.Throws<SocialCommunicationException>(() => factory.CreateFeedService().Get(ServiceFixture.FeedOf(Reference.Create("user://a"))));
				Assert.Throws<SocialCommunicationException>(() => factory.CreateSubscriptionService().Add(new Subscription(Reference.Create("user://a"), Reference.Create("page://a"))));
			}
			finally
			{
				// Restores the live address so later tests in the collection reach the running
				// service.
				this.fixture.WriteConfig(this.fixture.Address);
			}
		}

		[Fact]
		public void MissingConfigurationRaisesSocialException()
		{
			// The file still declares the social section but holds none, so creating a service
			// raises SocialException.
			this.fixture.WriteConfigFile(string.Empty);
			try
			{
				Assert.Throws<SocialException>(() => new DefaultActivityStreamsFactory().CreateFeedService());
			}
			finally
			{
				this.fixture.WriteConfig(this.fixture.Address);
			}
		}
	}
}
