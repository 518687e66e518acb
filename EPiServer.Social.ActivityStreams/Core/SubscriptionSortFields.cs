using EPiServer.Social.Common;

namespace EPiServer.Social.ActivityStreams.Core
{
    /// <summary>
    /// Fields that can be sorted in subscription entity.
    /// </summary>
    public class SubscriptionSortFields
    {

        static readonly SortField idField = new SortField(
            FieldExpressionBuilder<Subscription>.Create(subscription => subscription.Id));

        static readonly SortField createdField = new SortField(
            FieldExpressionBuilder<Subscription>.Create(subscription => subscription.Created));

        static readonly SortField subscriberField = new SortField(
            FieldExpressionBuilder<Subscription>.Create(subscription => subscription.Subscriber));

        static readonly SortField targetField = new SortField(
            FieldExpressionBuilder<Subscription>.Create(subscription => subscription.Target));

        static readonly SortField typeField = new SortField(
            FieldExpressionBuilder<Subscription>.Create(subscription => subscription.Type));

        /// <summary>
        /// Field that represents the id.
        /// </summary>
        public static SortField Id
        {
            get { return idField; }
        }

        /// <summary>
        /// Field that represents the created date
        /// </summary>
        public static SortField Created
        {
            get { return createdField; }
        }

        /// <summary>
        /// Field that represents the subscriber
        /// </summary>
        public static SortField Subscriber
        {
            get { return subscriberField; }
        }

        /// <summary>
        /// Field that represents the target
        /// </summary>
        public static SortField Target
        {
            get { return targetField; }
        }

        /// <summary>
        /// Field that represents the type
        /// </summary>
        public static SortField Type
        {
            get { return typeField; }
        }
    }
}
