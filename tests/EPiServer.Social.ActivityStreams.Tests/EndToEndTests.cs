/*
 * One end-to-end test for each use of the library, through the fixture's start: the factory here,
 * the container built by AddActivityStreams in the Container.Tests assembly. Each test uses
 * references of its own, so the shared stand-in service holds no data that another test reads.
 */
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using EPiServer.Social.ActivityStreams.Core;
using EPiServer.Social.Common;
using Xunit;

namespace EPiServer.Social.ActivityStreams.Tests
{
	/// <summary>
	/// Activity extension used by most tests here. Its simple name matches Other.Rated's, which
	/// WatchedHandlerSeesExtensionTypesOfTheSameNameApart relies on, and Stars is the field
	/// FeedWithExtensionFiltersOnTheExtension filters on.
	/// </summary>
	public class Rated
	{
		public string Text { get; set; }

		public int Stars { get; set; }
	}

	/// <summary>
	/// Extension type that no handler watches, so a handler watching Rated must never receive an
	/// activity carrying it.
	/// </summary>
	public class Liked
	{
	}

	public class RecordingHandler : IActivityHandler<Rated>
	{
		/// <summary>
		/// A concurrent queue is used because the test reads Seen while the handler may be called
		/// from another thread.
		/// </summary>
		public ConcurrentQueue<Activity> Seen { get; } = new ConcurrentQueue<Activity>();

		public void Handle(Activity activity, Rated extension)
		{
			this.Seen.Enqueue(activity);
		}
	}

	/// <summary>
	/// Watches two extension types that share the simple name Rated. It queues the extension
	/// itself, not the activity, so the test can tell from each object's runtime type which
	/// overload ran.
	/// </summary>
	public class TwoRatedHandler : IActivityHandler<Rated>, IActivityHandler<Other.Rated>
	{
		public ConcurrentQueue<object> Seen { get; } = new ConcurrentQueue<object>();

		public void Handle(Activity activity, Rated extension)
		{
			this.Seen.Enqueue(extension);
		}

		public void Handle(Activity activity, Other.Rated extension)
		{
			this.Seen.Enqueue(extension);
		}
	}

	/// <summary>
	/// Shares the one ServiceFixture with every class in the "service" collection, so these tests
	/// never run alongside RuleTests' config rewrites.
	/// </summary>
	[Collection("service")]
	public class EndToEndTests
	{
		private readonly ServiceFixture fixture;

		public EndToEndTests(ServiceFixture fixture)
		{
			this.fixture = fixture;
		}

		[Fact]
		public void AddedActivityAppearsInTheSubscribersFeed()
		{
			var services = this.fixture;
			var subscriber = ServiceFixture.NewReference("user");
			var actor = ServiceFixture.NewReference("user");
			var target = ServiceFixture.NewReference("page");
			services.Subscriptions.Add(new Subscription(subscriber, target));

			services.Activities.Add(new Activity(actor, target), new Rated { Text = "Good", Stars = 4 });

			// WaitForFeed polls until one item is there; Single also proves the feed holds nothing
			// else, which works because every reference here is new.
			var item = ServiceFixture.WaitForFeed(services.Feeds, ServiceFixture.FeedOf(subscriber), 1).Results.Single();
			Assert.Equal(actor, item.Actor);
			Assert.Equal(target, item.Target);
		}

		[Fact]
		public void WatchedHandlerSeesOnlyActivitiesOfItsExtensionType()
		{
			var handler = new RecordingHandler();
			// Watches the fixture's shared activity service, so the handler stays attached after
			// the test ends.
			this.fixture.Activities.Watch(handler);
			var rated = new Activity(ServiceFixture.NewReference("user"), ServiceFixture.NewReference("page"));

			// The Liked activity has the same actor but another target, so checking the target
			// tells which activity reached the handler.
			this.fixture.Activities.Add(new Activity(rated.Actor, ServiceFixture.NewReference("page")), new Liked());
			this.fixture.Activities.Add(rated, new Rated { Stars = 1 });

			// Polls up to 50 times at 100 ms, about five seconds, until the first delivery
			// arrives.
			for (int attempt = 0; handler.Seen.IsEmpty && attempt < 50; attempt++)
			{
				Thread.Sleep(100);
			}

			// The extra wait gives a wrongly routed Liked activity time to arrive, so that
			// Assert.Single would catch it.
			Thread.Sleep(200);
			Assert.Equal(rated.Target, Assert.Single(handler.Seen).Target);
		}

		[Fact]
		public void WatchedHandlerSeesExtensionTypesOfTheSameNameApart()
		{
			var handler = new TwoRatedHandler();
			// The same handler is watched twice; each type argument picks which of its two handler
			// interfaces is used.
			this.fixture.Activities.Watch<Rated>(handler);
			this.fixture.Activities.Watch<Other.Rated>(handler);

			this.fixture.Activities.Add(new Activity(ServiceFixture.NewReference("user"), ServiceFixture.NewReference("page")), new Rated());
			this.fixture.Activities.Add(new Activity(ServiceFixture.NewReference("user"), ServiceFixture.NewReference("page")), new Other.Rated());

			for (int attempt = 0; handler.Seen.Count < 2 && attempt < 50; attempt++)
			{
				Thread.Sleep(100);
			}

			// Each type is seen once, so the two Rated types are not mixed up by their shared
			// simple name.
			Assert.Single(handler.Seen.OfType<Rated>());
			Assert.Single(handler.Seen.OfType<Other.Rated>());
		}

