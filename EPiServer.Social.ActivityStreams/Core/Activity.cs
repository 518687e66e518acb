using EPiServer.Social.Common;
using System;

namespace EPiServer.Social.ActivityStreams.Core
{
	/// <summary>
	/// Class for Activity entity.
	/// </summary>
	public class Activity
	{
		/// <summary>
		/// Initializes a new instance of Activity class
		/// </summary>
		/// <param name="actor">Reference of the actor of the activity to be added</param>
		/// <param name="target">Reference of the target of the activity to be added</param>
		public Activity(Reference actor, Reference target)
			: this(actor, target, DateTime.UtcNow)
		{
		}

		/// <summary>
		/// Initializes a new instance of Activity class with the created date specified.
		/// </summary>
		/// <param name="actor">Reference of the actor of the activity to be added</param>
		/// <param name="target">Reference of the target of the activity to be added</param>
		/// <param name="date">Date the activity occurred</param>
		public Activity(Reference actor, Reference target, DateTime date)
		{
			Actor = actor;
			Target = target;
			Created = date;
		}

		/// <summary>
		/// Reference of the actor of the activity. This is the person or entity that performs the action in the target.
		/// </summary>
		public Reference Actor { get; private set; }

		/// <summary>
		/// Reference of the target of the activity. This is where the action from the actor is directed to.
		/// </summary>
		public Reference Target { get; private set; }

		/// <summary>
		/// Date the activity occurred.
		/// </summary>
		public DateTime Created { get; private set; }
	}
}
