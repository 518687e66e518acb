using System;

namespace EPiServer.Social.ActivityStreams.Core
{
	/// <summary>
	/// Type of the subscription so an entity can have different types of subscription to the same target
	/// </summary>
    public class SubscriptionType
    {
	    /// <summary>
	    /// Indicate whether the type of subscription is empty or not
	    /// </summary>
	    /// <returns>True if type is empty string, otherwise false</returns>
	    public bool IsEmpty()
	    {
		    // This throws if Type is null, which is possible only through the parameterless
		    // protected constructor. The static IsNullOrEmpty also tolerates a null instance.
		    return Type.Equals(string.Empty);
	    }

        /// <summary>
        /// Initializes a new instance of SubscriptionType class
        /// </summary>
        protected SubscriptionType()
        {
        }

        /// <summary>
        /// Initializes a new instance of SubscriptionType class
        /// </summary>
        /// <param name="type">Type of subscription</param>
        protected SubscriptionType(string type)
        {
            // Derived types can set any value here, including null, without the checks that Create
            // applies.
            Type = type;
        }

        /// <summary>
        /// Empty subscription type
        /// </summary>
        public static SubscriptionType Empty
        {
            // A new instance is returned each time. Equality with it is by value through Equals
            // and ==.
            get { return new SubscriptionType { Type = string.Empty }; }
        }

        /// <summary>
        /// Subscription type
        /// </summary>
        public string Type { get; private set; }

        /// <summary>
        /// Indicates whether the specified subscription type is null or empty
        /// </summary>
        /// <param name="subscriptionType">Type of the subscription</param>
        /// <returns>True if the specified subscription type is null or empty, otherwise false</returns>
        public static bool IsNullOrEmpty(SubscriptionType subscriptionType)
        {
            // Only the exact empty string counts as empty. A whitespace type such as " " is a
            // real, non-empty type.
            return subscriptionType == null || subscriptionType.Type == string.Empty;
        }

        /// <summary>
        /// Create an instance of SubscriptionType for the specified type value
        /// </summary>
        /// <param name="type">Type of subscription</param>
        /// <returns>An instance of SubscriptionType for the specified type value</returns>
        public static SubscriptionType Create(string type)
        {
            // Only null is rejected, so "" creates a value equal to Empty, and whitespace creates
            // a distinct type.
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            return new SubscriptionType { Type = type };
        }

		/// <summary>
		/// Checks whether two instances are the same.
		/// </summary>
		/// <param name="a">Left parameter of the operator</param>
		/// <param name="b">Right parameter of the operator</param>
		/// <returns>True if the two instances are the same, otherwise false.</returns>
		public static bool operator ==(SubscriptionType a, SubscriptionType b)
		{
            // Reference checks come first to avoid recursion. Two nulls compare equal.
            if (ReferenceEquals(a, b))
			{
				return true;
			}

			if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
			{
				return false;
			}

			return a.Equals(b);
		}

        /// <summary>
		/// Checks whether two instances are not the same.
		/// </summary>
		/// <param name="a">Left parameter of the operator</param>
		/// <param name="b">Right parameter of the operator</param>
		/// <returns>True if the two instances are not the same, otherwise false.</returns>
		public static bool operator !=(SubscriptionType a, SubscriptionType b)
		{
            // This mirrors == exactly, so a != b is always !(a == b).
            if (ReferenceEquals(a, b))
			{
				return false;
			}

			if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
			{
				return true;
			}

			return !a.Equals(b);
		}

        /// <summary>
		/// Checks whether the specified instance of SubscriptionType is equal to the current.  
		/// </summary>
		/// <param name="obj">An instance of SubscriptionType to compare to the current.</param>
		/// <returns>True if the specified instance of SubscriptionType is equal to the current, otherwise false.</returns>
        public override bool Equals(object obj)
        {
            var otherType = obj as SubscriptionType;
            // String == is an ordinal, case-sensitive comparison, so "Follow" and "follow" are
            // different types.
            return otherType != null && Type == otherType.Type;
        }

        /// <summary>
		/// Serves as a hash function.
		/// </summary>
		/// <returns>a 32-bit signed integer that is the hash code for this instance.</returns>
        public override int GetHashCode()
        {
            // This hashes the same string that Equals compares, so equal types hash equally. It
            // throws if Type is null.
            return Type.GetHashCode();
        }

        /// <summary>
        /// Returns the type value as the string representation
        /// </summary>
        /// <returns>Type value</returns>
        public override string ToString()
        {
            return Type;
        }
    }
}