		[Fact]
		public void FeedWithExtensionFiltersOnTheExtension()
		{
			var services = this.fixture;
			var subscriber = ServiceFixture.NewReference("user");
			var target = ServiceFixture.NewReference("page");
			services.Subscriptions.Add(new Subscription(subscriber, target));
			services.Activities.Add(new Activity(ServiceFixture.NewReference("user"), target), new Rated { Text = "Fine", Stars = 3 });
			services.Activities.Add(new Activity(ServiceFixture.NewReference("user"), target), new Rated { Text = "Best", Stars = 5 });
			// Waiting for both items means the 3-star one is left out by the filter below, not by
			// timing.
			ServiceFixture.WaitForFeed(services.Feeds, ServiceFixture.FeedOf(subscriber), 2);

			// The composite criteria adds an expression on Rated.Stars compared with 5. Each
			// result carries the typed extension besides the feed item in Data.
			var page = services.Feeds.Get(new CompositeCriteria<FeedItemFilter, Rated>
			{
				Filter = new FeedItemFilter { Subscriber = subscriber },
				PageInfo = new PageInfo { PageSize = 10 },
				ExtensionFilter = new FilterExpression(FieldExpressionBuilder<Rated>.Create(r => r.Stars), 5)
			});

			var item = Assert.Single(page.Results);
			Assert.Equal("Best", item.Extension.Text);
			Assert.Equal(target, item.Data.Target);
		}

		[Fact]
		public void AddedSubscriptionComesBackWithItsId()
		{
			var services = this.fixture;
			var subscriber = ServiceFixture.NewReference("user");
			var target = ServiceFixture.NewReference("page");

			var added = services.Subscriptions.Add(new Subscription(subscriber, target, SubscriptionType.Create("follow")));

			Assert.False(SubscriptionId.IsNullOrEmpty(added.Id));
			Assert.Equal(subscriber, added.Subscriber);
			Assert.Equal(target, added.Target);
			// A fresh Create("follow") is compared, so the returned type must be equal to it, not
			// the same instance.
			Assert.Equal(SubscriptionType.Create("follow"), added.Type);
		}

		[Fact]
		public void SubscriptionsArePagedInSortOrder()
		{
			var services = this.fixture;
			var subscriber = ServiceFixture.NewReference("user");
			// Targets are added out of order, so the expected a, b, c order comes from the sort,
			// not from insertion.
			foreach (var name in new[] { "page://c", "page://a", "page://b" })
			{
				services.Subscriptions.Add(new Subscription(subscriber, Reference.Create(name)));
			}

			// Size 2 at offset 0 gives a and b with TotalCount 3 and HasMore true. Offset 2 then
			// skips two items and gives only c, with HasMore false.
			var criteria = ByTarget(subscriber, 2, 0);
			var first = services.Subscriptions.Get(criteria);
			criteria.PageInfo.PageOffset = 2;
			var last = services.Subscriptions.Get(criteria);

			Assert.Equal(new[] { "page://a", "page://b" }, first.Results.Select(s => s.Target.Id));
			Assert.Equal(3, first.TotalCount);
			Assert.True(first.HasMore);
			Assert.Equal("page://c", Assert.Single(last.Results).Target.Id);
			Assert.False(last.HasMore);
		}

		[Fact]
		public void RemoveByIdRemovesOnlyThatSubscription()
		{
			var services = this.fixture;
			var subscriber = ServiceFixture.NewReference("user");
			var removed = services.Subscriptions.Add(new Subscription(subscriber, Reference.Create("page://a")));
			services.Subscriptions.Add(new Subscription(subscriber, Reference.Create("page://b")));

			services.Subscriptions.Remove(removed.Id);

			Assert.Equal("page://b", Assert.Single(services.Subscriptions.Get(ByTarget(subscriber, 10, 0)).Results).Target.Id);
		}

		[Fact]
		public void RemoveByCriteriaRemovesOnlyMatchingSubscriptions()
		{
			var services = this.fixture;
			var subscriber = ServiceFixture.NewReference("user");
			var other = ServiceFixture.NewReference("user");
			var target = ServiceFixture.NewReference("page");
			services.Subscriptions.Add(new Subscription(subscriber, target));
			services.Subscriptions.Add(new Subscription(subscriber, Reference.Create("page://b")));
			services.Subscriptions.Add(new Subscription(other, target));

			// Filters only on the subscriber, so both of its subscriptions go, while the other
			// subscriber's one on the same target stays.
			services.Subscriptions.Remove(new Criteria<SubscriptionFilter>
			{
				Filter = new SubscriptionFilter { Subscriber = subscriber },
				PageInfo = new PageInfo { PageSize = 10 }
			});

			Assert.Empty(services.Subscriptions.Get(ByTarget(subscriber, 10, 0)).Results);
			Assert.Single(services.Subscriptions.Get(ByTarget(other, 10, 0)).Results);
		}

		/// <summary>
		/// Filters by subscriber and sorts on target; CalculateTotalCount asks for the TotalCount
		/// the paging test checks.
		/// </summary>
		private static Criteria<SubscriptionFilter> ByTarget(Reference subscriber, int size, int offset)
		{
			var criteria = new Criteria<SubscriptionFilter>
			{
				Filter = new SubscriptionFilter { Subscriber = subscriber },
				PageInfo = new PageInfo { PageSize = size, PageOffset = offset, CalculateTotalCount = true }
			};
			criteria.OrderBy.Add(new SortInfo(SubscriptionSortFields.Target, true));
			return criteria;
		}
	}
}

namespace EPiServer.Social.ActivityStreams.Tests.Other
{
	public class Rated
	{
	}
}
