using EPiServer.Social.Common;

namespace EPiServer.Social.ActivityStreams.Core
{
    /// <summary>
    /// Fields that can be sorted in feed item entity.
    /// </summary>
    public class FeedItemSortFields
    {
        /// <summary>
        /// Sort fields are built once per type and shared. Every caller gets the same SortField
        /// instance for a given field.
        /// </summary>
        static readonly SortField activityDateField = new SortField(
            FieldExpressionBuilder<FeedItem>.Create(feedItem => feedItem.ActivityDate));

        static readonly SortField actorField = new SortField(
            FieldExpressionBuilder<FeedItem>.Create(feedItem => feedItem.Actor));

        static readonly SortField targetField = new SortField(
            FieldExpressionBuilder<FeedItem>.Create(feedItem => feedItem.Target));

        static readonly SortField activityIdField = new SortField(
            FieldExpressionBuilder<FeedItem>.Create(feedItem => feedItem.ActivityId));

        /// <summary>
        /// Field that represents the ActivityId
        /// </summary>
        public static SortField ActivityId
        {
            // Returns the cached instance instead of creating a new SortField on each read.
            get { return activityIdField; }
        }

        /// <summary>
        /// Field that represents the activity date
        /// </summary>
        public static SortField ActivityDate
        {
            get { return activityDateField; }
        }

        /// <summary>
        /// Field that represents the actor
        /// </summary>
        public static SortField Actor
        {
            get { return actorField; }
        }

        /// <summary>
        /// Field that represents the target
        /// </summary>
        public static SortField Target
        {
            get { return targetField; }
        }
    }
}
