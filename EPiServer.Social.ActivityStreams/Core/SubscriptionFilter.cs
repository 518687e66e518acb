using EPiServer.Social.Common;

namespace EPiServer.Social.ActivityStreams.Core
{
	/// <summary>
	/// Filter to be used when performing subscription removals and retrievals
	/// </summary>
    public class SubscriptionFilter
    {
		/// <summary>
		/// Initializes a new instance of SubscriptionFilter class
		/// </summary>
		public SubscriptionFilter()
		{
			// Every criterion starts as an empty value rather than null, including Type as
			// SubscriptionType.Empty.
			Subscriber = Reference.Empty;
		    Target     = Reference.Empty;
			Type       = SubscriptionType.Empty;
		}

		/// <summary>
		/// Subscription fetched based on specified subscriber
		/// </summary>
		public Reference Subscriber { get; set; }

		/// <summary>
		/// Subscription fetched based on specified target
		/// </summary>
		public Reference Target { get; set; }

		/// <summary>
		/// Subscription fetched based on specified subscription type
		/// </summary>
		public SubscriptionType Type { get; set; }

    }
}
