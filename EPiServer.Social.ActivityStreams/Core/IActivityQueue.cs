using EPiServer.Social.Common;
using System.Threading;

namespace EPiServer.Social.ActivityStreams.Core
{
	/// <summary>
	/// Defines the contract of an activity queue of composite activities, i.e. (Activity, Extension) tuples.
	/// After Start has been called, an implementation of this interface must asynchronously dequeue the composite
	/// activities and asynchronously pass them to the implemented method in IActivityQueueReceiver.
	/// </summary>
	public interface IActivityQueue
    {
		/// <summary>
		/// Start the queue so the activities queued can be asynchronously dequeued and given to the activity queue receiver.
		/// Implementation of this interface must call a handler for each composite activity dequeued.
		/// </summary>
		/// <param name="cancellationToken">Signals to the activity queue that it should be canceled</param>
		void Start(CancellationToken cancellationToken);

		/// <summary>
		/// Adds an activity to the end of the queue
		/// </summary>
		/// <param name="activity">Activity with extension to be queued</param>
		void Enqueue(Composite<Activity, object> activity);
    }
}
