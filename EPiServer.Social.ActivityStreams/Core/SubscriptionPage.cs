using System.Collections.Generic;
using EPiServer.Social.Common;

namespace EPiServer.Social.ActivityStreams.Core
{
    /// <summary>
    /// Container for a paginated result of subscription queries.
    /// </summary>
    /// <typeparam name="T">Type of subscription</typeparam>
    public class SubscriptionPage<T>
    {
        /// <summary>
        /// Initializes a new instance of SubscriptionPage class
        /// </summary>
        /// <param name="subscriptions">Subscriptions that can fit into the defined page info</param>
        /// <param name="info">Page size and offset of the subscriptions</param>
        /// <param name="totalCount">Total number of subscriptions</param>		
        public SubscriptionPage(IEnumerable<T> subscriptions, PageInfo info, int totalCount)
        {
            Subscriptions = subscriptions;
            Info = info;
            TotalCount = totalCount;
        }

        /// <summary>
		/// Subscriptions that can fit into the defined page info.
		/// </summary>
        public IEnumerable<T> Subscriptions { get; private set; }

		/// <summary>
		/// Page size and offset of the subscriptions.
		/// </summary>
        public PageInfo Info { get; private set; }

		/// <summary>
		/// Total number of subscriptions.
		/// </summary>
        public int TotalCount { get; private set; }
    }
}
