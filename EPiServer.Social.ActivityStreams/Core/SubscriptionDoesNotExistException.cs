using System;

namespace EPiServer.Social.ActivityStreams.Core
{
    /// <summary>
	/// Thrown to indicate that a subscription is requested but does not exist.
	/// </summary>
    public class SubscriptionDoesNotExistException : Exception
    {
		/// <summary>
		/// Initializes a new instance of SubscriptionDoesNotExistException
		/// </summary>
		/// <param name="message">Information about the exception.</param>
        public SubscriptionDoesNotExistException(string message = null)
			: base(message)
		{
		}
    }
}
