/*
 * Stand-in for the Common library's Reference: a string that names a user or resource, used as
 * actor, target and subscriber. The empty reference has an empty string as its id.
 */
using System;

namespace EPiServer.Social.Common
{
	public class Reference
	{
		private Reference(string id)
		{
			this.Id = id;
		}

		public string Id { get; private set; }

		public static Reference Empty
		{
			get { return new Reference(string.Empty); }
		}

		public static Reference Create(string id)
		{
			if (id == null)
			{
				throw new ArgumentNullException("id");
			}

			return new Reference(id);
		}

		public static bool IsNullOrEmpty(Reference reference)
		{
			return reference == null || string.IsNullOrEmpty(reference.Id);
		}

		public override bool Equals(object obj)
		{
			var other = obj as Reference;
			return other != null && this.Id == other.Id;
		}

		public override int GetHashCode()
		{
			return this.Id.GetHashCode();
		}

		public override string ToString()
		{
			return this.Id;
		}
	}
}
