/*
 * Stand-in for the remote activity streams REST service, keeping everything in memory:
 *   POST   /api/activities       stores an activity with its extension and arrival time
 *   POST   /api/subscriptions    stores a subscription; a repeat answers DUPLICATE_SUBSCRIPTION
 *   GET    /api/subscriptions    filters, sorts and pages the subscriptions
 *   DELETE /api/subscriptions/id removes one subscription; with a query, every match
 *   GET    /api/feeds            activities on the targets the subscriber follows
 * A request without an Authorization header is refused with 401. Errors answer { code, message }.
 */
using System.Collections.Concurrent;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace ActivityStreamsService
{
	public record ExtensionData(string Type, JsonNode Data);

	public record ActivityRequest(string Actor, string Target, ExtensionData Extension);

	public record StoredActivity(string ActivityId, string Actor, string Target, DateTime ActivityDate, ExtensionData Extension);

	public record SubscriptionRequest(string Subscriber, string Target, string Type);

	public record StoredSubscription(string Id, string Subscriber, string Target, string Type, DateTime Created);

	public record FilterRequest(string Field, JsonNode Value);

	public record Error(string Code, string Message);

	public static class ActivityStreamsServer
	{
		private static readonly Dictionary<string, Func<StoredSubscription, IComparable>> subscriptionSortFields = new Dictionary<string, Func<StoredSubscription, IComparable>>
		{
			{ "id", s => s.Id }, { "created", s => s.Created }, { "subscriber", s => s.Subscriber }, { "target", s => s.Target }, { "type", s => s.Type }
		};

		private static readonly Dictionary<string, Func<StoredActivity, IComparable>> feedSortFields = new Dictionary<string, Func<StoredActivity, IComparable>>
		{
			{ "activityid", a => a.ActivityId }, { "activitydate", a => a.ActivityDate }, { "actor", a => a.Actor }, { "target", a => a.Target }
		};

		public static WebApplication Build(string[] args)
		{
			var app = WebApplication.CreateBuilder(args).Build();
			var activities = new ConcurrentQueue<StoredActivity>();
			var subscriptions = new List<StoredSubscription>();

			app.Use(async (context, next) =>
			{
				if (string.IsNullOrEmpty(context.Request.Headers.Authorization))
				{
					await Results.Json(new Error("UNAUTHORIZED", "The request carries no Authorization header."), statusCode: 401).ExecuteAsync(context);
					return;
				}

				await next(context);
			});

			app.MapPost("/api/activities", (ActivityRequest request) =>
			{
				activities.Enqueue(new StoredActivity(Guid.NewGuid().ToString("N"), request.Actor, request.Target, DateTime.UtcNow, request.Extension));
				return Results.NoContent();
			});

			app.MapPost("/api/subscriptions", (SubscriptionRequest request) =>
			{
				lock (subscriptions)
				{
					if (subscriptions.Any(s => s.Subscriber == request.Subscriber && s.Target == request.Target && s.Type == (request.Type ?? string.Empty)))
					{
						return Results.Json(new Error("DUPLICATE_SUBSCRIPTION", "The subscriber already has a subscription of this type to this target."), statusCode: 409);
					}

					var subscription = new StoredSubscription(Guid.NewGuid().ToString("N"), request.Subscriber, request.Target, request.Type ?? string.Empty, DateTime.UtcNow);
					subscriptions.Add(subscription);
					return Results.Ok(subscription);
				}
			});

			app.MapGet("/api/subscriptions", (HttpRequest request) =>
			{
				lock (subscriptions)
				{
					return Page(Match(subscriptions, request.Query), request.Query, subscriptionSortFields);
				}
			});

			app.MapDelete("/api/subscriptions", (HttpRequest request) =>
			{
				lock (subscriptions)
				{
					foreach (var subscription in Match(subscriptions, request.Query).ToList())
					{
						subscriptions.Remove(subscription);
					}
				}

				return Results.NoContent();
			});

			app.MapDelete("/api/subscriptions/{id}", (string id) =>
			{
				lock (subscriptions)
				{
					return subscriptions.RemoveAll(s => s.Id == id) > 0
						? Results.NoContent()
						: Results.Json(new Error("SUBSCRIPTION_NOT_FOUND", "No subscription has the id " + id + "."), statusCode: 404);
				}
			});

			app.MapGet("/api/feeds", (HttpRequest request) =>
			{
				var query = request.Query;
				IEnumerable<StoredActivity> feed = activities.ToList();
				if (!string.IsNullOrEmpty(query["subscriber"]))
				{
					HashSet<string> followed;
					lock (subscriptions)
					{
						followed = subscriptions.Where(s => s.Subscriber == query["subscriber"]).Select(s => s.Target).ToHashSet();
					}

					feed = feed.Where(a => followed.Contains(a.Target));
				}

				feed = feed.Where(a => Matches(query["actor"], a.Actor) && Matches(query["target"], a.Target) && Matches(query["extensionType"], a.Extension?.Type));
				if (!string.IsNullOrEmpty(query["extensionFilter"]))
				{
					var filter = JsonSerializer.Deserialize<FilterRequest>(query["extensionFilter"], JsonSerializerOptions.Web);
					feed = feed.Where(a => JsonNode.DeepEquals(Field(a.Extension?.Data, filter.Field), filter.Value));
				}

				return Page(feed, query, feedSortFields);
			});

			return app;
		}

		private static IEnumerable<StoredSubscription> Match(IEnumerable<StoredSubscription> subscriptions, IQueryCollection query)
		{
			return subscriptions.Where(s => Matches(query["subscriber"], s.Subscriber) && Matches(query["target"], s.Target) && Matches(query["type"], s.Type)).ToList();
		}

		private static bool Matches(string wanted, string value)
		{
			return string.IsNullOrEmpty(wanted) || wanted == value;
		}

		private static JsonNode Field(JsonNode data, string path)
		{
			foreach (var name in path.Split('.'))
			{
				data = data is JsonObject item ? item[name] : null;
			}

			return data;
		}

		private static IResult Page<T>(IEnumerable<T> items, IQueryCollection query, Dictionary<string, Func<T, IComparable>> sortFields)
		{
			var sorted = items.OrderBy(item => 0);
			foreach (var sort in query["sort"].ToString().Split(',', StringSplitOptions.RemoveEmptyEntries))
			{
				var parts = sort.Trim().Split(' ');
				if (!sortFields.TryGetValue(parts[0], out var key))
				{
					return Results.Json(new Error("INVALID_SORT", "The sort field " + parts[0] + " is not supported."), statusCode: 400);
				}

				sorted = parts.Length > 1 && parts[1] == "desc" ? sorted.ThenByDescending(key) : sorted.ThenBy(key);
			}

			var all = sorted.ToList();
			int offset = int.TryParse(query["offset"], out offset) ? offset : 0;
			int size = int.TryParse(query["size"], out size) ? size : 10;
			return Results.Ok(new
			{
				Results = all.Skip(offset).Take(size),
				TotalCount = query["calculateTotalCount"] == "true" ? all.Count : 0,
				HasMore = offset + size < all.Count
			});
		}
	}
}
