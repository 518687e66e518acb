/*
 * Builds the subscriptions path, with an optional query string, for fetching the subscriptions
 * that match a subscriber, target or type. Its path and keys match the delete-by-criteria
 * formatter, so only the HTTP method of the request that carries it tells the two apart.
 */
using System;

namespace EPiServer.Social.ActivityStreams.Rest
{
    /// <summary>
    /// Provides methods to format and build a route to the "Get subscriptions by criteria" Web API resource.
    /// </summary>  
    public class GetSubscriptionsByCriteriaRouteFormatter : Common.Rest.CriteriaRouteFormatter
    {
        #region Public methods
        
        public GetSubscriptionsByCriteriaRouteFormatter WithSubscriber(string subscriber)
        {
            // Blank values are ignored, so a filter given as "" or "  " never reaches the query.
            if (!String.IsNullOrWhiteSpace(subscriber))
            { 
                queryString["subscriber"] = subscriber; 
            }   
            
            return this;
        }
        
        public GetSubscriptionsByCriteriaRouteFormatter WithTarget(string target)
        {
            if (!String.IsNullOrWhiteSpace(target))
            { 
                queryString["target"] = target; 
            }
            
            return this;    
        }
        
        public GetSubscriptionsByCriteriaRouteFormatter WithType(string type)
        {
            if (!String.IsNullOrWhiteSpace(type))
            { 
                queryString["type"] = type; 
            }
            
            return this;    
        }
        
        public override string Build()
        {
            var pathAndQuerystring = "/api/subscriptions";
            
            // The question mark is added only when at least one filter is present; for example,
            // WithType(" ") alone leaves the bare path.
            if (queryString.Count > 0)
            { 
                pathAndQuerystring += "?" + queryString.ToString(); 
            }
            
            return pathAndQuerystring;
        }
        
        #endregion
    }
}
