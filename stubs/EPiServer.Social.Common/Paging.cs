/*
 * Stand-in for the Common library's paging types: PageInfo describes the page a query asks for,
 * and ResultPage<T> holds the page that came back.
 */
using System.Collections.Generic;

namespace EPiServer.Social.Common
{
	public class PageInfo
	{
		public int PageOffset { get; set; }

		public int PageSize { get; set; }

		public bool CalculateTotalCount { get; set; }
	}

	public class ResultPage<T>
	{
		public ResultPage(IEnumerable<T> results, int totalCount, PageInfo pageInfo, bool hasMore)
		{
			this.Results = results;
			this.TotalCount = totalCount;
			this.PageInfo = pageInfo;
			this.HasMore = hasMore;
		}

		public IEnumerable<T> Results { get; private set; }

		public int TotalCount { get; private set; }

		public PageInfo PageInfo { get; private set; }

		public bool HasMore { get; private set; }
	}
}
