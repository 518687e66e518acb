using System;
using EPiServer.Social.Common;

namespace EPiServer.Social.ActivityStreams.Core
{
	/// <summary>
	/// Class for feed item entity.
	/// </summary>
    public class FeedItem
	{
		/// <summary>
		/// Unique identifier of the activity of the FeedItem.
		/// </summary>
		public ActivityId ActivityId { get; set; }

		/// <summary>
		/// Date the activity occurred.
		/// </summary>
		public DateTime ActivityDate { get; set; }

		/// <summary>
		/// Reference of the actor of the activity. This is the person or entity that performs the action in the target.
		/// </summary>
		public Reference Actor { get; set; }

		/// <summary>
		/// Reference of the target of the activity. This is where the action from the actor is directed to.
		/// </summary>
		public Reference Target { get; set; }
     }
}
