/*
 * Declares builders of HTTP request messages for subscription operations: adding one, querying by
 * criteria, and deleting either a single subscription by id or all subscriptions matching a
 * criteria query. Each method only creates the request and does not send it or read a response.
 */
using EPiServer.Social.ActivityStreams.Rest.Contracts;
using System.Net.Http;

namespace EPiServer.Social.ActivityStreams.Rest
{
    public interface ISubscriptionRequestFactory
    {
        /// <summary>
        /// Gets the HTTP request to add a subscription.
        /// </summary>
        /// <returns>The HTTP request.</returns>
        /// <param name="request">Add subscription request.</param>
        HttpRequestMessage Add(AddSubscriptionRequest request);

        /// <summary>
        /// Gets the HTTP request to get subscriptions by a criteria query.
        /// </summary>
        /// <returns>The HTTP request.</returns>
        /// <param name="request">Get subscriptions by criteria request.</param>
        HttpRequestMessage Get(GetSubscriptionsByCriteriaRequest request);

        /// <summary>
        /// Gets the HTTP request to delete a subscription.
        /// </summary>
        /// <returns>The HTTP request.</returns>
        /// <param name="id">The id of the subscription to delete.</param>
        HttpRequestMessage Delete(string id);

        /// <summary>
        /// Gets the HTTP request to delete subscriptions by a criteria query.
        /// </summary>
        /// <returns>The HTTP request.</returns>
        /// <param name="request">Delete subscriptions by criteria query.</param>
        HttpRequestMessage Delete(DeleteSubscriptionsByCriteriaRequest request);
    }
}
