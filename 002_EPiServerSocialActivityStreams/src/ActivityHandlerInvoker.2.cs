using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;

namespace EPiServer.Social.ActivityStreams
{
    /// <summary>
    /// Builds a compiled delegate that calls a handler's Handle(activityType, extensionType) and
    /// caches it per handler and extension type, so reflection runs only once for each pair.
    /// </summary>
    public class ActivityHandlerInvoker
    {
        /// <summary>
        /// A plain Dictionary, with no locking of its own, is used from several queue consumers at
        /// once.
        /// </summary>
        readonly Dictionary<object, Action<Core.Activity, object>> invocationCache;

        public ActivityHandlerInvoker()
        {
            invocationCache = new Dictionary<object, Action<Core.Activity, object>>();
        }

        public void Invoke(object handler, Core.Activity activity, object extension)
        {
            GetHandlerInvocation(handler, activity.GetType(), extension.GetType())(activity, extension);
        }

        Action<Core.Activity, object> GetHandlerInvocation(object handler, Type activityType, Type extensionType)
        {
            var cacheKey = GetInvocationCacheKey(handler, extensionType);
            if (!IsHandlerInvocationCached(cacheKey))
            {
                CacheHandlerInvocation(handler, activityType, extensionType);
            }
            return GetCachedHandlerInvocation(cacheKey);
        }

        /// <summary>
        /// The key uses the hash code and the short type name. Two handlers with equal hash codes,
        /// or types with the same Name in different namespaces, share one entry and get the first
        /// compiled delegate.
        /// </summary>
        string GetInvocationCacheKey(object handler, Type messageType)
        {
            return handler.GetHashCode() + "_" + messageType.Name;
        }

        void CacheHandlerInvocation(object handler, Type activityType, Type extensionType)
        {
            // Add throws if another thread cached the same key after the check in
            // GetHandlerInvocation.
            invocationCache.Add(GetInvocationCacheKey(handler, extensionType), CompileHandlerInvocation(handler, activityType, extensionType));
        }

        Action<Core.Activity, object> CompileHandlerInvocation(object handler, Type activityType, Type extensionType)
        {
            // Looks up the exact runtime types. If none match, handleMethod is null and
            // Expression.Call throws; HandleMessage logs that and goes on.
            var handleMethod = handler.GetType().GetMethod("Handle", new[] { activityType, extensionType });
            var paramActivity = Expression.Parameter(activityType, "activity");
            var paramExtension = Expression.Parameter(typeof(object), "extension");
            var func = Expression.Lambda<Action<Core.Activity, object>>(
               Expression.Call(
                   Expression.Constant(handler),
                   handleMethod,
                   Expression.Convert(paramActivity, activityType),
                   Expression.Convert(paramExtension, extensionType)), paramActivity, paramExtension);
            return func.Compile();
        }

        bool IsHandlerInvocationCached(string invocationCacheKey)
        {
            return invocationCache.ContainsKey(invocationCacheKey);
        }

        Action<Core.Activity, object> GetCachedHandlerInvocation(string invocationCacheKey)
        {
            return invocationCache[invocationCacheKey];
        }
    }
}
