/*
 * Calls a handler's Handle(activity, extension) overload when the handler is only known as object.
 * It compiles an expression-tree delegate for each pair of handler and extension type and caches
 * it. Invoke builds the key, compiles on a cache miss, then reads the delegate back from the cache
 * and calls it. The cache is concurrent because several queue consumers can dispatch at the same
 * time.
 */
using System;
using System.Collections.Concurrent;
using System.Linq.Expressions;
using System.Reflection;

namespace EPiServer.Social.ActivityStreams
{
    public class ActivityHandlerInvoker
    {
        /// <summary>
        /// Used from several queue consumers at once.
        /// </summary>
        readonly ConcurrentDictionary<object, Action<Core.Activity, object>> invocationCache;

        public ActivityHandlerInvoker()
        {
            invocationCache = new ConcurrentDictionary<object, Action<Core.Activity, object>>();
        }

        public void Invoke(object handler, Core.Activity activity, object extension)
        {
            // Example: a handler with Handle(Activity, CommentData) and a CommentData extension
            // uses the key (handler, typeof(CommentData)); the first call compiles a delegate and
            // later calls reuse it.
            GetHandlerInvocation(handler, activity.GetType(), extension.GetType())(activity, extension);
        }

        Action<Core.Activity, object> GetHandlerInvocation(object handler, Type activityType, Type extensionType)
        {
            // The activity type is not part of the key, so the first activity type seen for a pair
            // fixes which Handle overload stays bound.
            var cacheKey = GetInvocationCacheKey(handler, extensionType);
            if (!IsHandlerInvocationCached(cacheKey))
            {
                CacheHandlerInvocation(handler, activityType, extensionType);
            }
            return GetCachedHandlerInvocation(cacheKey);
        }

        /// <summary>
        /// The key is the pair of the handler and the extension type.
        /// </summary>
        object GetInvocationCacheKey(object handler, Type messageType)
        {
            // Tuple equality compares the handler with Equals, so the same handler instance with
            // the same extension type maps to one entry.
            return Tuple.Create(handler, messageType);
        }

        void CacheHandlerInvocation(object handler, Type activityType, Type extensionType)
        {
            // Another thread may have cached the same key after the check in GetHandlerInvocation;
            // the first delegate added is kept.
            invocationCache.TryAdd(GetInvocationCacheKey(handler, extensionType), CompileHandlerInvocation(handler, activityType, extensionType));
        }

        Action<Core.Activity, object> CompileHandlerInvocation(object handler, Type activityType, Type extensionType)
        {
            // Only a public Handle whose parameter types match exactly is found; if there is none,
            // GetMethod returns null and Expression.Call throws, which the dispatcher's catch then
            // logs.
            var handleMethod = handler.GetType().GetMethod("Handle", new[] { activityType, extensionType });
            var paramActivity = Expression.Parameter(activityType, "activity");
            var paramExtension = Expression.Parameter(typeof(object), "extension");
            var func = Expression.Lambda<Action<Core.Activity, object>>(
               Expression.Call(
                   Expression.Constant(handler),
                   handleMethod,
                   Expression.Convert(paramActivity, activityType),
                   Expression.Convert(paramExtension, extensionType)), paramActivity, paramExtension);
            // Compiling is the costly step, and the cache avoids repeating it on every dispatch
            // after the first.
            return func.Compile();
        }

        bool IsHandlerInvocationCached(object invocationCacheKey)
        {
            return invocationCache.ContainsKey(invocationCacheKey);
        }

        Action<Core.Activity, object> GetCachedHandlerInvocation(object invocationCacheKey)
        {
            return invocationCache[invocationCacheKey];
        }
    }
}
