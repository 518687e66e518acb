using System.Threading.Tasks;

namespace EPiServer.Social.ActivityStreams.Core
{
	/// <summary>
    /// Defines the contract of an activity repository.
	/// </summary>
	public interface IActivityRepository
    {
		/// <summary>
		/// Adds an activity to the ActivityStreams topology.
		/// </summary>
		/// <typeparam name="TExtension">Type of activity extension</typeparam>
		/// <param name="activity">Activity to be added to the topology</param>
		/// <param name="extension">Optional extension of the activity</param>
		void Add<TExtension>(Activity activity, TExtension extension) where TExtension : class;

		/// <summary>
		/// Asynchronously adds an activity to the ActivityStreams topology.
		/// </summary>
		/// <typeparam name="TExtension">Type of activity extension</typeparam>
		/// <param name="activity">Activity to be added to the topology</param>
		/// <param name="extension">Optional extension of the activity</param>
		Task AddAsync<TExtension>(Activity activity, TExtension extension) where TExtension : class;
    }
}
