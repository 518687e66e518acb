using EPiServer.Social.Common;
using System;

namespace EPiServer.Social.ActivityStreams.Core
{
	/// <summary>
	/// Unique identifier for Activity.
	/// </summary>
	public class ActivityId : Identifier
	{
		/// <summary>
		/// Initializes a new instance of ActivityId class.
		/// </summary>
		/// <param name="id">A value that represents the uniqueness of an ActivityId</param>
        public ActivityId(string id)
			: base(id)
		{
		}

		/// <summary>
		/// Checks whether the given object is null or the equivalent of Empty
		/// </summary>
		/// <param name="id">Activity Id instance</param>
		/// <returns>True if the instance is null or equal to Empty, otherwise false</returns>
		public static bool IsNullOrEmpty(ActivityId id)
		{
			// This uses the overloaded ==, so any instance whose value equals the empty one counts
			// as empty, not only the instance returned by Empty.
			return id == null || id == ActivityId.Empty;
		}

		/// <summary>
		/// Creates an instance of ActivityId with the specified value.
		/// </summary>
		/// <param name="id">A value that represents the uniqueness of an ActivityId</param>
		/// <returns>An instance of ActivityId with the specified value</returns>
		public static ActivityId Create(string id)
		{
			// Null, "" and whitespace-only values such as "  " are rejected here. The public
			// constructor does not apply this check.
			if (string.IsNullOrWhiteSpace(id))
			{
				throw new ArgumentException("A value that is not null or empty is required to create an ActivityId.");
			}

			return new ActivityId(id);
		}

		/// <summary>
		/// Creates an instance of ActivityId.
		/// </summary>
		/// <returns>An instance of ActivityId indicating an Empty ActivityID.</returns>
		public static ActivityId Create()
		{
			// The parameterless Create returns the empty id rather than generating a new value.
			return CreateEmptyActivityId();
		}

		/// <summary>
		/// Checks whether two instances are the same.
		/// </summary>
		/// <param name="a">Left parameter of the operator</param>
		/// <param name="b">Right parameter of the operator</param>
		/// <returns>True if the two instances are the same, otherwise false.</returns>
		public static bool operator ==(ActivityId a, ActivityId b)
		{
            // ReferenceEquals is used instead of == so the operator does not call itself
            // recursively. Two nulls compare equal.
            if (ReferenceEquals(a, b))
            {                
                return true;
            }

			if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
			{
				return false;
			}

			// The value comparison is delegated to Equals, which keeps == and Equals consistent.
			return a.Equals(b);
		}

        /// <summary>
		/// Checks whether two instances are not the same.
		/// </summary>
		/// <param name="a">Left parameter of the operator</param>
		/// <param name="b">Right parameter of the operator</param>
		/// <returns>True if the two instances are not the same, otherwise false.</returns>
		public static bool operator !=(ActivityId a, ActivityId b)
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
		/// Checks whether the specified instance of ActivityId is equal to the current.  
		/// </summary>
		/// <param name="obj">An instance of ActivityId to compare to the current.</param>
		/// <returns>True if the specified instance of ActivityId is equal to the current, otherwise false.</returns>
		public override bool Equals(object obj)
		{
			var otherId = obj as ActivityId;
			// The as-cast makes any non-ActivityId object, including a SubscriptionId with the
			// same value, unequal.
			return (otherId != null && base.Id.Equals(otherId.Id));
		}

		/// <summary>
		/// Serves as a hash function.
		/// </summary>
		/// <returns>A hash code for this instance.</returns>
		public override int GetHashCode()
		{
			// The type name is mixed into the hash, so ActivityId and SubscriptionId with the same
			// value usually hash differently. In .NET 6, string hashes vary between processes, so
			// this value must not be persisted.
			return string.Format("{0}-{1}", base.GetHashCode(), typeof(ActivityId).FullName.GetHashCode()).GetHashCode();
		}

		/// <summary>
		/// Returns the instance of ActivityId that represents 'empty' ID.
		/// </summary>
		public static ActivityId Empty
		{
			get
			{
                // Each read returns a new instance. Compare against Empty with == or
                // IsNullOrEmpty, never with ReferenceEquals.
                return CreateEmptyActivityId();
			}
		}

		private static ActivityId CreateEmptyActivityId()
		{
			return new ActivityId(String.Empty);
		}
    }
}
