/*
 * Turns feed responses from the service into FeedItem values, either alone or paired with a typed
 * extension, and either one at a time or as a result page. The paged overloads project each result
 * through the single-item methods. They pass the caller's PageInfo through unchanged and take
 * nothing from the response to build it.
 */
using EPiServer.Social.ActivityStreams.Core;
using EPiServer.Social.ActivityStreams.Rest.Contracts;
using EPiServer.Social.Common;
using EPiServer.Social.Common.Rest;
using EPiServer.Social.Common.Rest.Contracts;
using System.Linq;

namespace EPiServer.Social.ActivityStreams.Rest
{
    public class FeedItemAdapter
    {
        private readonly ExtensionResponseAdapter extensionResponseAdapter;
        private readonly ExtensionRequestAdapter extensionRequestAdapter;

        public FeedItemAdapter()
        {
            extensionResponseAdapter = new ExtensionResponseAdapter();
            extensionRequestAdapter = new ExtensionRequestAdapter();
        }

        public FeedItem Adapt(FeedResponse response)
        {
            // The raw Id strings are wrapped with ActivityId.Create and Reference.Create, and the
            // activity date is copied as is.
            return new FeedItem
            {
                ActivityId = ActivityId.Create(response.ActivityId),
                Actor = Reference.Create(response.Actor),
                Target = Reference.Create(response.Target),
                ActivityDate = response.ActivityDate
            };
        }

        public Composite<FeedItem, TExtension> AdaptToComposite<TExtension>(FeedResponse response) where TExtension : class
        {
            var feedItem = Adapt(response);

            // Because of the class constraint this default is null, so a response without an
            // extension yields a composite whose extension is null.
            TExtension extension = default(TExtension);
            if (HasExtension(response))
            {
                extension = extensionResponseAdapter.AdaptFromExtensionResponse<TExtension>(response.Extension);
            }

            return new Composite<FeedItem, TExtension>(feedItem, extension);
        }

        public ResultPage<FeedItem> Adapt(PagedResponse<FeedResponse> pagedFeedResponse, PageInfo pageInfo)
        {
            // TotalCount and HasMore come straight from the service's paged response.
            return new ResultPage<FeedItem>(pagedFeedResponse.Results.Select(Adapt), pagedFeedResponse.TotalCount, pageInfo, pagedFeedResponse.HasMore);
        }

        public ResultPage<Composite<FeedItem, TExtension>> Adapt<TExtension>(PagedResponse<FeedResponse> pagedFeedResponse, PageInfo pageInfo) where TExtension : class
        {
            return new ResultPage<Composite<FeedItem, TExtension>>(pagedFeedResponse.Results.Select(this.AdaptToComposite<TExtension>), pagedFeedResponse.TotalCount, pageInfo, pagedFeedResponse.HasMore);
        }

        private bool HasExtension(FeedResponse response) => response.Extension != null;
    }
}
