using EPiServer.Social.Common;

namespace EPiServer.Social.ActivityStreams.Core
{
    /// <summary>
    /// Filter to be used for Activity Stream Feed retrievals.
    /// </summary>
    public class FeedItemFilter
    {
        /// <summary>
        /// Initializes a new instance of FeedItemFilter class
        /// </summary>
        public FeedItemFilter()
        {
            // Each filter part starts as Reference.Empty rather than null, so an unset part is
            // never null.
            Subscriber = Reference.Empty;
            Actor      = Reference.Empty;    
            Target     = Reference.Empty;
        }

        /// <summary>
        /// Get feed items of activities which the specified entity, e.g. person, group, company, et. are subscribed to.
        /// </summary>
        public Reference Subscriber { get; set; }

        /// <summary>
        /// Get feed items whose actor matches the specified reference.
        /// </summary>
        public Reference Actor { get; set; }

        /// <summary>
        /// Get feed items whose target matches the specified reference.
        /// </summary>
        public Reference Target { get; set; }
    }
}
