/*
 * Stand-in for the Common library's query types: Criteria<TFilter> carries a filter, a page and
 * the sort order; CompositeCriteria adds a filter on the extension data and the subclass flag;
 * Composite<T, TExtension> pairs a model with its extension data.
 */
using System.Collections.Generic;

namespace EPiServer.Social.Common
{
	public class Criteria<TFilter>
	{
		public Criteria()
		{
			this.OrderBy = new List<SortInfo>();
		}

		public TFilter Filter { get; set; }

		public PageInfo PageInfo { get; set; }

		public List<SortInfo> OrderBy { get; set; }
	}

	public class CompositeCriteria<TFilter, TExtension> : Criteria<TFilter>
	{
		public FilterExpression ExtensionFilter { get; set; }

		public bool IncludeSubclasses { get; set; }
	}

	public class Composite<T, TExtension>
	{
		public Composite(T data, TExtension extension)
		{
			this.Data = data;
			this.Extension = extension;
		}

		public T Data { get; private set; }

		public TExtension Extension { get; private set; }
	}
}
