namespace EPiServer.Social.ActivityStreams.Core
{
    /// <summary>
    /// Defines the contract of an activity dispatcher which passes activities to the registered activity handlers.
    /// </summary>
    public interface IActivityDispatcher
    {
        /// <summary>
        /// Registers a default handler for all activities with or without extensions.
        /// </summary>
        /// <param name="defaultHandler">An activity handler for all activities with or without extensions.</param>
        void Register(IActivityHandler<object> defaultHandler);

        /// <summary>
        /// Registers an activity handler for activities with the specified extension.
        /// </summary>
        /// <typeparam name="TExtension">Type of activity extension</typeparam>
        /// <param name="handler">Activity handler for activities with the specified extension</param>
        void Register<TExtension>(IActivityHandler<TExtension> handler) where TExtension : class;

        /// <summary>
        /// Dispatches an activity to all registered handlers for activities with the type of the specified extension,
        /// plus any handler that's been registered to handle activities of all extensions.
        /// </summary>
        /// <param name="activity">Activity to be handled</param>
        /// <param name="extension">Extension of the activity</param>
        void Dispatch(Activity activity, object extension);

    }
}
