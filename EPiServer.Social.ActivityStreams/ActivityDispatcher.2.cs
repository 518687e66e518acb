/*
 * Sends each activity out to handlers. Every default handler sees every activity first. Then the
 * handlers registered for the extension's exact runtime type are called through
 * ActivityHandlerInvoker. Typed handlers are kept in lists keyed by extension type, and a list is
 * created under a single lock on the first registration or lookup for its type. A failure in a
 * typed handler is caught and logged per handler, while a default handler's exception leaves
 * Dispatch.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using EPiServer.Social.ActivityStreams.Core;
using EPiServer.Social.Common;

namespace EPiServer.Social.ActivityStreams
{
    public class ActivityDispatcher : IActivityDispatcher
    {
        readonly object _lock = new object();
        /// <summary>
        /// Handlers that receive every activity whatever its extension type, called in the order
        /// they were registered.
        /// </summary>
        readonly List<IActivityHandler<object>> defaultHandlers;
        /// <summary>
        /// Keyed by exact extension type; the lists hold IActivityHandler&lt;T&gt; instances as
        /// plain object, so they are called through the invoker rather than directly.
        /// </summary>
        readonly ConcurrentDictionary<Type, List<object>> typedHandlers;
        readonly ActivityHandlerInvoker handlerInvoker;
        private readonly ISocialLogger logger;

        public ActivityDispatcher(ISocialLogger logger)
        {
            this.logger = logger;
            logger.Information("initializing activity dispatcher");
            defaultHandlers = new List<IActivityHandler<object>>();
            typedHandlers = new ConcurrentDictionary<Type, List<object>>();
            handlerInvoker = new ActivityHandlerInvoker();
        }

        public void Register(IActivityHandler<object> defaultHandler)
        {
            if (defaultHandler == null) throw new ArgumentNullException("defaultHandler");
            defaultHandlers.Add(defaultHandler);
        }

        public void Register<TExtension>(IActivityHandler<TExtension> handler) where TExtension : class
        {
            if (handler == null) throw new ArgumentNullException("handler");
            // The key is TExtension itself, so a handler registered for a base class or interface
            // will not match an extension of a derived type at dispatch.
            FindOrCreateHandlerCollection(typeof(TExtension)).Add(handler);
        }

        public void Dispatch(Core.Activity activity, object extension)
        {
            // Default handlers run first and unguarded, so an exception here stops Dispatch before
            // any typed handler runs.
            foreach (var handler in defaultHandlers)
            {
                handler.Handle(activity, extension);
            }

            // Lookup uses the runtime type; a type never registered gets an empty list added and
            // no typed handler is called.
            foreach (var handler in Get(extension.GetType()))
            {
                HandleMessage(handler, activity, extension);
            }
        }

        IEnumerable<object> Get(Type type)
        {
            return FindOrCreateHandlerCollection(type);
        }

        List<object> FindOrCreateHandlerCollection(Type key)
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

        void HandleMessage(object handler, Core.Activity activity, object extension)
        {
            // Errors are logged and swallowed here so one failing typed handler does not stop the
            // ones after it.
            try
            {
                handlerInvoker.Invoke(handler, activity, extension);
            }
            catch (Exception e)
            {
                logger.Error("error handling activity date: {0} type: {1} actor: {2} target: {3} target type: {4} \nexception: \n{5}\n{6}\n{7}", activity.Created, extension.GetType().FullName, activity.Actor, activity.Target, activity.Target.GetType().FullName, e.Message, e.InnerException?.Message, e.StackTrace);
            }
        }
    }
}
