using EPiServer.Social.Common;

namespace EPiServer.Social.ActivityStreams.Core
{
	/// <summary>
    /// Defines the contract of an activity queue receiver.
    /// An implementation of this interface gets called by an IActivityQueue implementation.
	/// </summary>
	public interface IActivityQueueReceiver
    {
		/// <summary>
		/// Handles the specified composite activity, i.e. activity and its extension
		/// </summary>
		/// <param name="compositeActivity">Composite activity to be handled</param>
		void Handle(Composite<Activity, object> compositeActivity);
    }
}
