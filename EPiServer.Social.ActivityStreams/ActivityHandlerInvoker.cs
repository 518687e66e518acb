/*
 * Calls typed activity handlers that the dispatcher holds only as plain objects. For each handler
 * and extension type, it finds the public Handle method by reflection and compiles an expression
 * tree that calls that method on that handler instance. It caches the compiled delegate in a
 * concurrent dictionary under a key of the handler and the extension type. Later invocations with
 * the same key reuse the delegate and skip reflection. The dispatcher owns one instance and calls
 * Invoke for each typed handler it dispatches to.
 */
using System;
using System.Collections.Concurrent;
using System.Linq.Expressions;
using System.Reflection;
using EPiServer.Social.ActivityStreams.Core;

namespace EPiServer.Social.ActivityStreams
{
	/// <summary>
	///   Implementation of <see cref="ActivityHandlerInvoker"/> 
	/// </summary>
	public class ActivityHandlerInvoker
	{
		/// <summary>
		///   Mapping of activity handlers to handler invocations.
		/// </summary>
		private readonly ConcurrentDictionary<object, Action<Activity, object>> invocationCache;

		/// <summary>
		///   Constructs a new instance of <see cref="ActivityHandlerInvoker"/>.
		/// </summary>
		public ActivityHandlerInvoker()
		{
			invocationCache = new ConcurrentDictionary<object, Action<Activity, object>>();
		}

		/// <summary>
		///   Invokes the handler for a specified activity.
		/// </summary>
		/// <param name="handler">The activity handler</param>
		/// <param name="activity">The activity to be handled.</param>
		public void Invoke(object handler, Activity activity, object extension)
		{
			// The runtime types of both arguments select the Handle overload, so neither the
			// activity nor the extension may be null.
			GetHandlerInvocation(handler, activity.GetType(), extension.GetType()).Invoke(activity, extension);
		}

		/// <summary>
		///   Obtain the cached invocation for a specified handler, activity type, and return type.
		/// </summary>
		/// <param name="handler">The activity handler.</param>
		/// <param name="activityType">The runtime activity type.</param>
		/// <param name="extensionType">The activity extension type.</param>
		/// <returns>A cached invocation.</returns>
		private Action<Activity, object> GetHandlerInvocation(object handler, Type activityType, Type extensionType)
		{
			// Builds the key first and compiles only when the key is missing, so the reflection
			// and compilation cost is paid once per key.
			object invocationCacheKey = GetInvocationCacheKey(handler, extensionType);

			if (!IsHandlerInvocationCached(invocationCacheKey))
			{
				CacheHandlerInvocation(handler, activityType, extensionType);
			}

			return GetCachedHandlerInvocation(invocationCacheKey);
		}

		/// <summary>
		///   Obtains the unique cache lookup key for a specified handler-message type pair.
		/// </summary>
		/// <remarks>
		///   <para>
		///     The cache key is the pair of the handler and the message type.
		///   </para>
		///	</remarks>
		/// <param name="handler">The message handler.</param>
		/// <param name="messageType">The message type.</param>
		/// <returns>The unique cache key.</returns>
		private object GetInvocationCacheKey(object handler, Type messageType)
		{
			// The handler and the extension type themselves form the key, not the activity type.
			return Tuple.Create(handler, messageType);
		}

		/// <summary>
		///   Compile and cache the handler invocation for a specified handler, activity type, and extension type.
		/// </summary>
		/// <param name="handler">The activity handler.</param>
		/// <param name="activityType">The runtime activity type.</param>
		/// <param name="extensionType">The activity extension type.</param>
		private void CacheHandlerInvocation(object handler, Type activityType, Type extensionType)
		{
			// Queue consumers may compile the same key at once; the first delegate added is kept.
			invocationCache.TryAdd(GetInvocationCacheKey(handler, extensionType), CompileHandlerInvocation(handler, activityType, extensionType));
		}

		/// <summary>
		///   Compile the handler invocation for a specified handler, activity and extension type.
		/// </summary>
		/// <param name="handler">The activity handler.</param>
		/// <param name="activityType">The runtime activity type.</param>
		/// <param name="extensionType">The activity extension type.</param>
		private Action<Activity, object> CompileHandlerInvocation(object handler, Type activityType, Type extensionType)
		{
			// Finds a public Handle method whose parameters exactly match the two runtime types.
			// When none matches, GetMethod returns null and Expression.Call below throws; the
			// dispatcher catches and logs that error.
			MethodInfo methodInfo = handler.GetType().GetMethod("Handle", new Type[] { activityType, extensionType });

			var activity = Expression.Parameter(activityType, "activity");
			// The extension parameter is typed object so the lambda fits Action<Activity, object>.
			// It is then cast to the real extension type inside the call.
			var extension = Expression.Parameter(typeof(object), "extension");

			// The handler is embedded as a constant, so each compiled delegate is bound to that
			// one handler instance.
			return Expression.Lambda<Action<Activity, object>>(
				Expression.Call(
					Expression.Constant(handler),
					methodInfo,
					Expression.Convert(activity, activityType),
					Expression.Convert(extension, extensionType)),
					activity, extension).Compile();
		}

		/// <summary>
		///   Determines if a handler invocation is cached for a given invocation cache key.
		/// </summary>
		/// <param name="invocationCacheKey">The invocation cache key.</param>
		/// <returns>Returns true if invocation is cached, false otherwise.</returns>
		private bool IsHandlerInvocationCached(object invocationCacheKey)
		{
			return invocationCache.ContainsKey(invocationCacheKey);
		}

		/// <summary>
		///   Obtain a cached invocation.
		/// </summary>
		/// <param name="invocationCacheKey">The cache key.</param>
		/// <returns>The cached invocation.</returns>
		private Action<Activity, object> GetCachedHandlerInvocation(object invocationCacheKey)
		{
			return invocationCache[invocationCacheKey];
		}
	}
}
