/*
 * Builds the subscriptions path, with an optional query string, for deleting every subscription
 * that matches a subscriber, target or type. Each With method records one filter in the inherited
 * query collection and returns the same instance, so calls can be chained before Build.
 */
using System;

namespace EPiServer.Social.ActivityStreams.Rest
{
    /// <summary>
    /// Provides methods to format and build a route to the "Delete subscriptions by criteria" Web API resource.
    /// </summary>  
    public class DeleteSubscriptionsByCriteriaRouteFormatter : Common.Rest.CriteriaRouteFormatter
    {
        #region Public methods
        
        public DeleteSubscriptionsByCriteriaRouteFormatter WithSubscriber(string subscriber)
        {
            // Null, empty or whitespace-only values are skipped, so the key is left out of the
            // query rather than sent blank.
            if (!String.IsNullOrWhiteSpace(subscriber))
            { 
                queryString["subscriber"] = subscriber; 
            }   
            
            return this;
        }
        
        public DeleteSubscriptionsByCriteriaRouteFormatter WithTarget(string target)
        {
            if (!String.IsNullOrWhiteSpace(target))
            { 
                queryString["target"] = target; 
            }
            
            return this;    
        }
        
        public DeleteSubscriptionsByCriteriaRouteFormatter WithType(string type)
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
            
            // With no filters recorded, Build returns "/api/subscriptions" with no question mark.
            if (queryString.Count > 0)
            { 
                pathAndQuerystring += "?" + queryString.ToString(); 
            }
            
            return pathAndQuerystring;
        }
        
        #endregion
    }
}
