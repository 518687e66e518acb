using System;
using EPiServer.Social.Common;

namespace EPiServer.Social.ActivityStreams.Core
{
    /// <summary>
    /// Assert conditions for Subscription to be added, removed or retrieved.
    /// </summary>
    public static class AssertForSubscription
    {
        /// <summary>
        /// Assert for subscription when it is to be added
        /// </summary>
        /// <param name="subscription">Subscription to be added</param>
        public static void Add(Subscription subscription)
        {
            // A null subscription is rejected before any of its members are read, so the checks
            // below never dereference null.
            if (subscription == null)
            {
                throw new ArgumentNullException("subscription must not be null");
            }
            // Subscriber and Target must both be non-empty references. The Id is not checked, so a
            // subscription built with SubscriptionId.Empty passes.
            if (Reference.IsNullOrEmpty(subscription.Subscriber))
            {
                throw new ArgumentException("subscription.Subscriber must be specified");
            }
            if (Reference.IsNullOrEmpty(subscription.Target))
            {
                throw new ArgumentException("subscription.Target must be specified");
            }
            // Null is rejected but SubscriptionType.Empty is accepted. The two-argument
            // Subscription constructor sets Empty, so it always passes this check.
            if (subscription.Type == null)
            {
                throw new ArgumentException(
                    "subscription.Type cannot be null. Please use SubscriptionType.Empty to indicate that the subscription has no type.");
            }
        }

        /// <summary>
        /// Assert for paging parameters
        /// </summary>
        /// <param name="info">PageInfo parameter</param>
        public static void Paging(PageInfo info)
        {
            if (info == null)
            {
                throw new ArgumentNullException("PageInfo must not be null");
            }
            // The upper bound is checked before the sign, so a size of 1001 fails here and a size
            // of -1 fails on the next check.
            if (info.PageSize > 1000)
            {
                throw new InvalidPageInfoException("PageInfo.PageSize cannot be greater than 1000");
            }
            if (info.PageSize < 0)
            {
                throw new InvalidPageInfoException("PageInfo.PageSize cannot be a negative number");
            }
            if (info.PageOffset < 0)
            {
                throw new InvalidPageInfoException("PageInfo.PageOffset cannot be a negative number");
            }
        }

        /// <summary>
        /// Assert for a criteria used to filter subscription when getting
        /// </summary>
        /// <param name="criteria">Criteria used to filter subscription when getting</param>
        public static void Get(Criteria<SubscriptionFilter> criteria)
        {
            if (criteria == null)
            {
                throw new ArgumentNullException("criteria must not be null");
            }
            // A non-null criteria with a null PageInfo still fails here, with
            // ArgumentNullException.
            Paging(criteria.PageInfo);
        }

        /// <summary>
        /// Assert for a criteria used to filter subscription when removing
        /// </summary>
        /// <param name="criteria">Criteria used to filter subscription when removing</param>
        public static void Remove(Criteria<SubscriptionFilter> criteria)
        {
            // Removal by criteria has exactly the same rules as retrieval, including the paging
            // limits.
            Get(criteria);
        }

        /// <summary>
        /// Assert for a subscription ID when getting
        /// </summary>
        /// <param name="id">Subscription ID</param>
        public static void Get(SubscriptionId id)
        {
            // Null and empty are told apart by exception type: null gives ArgumentNullException
            // and an empty id gives ArgumentException.
            if (id == null)
            {
                throw new ArgumentNullException("SubscriptionId must not be null");
            }
            if (SubscriptionId.IsNullOrEmpty(id))
            {
                throw new ArgumentException("SubscriptionId must not be null or empty");
            }
        }

        /// <summary>
        /// Assert for a subscription ID when removing
        /// </summary>
        /// <param name="id">Subscription ID</param>
        public static void Remove(SubscriptionId id)
        {
            // Removal by id has the same rules as retrieval by id.
            Get(id);
        }
    }
}
