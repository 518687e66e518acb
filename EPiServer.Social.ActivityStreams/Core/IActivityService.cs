namespace EPiServer.Social.ActivityStreams.Core
{
	/// <summary>
    /// Defines the contract of an activity service
	/// </summary>
	public interface IActivityService
    {
		/// <summary>
		/// Adds the specified activity to the ActivityStreams topology
		/// </summary>
		/// <typeparam name="TExtension">Type of the activity extension</typeparam>
		/// <param name="activity">Activity to be added in topology</param>
		/// <param name="extension">Optional extension of the activity</param>
		void Add<TExtension>(Activity activity, TExtension extension) where TExtension : class;
		
		/// <summary>
		/// Registers/Watches an activity handler to accept activities with the type of extension specified by the activity handler.
		/// </summary>
		/// <typeparam name="TExtension">Type of activity extension</typeparam>
		/// <param name="activityHandler">An activity handler to watch for activities with the specified extension</param>
		void Watch<TExtension>(IActivityHandler<TExtension> activityHandler) where TExtension : class;
    }
}
