/*
 * Example: with the stand-in service running at the address in App.config, subscribes a user to
 * two pages, posts comments on them, waits until the feed holds them, prints the feed plainly and
 * with the comment extension, shows the duplicate-subscription error, lists the subscriptions and
 * removes them, one by id and the rest by criteria.
 */
using System;
using System.Linq;
using System.Threading;
using EPiServer.Social.ActivityStreams;
using EPiServer.Social.ActivityStreams.Core;
using EPiServer.Social.Common;

namespace ActivityStreamsExample
{
	public class CommentPosted
	{
		public string Text { get; set; }

		public int Rating { get; set; }
	}

	public static class Program
	{
		public static void Main()
		{
			var factory = new DefaultActivityStreamsFactory();
			var activityService = factory.CreateActivityService();
			var subscriptionService = factory.CreateSubscriptionService();
			var feedService = factory.CreateFeedService();

			var alice = Reference.Create("user://alice");
			var bob = Reference.Create("user://bob");
			var news = Reference.Create("page://news");
			var blog = Reference.Create("page://blog");

			var first = subscriptionService.Add(new Subscription(alice, news));
			subscriptionService.Add(new Subscription(alice, blog));

			activityService.Add(new Activity(bob, news), new CommentPosted { Text = "Great news", Rating = 5 });
			activityService.Add(new Activity(bob, blog), new CommentPosted { Text = "Nice post", Rating = 3 });
			activityService.Add(new Activity(alice, blog), new CommentPosted { Text = "Thanks", Rating = 5 });

			var criteria = new Criteria<FeedItemFilter>
			{
				Filter = new FeedItemFilter { Subscriber = alice },
				PageInfo = new PageInfo { PageSize = 10, CalculateTotalCount = true }
			};
			criteria.OrderBy.Add(new SortInfo(FeedItemSortFields.ActivityDate, true));

			// Activities are queued and posted on background tasks, so wait until the feed has them.
			var feed = feedService.Get(criteria);
			for (int attempt = 0; feed.TotalCount < 3 && attempt < 50; attempt++)
			{
				Thread.Sleep(100);
				feed = feedService.Get(criteria);
			}

			Console.WriteLine("Feed of {0} ({1} items):", alice, feed.TotalCount);
			foreach (var item in feed.Results)
			{
				Console.WriteLine("  {0:u} {1} -> {2}", item.ActivityDate, item.Actor, item.Target);
			}

			var rated = new CompositeCriteria<FeedItemFilter, CommentPosted>
			{
				Filter = new FeedItemFilter { Subscriber = alice },
				PageInfo = new PageInfo { PageSize = 10 },
				ExtensionFilter = new FilterExpression(FieldExpressionBuilder<CommentPosted>.Create(c => c.Rating), 5)
			};
			Console.WriteLine("Comments rated 5:");
			foreach (var item in feedService.Get(rated).Results)
			{
				Console.WriteLine("  {0} on {1}: \"{2}\" ({3})", item.Data.Actor, item.Data.Target, item.Extension.Text, item.Extension.Rating);
			}

			try
			{
				subscriptionService.Add(new Subscription(alice, news));
			}
			catch (DuplicateSubscriptionException exception)
			{
				Console.WriteLine("Subscribing again: {0}", exception.Message);
			}

			var byAlice = new Criteria<SubscriptionFilter>
			{
				Filter = new SubscriptionFilter { Subscriber = alice },
				PageInfo = new PageInfo { PageSize = 10, CalculateTotalCount = true }
			};
			Console.WriteLine("Subscriptions of {0}:", alice);
			foreach (var subscription in subscriptionService.Get(byAlice).Results)
			{
				Console.WriteLine("  {0} {1} -> {2}", subscription.Id, subscription.Subscriber, subscription.Target);
			}

			subscriptionService.Remove(first.Id);
			Console.WriteLine("Removed {0}; {1} left.", first.Id, subscriptionService.Get(byAlice).TotalCount);
			subscriptionService.Remove(byAlice);
			Console.WriteLine("Removed the rest; {0} left.", subscriptionService.Get(byAlice).Results.Count());
		}
	}
}
