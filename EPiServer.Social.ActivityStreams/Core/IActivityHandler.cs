namespace EPiServer.Social.ActivityStreams.Core
{
	/// <summary>
	/// Defines the contract of an activity handler.
	/// An activity handler once registered accepts all activities with the type of extension being handled.
	/// </summary>
	public interface IActivityHandler<TExtension>
		where TExtension : class
	{
		/// <summary>
		/// Handles the specified activity and its extension.
		/// </summary>
		/// <param name="activity">Activity to be handled</param>
		/// <param name="extension">Activity extension to be handled</param>
		void Handle(Activity activity, TExtension extension);
	}
}
