/*
 * Stand-in for the Common library's Identifier: the base of string-valued ids such as ActivityId
 * and SubscriptionId. Two identifiers are equal when their values are.
 */
namespace EPiServer.Social.Common
{
	public class Identifier
	{
		protected Identifier(string id)
		{
			this.Id = id;
		}

		public string Id { get; private set; }

		public override bool Equals(object obj)
		{
			var other = obj as Identifier;
			return other != null && other.GetType() == this.GetType() && this.Id == other.Id;
		}

		public override int GetHashCode()
		{
			return (this.Id ?? string.Empty).GetHashCode();
		}

		public override string ToString()
		{
			return this.Id;
		}
	}
}
