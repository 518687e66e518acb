using EPiServer.Social.Common;
using System;

namespace EPiServer.Social.ActivityStreams.Core
{
	/// <summary>
	/// Unique identifier for Subscription.
	/// </summary>
	public class SubscriptionId : Identifier
	{
		/// <summary>
		/// Initializes a new instance of SubscriptionId class.
		/// </summary>
		/// <param name="id">A value that represents the uniqueness of a SubscriptionId</param>
		public SubscriptionId(string id)
			: base(id)
		{
		}

		/// <summary>
		/// Checks whether the given object is null or the equivalent of Empty.
		/// </summary>
		/// <param name="id">Subscription Id instance</param>
		/// <returns>True if the instance is null or equal to Empty, otherwise false.</returns>
		public static bool IsNullOrEmpty(SubscriptionId id)
		{
			// The overloaded == compares by value, so a separately constructed empty id also
			// counts as empty.
			return id == null || id == SubscriptionId.Empty;
		}

		/// <summary>
		/// Creates an instance of SubscriptionId with the specified value.
		/// </summary>
		/// <param name="id">A value that represents the uniqueness of a SubscriptionId</param>
		/// <returns>An instance of SubscriptionId with the specified value</returns>
		public static SubscriptionId Create(string id)
		{
			// Null, "" and whitespace-only values are rejected. The public constructor does not
			// apply this check.
			if (string.IsNullOrWhiteSpace(id))
			{
				throw new ArgumentException("A value that is not null or empty is required to create an SubscriptionId.");
			}

			return new SubscriptionId(id);
		}

		/// <summary>
		/// Creates an instance of SubscriptionId.
		/// </summary>
		/// <returns>An instance of SubscriptionId indicating an Empty SubscriptionId.</returns>
		public static SubscriptionId Create()
		{
			// The parameterless Create returns the empty id rather than a generated one.
			return CreateEmptySubscriptionId();
		}

		/// <summary>
		/// Checks whether two instances are the same.
		/// </summary>
		/// <param name="a">Left parameter of the operator</param>
		/// <param name="b">Right parameter of the operator</param>
		/// <returns>True if the two instances are the same, otherwise false.</returns>
		public static bool operator ==(SubscriptionId a, SubscriptionId b)
		{
            // ReferenceEquals avoids recursing into this operator. Two nulls compare equal, and a
            // single null compares unequal.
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
		public static bool operator !=(SubscriptionId a, SubscriptionId b)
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
		/// Checks whether the specified instance of SubscriptionId is equal to the current.  
		/// </summary>
		/// <param name="obj">An instance of SubscriptionId to compare to the current.</param>
		/// <returns>True if the specified instance of SubscriptionId is equal to the current, otherwise false.</returns>
		public override bool Equals(object obj)
		{
			var otherId = obj as SubscriptionId;
			// Only another SubscriptionId can be equal. An ActivityId with the same value is not.
			return (otherId != null && base.Id.Equals(otherId.Id));
		}

		/// <summary>
		/// Serves as a hash function.
		/// </summary>
		/// <returns>Hash code for this instance.</returns>
		public override int GetHashCode()
		{
			// The type name is mixed into the hash to separate it from other Identifier types with
			// the same value. In .NET 6 the result varies between processes.
			return string.Format("{0}-{1}", base.GetHashCode(), typeof(SubscriptionId).FullName.GetHashCode()).GetHashCode();
		}

		/// <summary>
		/// Returns the instance of SubscriptionId that represents 'empty' ID.
		/// </summary>
		public static SubscriptionId Empty
		{
			get
			{
                // A fresh instance is returned on every read, so identity comparison with Empty is
                // never reliable.
                return CreateEmptySubscriptionId();
			}
		}

		private static SubscriptionId CreateEmptySubscriptionId()
		{
			return new SubscriptionId(String.Empty);
		}
	}
}
