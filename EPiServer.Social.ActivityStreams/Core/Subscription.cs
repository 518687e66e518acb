using System;
using EPiServer.Social.Common;

namespace EPiServer.Social.ActivityStreams.Core
{
	/// <summary>
	/// Class for subscription entity.
	/// Subscription allows an entity (e.g. person, group, company, etc.) to follow or subscribe to another entity in the ActivityStreams.
	/// </summary>
	public class Subscription
	{
		/// <summary>
		/// Initializes a new instance of Subscription class
		/// </summary>
		/// <param name="subscriber">Subscriber of activities occurring in the specified target</param>
		/// <param name="target">An entity which the subscriber subscribes to</param>
        public Subscription(Reference subscriber, Reference target)
			: this(SubscriptionId.Empty, subscriber, target, SubscriptionType.Empty, DateTime.UtcNow)		
		{
		}
		
		/// <summary>
		/// Initializes a new instance of Subscription class
		/// </summary>
		/// <param name="subscriber">Subscriber of activities occurring in the specified target</param>
		/// <param name="target">An entity which the subscriber subscribes to</param>
		/// <param name="type">Type of subscription so an entity can have different types of subscription to the same target</param>        
        public Subscription(Reference subscriber, Reference target, SubscriptionType type)
			: this(SubscriptionId.Empty, subscriber, target, type, DateTime.UtcNow)		
		{
		}

		/// <summary>
		/// Initializes a new instance of Subscription class
		/// </summary>
		/// <param name="id">Subscription Identifier for an instance of Subscription</param>
		/// <param name="subscriber">Subscriber of activities occurring in the specified target</param>
		/// <param name="target">An entity which the subscriber subscribes to</param>
		/// <param name="type">Type of subscription so an entity can have different types of subscription to the same target</param>
		/// <param name="created">The date the subscription was created</param>
		public Subscription(SubscriptionId id, Reference subscriber, Reference target, SubscriptionType type, DateTime created)
		{
			Id = id;
			Subscriber = subscriber;
			Created = created;
			Target = target;
			// Type may be set to null through this constructor. AssertForSubscription.Add rejects
			// such a subscription when it is added.
			Type = type;
		}

		/// <summary>
		/// Subscription identifier for an instance of Subscription
		/// </summary>
		public SubscriptionId Id { get; private set; }

		/// <summary>
		/// Subscriber of activities occurring in the specified target
		/// </summary>
		public Reference Subscriber { get; private set; }

		/// <summary>
		/// An entity which the subscriber subscribes to
		/// </summary>
		public Reference Target { get; private set; }

		/// <summary>
		/// Type of subscription so an entity can have different types of subscription to the same target
		/// </summary>
		public SubscriptionType Type { get; private set; }

		/// <summary>
		/// Date the subscription was created
		/// </summary>
		public DateTime Created { get; private set; }
	}
}
