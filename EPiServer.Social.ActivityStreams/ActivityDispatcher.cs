/*
 * Delivers each activity to its handlers. Default handlers, typed as IActivityHandler<object>,
 * receive every activity and are called directly. Typed handlers are kept as plain objects in
 * per-type lists keyed by extension type, and are called through ActivityHandlerInvoker, which
 * compiles and caches a call to each handler's Handle method. Dispatch runs the default handlers
 * first and then the typed handlers for the extension's exact runtime type.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using EPiServer.Social.ActivityStreams.Core;
using EPiServer.Social.Common;

namespace EPiServer.Social.ActivityStreams
{
	/// <summary>
	/// Default implementation of <see cref="IActivityDispatcher"/> 
	/// </summary>
	public class ActivityDispatcher : IActivityDispatcher
	{
		private List<IActivityHandler<object>> defaultHandlers;
		private ConcurrentDictionary<Type, List<object>> typedHandlers;
		private readonly ActivityHandlerInvoker handlerInvoker;
		private readonly ISocialLogger logger;

		/// <summary>
		/// Constructor
		/// </summary>
		public ActivityDispatcher(ISocialLogger logger)
		{
			this.logger = logger;

			logger.Information("initializing activity dispatcher");
			defaultHandlers = new List<IActivityHandler<object>>();
			typedHandlers = new ConcurrentDictionary<Type, List<object>>();
			handlerInvoker = new ActivityHandlerInvoker();
		}

		/// <summary>
		/// Guards the check-then-create in FindOrCreateHandlerCollection, so two callers asking for
		/// a new type get the same list.
		/// </summary>
		private object _lock = new Object();

		/// <summary>
		/// Register default handler to receive activity messages.
		/// </summary>
		public void Register(IActivityHandler<object> defaultHandler)
		{
			if (defaultHandler == null)
			{
				throw new ArgumentNullException("defaultHandler");
			}

			// Handlers are appended in order, so registering the same handler twice means it is
			// called twice.
			defaultHandlers.Add(defaultHandler);
		}

		/// <summary>
		/// Register handler to receive activity messages of a given activity payload type.
		/// </summary>
		public void Register<TExtension>(IActivityHandler<TExtension> handler) where TExtension : class
		{
			if (handler == null)
			{
				throw new ArgumentNullException("handler");
			}

			FindOrCreateHandlerCollection(typeof(TExtension)).Add(handler);
		}

		/// <summary>
		/// Dispatch activity to the default handlers and to all handlers registered for the extension type
		/// </summary>
		public void Dispatch(Activity activity, object extension)
		{
			foreach (var handler in defaultHandlers)
			{
				// Exceptions from a default handler are not caught here. They end this dispatch
				// before the typed handlers run and reach the caller, which for queued activities
				// is the queue consumer's error log.
				handler.Handle(activity, extension);
			}

			// Looks up handlers by exact runtime type. A type with no handlers gets an empty list
			// added to the map on its first dispatch.
			foreach (var handler in Get(extension.GetType()))
			{
				HandleMessage(handler, activity, extension);
			}
		}

		/// <summary>
		/// Return handlers by given extension type
		/// </summary>
		/// <param name="type">Extension Type</param>
		private IEnumerable<object> Get(Type type)
		{
			return FindOrCreateHandlerCollection(type);
		}

		private List<object> FindOrCreateHandlerCollection(Type key)
		{
			lock (_lock)
			{
				if (!typedHandlers.ContainsKey(key))
				{
					typedHandlers[key] = new List<object>();
				}
				return typedHandlers[key];
			}
		}

		/// <summary>
		/// Invoke handler with the activity
		/// </summary>
		/// <param name="handler">Handler</param>
		/// <param name="activity">Activity</param>
		private void HandleMessage(object handler, Activity activity, object extension)
		{
			try
			{
				// Each typed handler's failure is caught and logged on its own, so later handlers
				// for the same extension still run.
				handlerInvoker.Invoke(handler, activity, extension);
			}
			catch (Exception exception)
			{
				logger.Error("error handling activity date: {0} type: {1} actor: {2} target: {3} target type: {4} \nexception: \n{5}\n{6}\n{7}",
					activity.Created,
					extension.GetType().FullName,
					activity.Actor,
					activity.Target,
					activity.Target.GetType().FullName,
					exception.Message,
					exception.InnerException != null ? exception.InnerException.Message : null,
					exception.StackTrace);
			}
		}
	}
}
