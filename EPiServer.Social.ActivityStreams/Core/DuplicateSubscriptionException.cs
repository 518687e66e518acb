using System;

namespace EPiServer.Social.ActivityStreams.Core
{
    /// <summary>
    /// Thrown to indicate that the subscription being added already exist
    /// </summary>
    public class DuplicateSubscriptionException : Exception
    {
        /// <summary>
        /// Initializes a new instance of DuplicateSubscriptionException
        /// </summary>
        /// <param name="message">Information about the exception</param>
        public DuplicateSubscriptionException(string message)
            : base(message)
        {
        }
    }
}
