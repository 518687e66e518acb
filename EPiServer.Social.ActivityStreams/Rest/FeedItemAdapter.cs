/*
 * Maps the service's feed responses to feed item models, either alone or paired with typed
 * extension data. Single responses are converted field by field. Paged responses are projected
 * item by item with the same single-item methods, while the total count and has-more flag are
 * copied across unchanged.
 */
using System.Linq;
using EPiServer.Social.ActivityStreams.Core;
using EPiServer.Social.ActivityStreams.Rest.Contracts;
using EPiServer.Social.Common;
using EPiServer.Social.Common.Rest.Contracts;

namespace EPiServer.Social.ActivityStreams.Rest
{
    /// <summary>
    /// Contains methods to map between feed item request and response web objects and feed item model.
    /// </summary>
    public class FeedItemAdapter
    {
        #region Private fields

        private readonly Common.Rest.ExtensionResponseAdapter extensionResponseAdapter;
        private readonly Common.Rest.ExtensionRequestAdapter extensionRequestAdapter;

        #endregion

        #region Constructor

        public FeedItemAdapter()
        {
            extensionResponseAdapter = new Common.Rest.ExtensionResponseAdapter();
            extensionRequestAdapter = new Common.Rest.ExtensionRequestAdapter();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// ActivityId and the two references are rebuilt from the raw strings in the response; the
        /// activity date is copied as it is.
        /// </summary>
        public FeedItem Adapt(FeedResponse response)
        {
            return new FeedItem()
            {
                ActivityId = ActivityId.Create(response.ActivityId),
                Actor = Reference.Create(response.Actor),
                Target = Reference.Create(response.Target),
                ActivityDate = response.ActivityDate,
            };
        }

        public Composite<FeedItem, TExtension> AdaptToComposite<TExtension>(FeedResponse response)
            where TExtension : class
        {
            var feedItem = Adapt(response);

            // Stays null when the response carries no extension, so the composite then holds a
            // feed item with a null extension.
            TExtension extension = null;

            if (HasExtension(response))
            {
                extension = extensionResponseAdapter.AdaptFromExtensionResponse<TExtension>(response.Extension);
            }

            return new Composite<FeedItem, TExtension>(feedItem, extension);
        }

        public ResultPage<FeedItem> Adapt(PagedResponse<FeedResponse> pagedFeedResponse, PageInfo pageInfo)
        {
            // Select yields a deferred sequence, so each response is converted only when that
            // sequence is enumerated. The page details come from the caller, not from the reply;
            // only the total count and has-more flag come from the service.
            return new ResultPage<FeedItem>(pagedFeedResponse.Results.Select(this.Adapt),
                pagedFeedResponse.TotalCount,
                pageInfo,
                pagedFeedResponse.HasMore);
        }

        public ResultPage<Composite<FeedItem, TExtension>> Adapt<TExtension>(PagedResponse<FeedResponse> pagedFeedResponse, PageInfo pageInfo)
            where TExtension : class
        {
            // Works like the plain overload, but each item passes through AdaptToComposite, so
            // extension data is read separately for every item.
            return new ResultPage<Composite<FeedItem, TExtension>>(pagedFeedResponse.Results.Select(this.AdaptToComposite<TExtension>),
                pagedFeedResponse.TotalCount,
                pageInfo,
                pagedFeedResponse.HasMore);
        }

        #endregion

        #region Private methods

        private bool HasExtension(FeedResponse response)
        {
            return response.Extension != null;
        }

        #endregion
    }
}
