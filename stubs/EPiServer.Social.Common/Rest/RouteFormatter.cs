/*
 * Stand-in for the Common library's route formatters. A RouteFormatter builds a relative route;
 * a CriteriaRouteFormatter also gathers query parameters, which the query collection encodes
 * when it is turned into a string. Blank values are left out.
 */
using System.Collections.Specialized;
using System.Web;

namespace EPiServer.Social.Common.Rest
{
	public abstract class RouteFormatter
	{
		public abstract string Build();
	}

	public abstract class CriteriaRouteFormatter : RouteFormatter
	{
		protected NameValueCollection queryString = HttpUtility.ParseQueryString(string.Empty);

		public CriteriaRouteFormatter WithOffset(string offset)
		{
			return this.With("offset", offset);
		}

		public CriteriaRouteFormatter WithSize(string size)
		{
			return this.With("size", size);
		}

		public CriteriaRouteFormatter WithCalculateTotalCount(bool calculateTotalCount)
		{
			return this.With("calculateTotalCount", calculateTotalCount ? "true" : null);
		}

		public CriteriaRouteFormatter WithSort(string sort)
		{
			return this.With("sort", sort);
		}

		public CriteriaRouteFormatter WithExtensionType(string extensionType)
		{
			return this.With("extensionType", extensionType);
		}

		public CriteriaRouteFormatter WithExtensionFilter(string extensionFilter)
		{
			return this.With("extensionFilter", extensionFilter);
		}

		public CriteriaRouteFormatter WithIncludeSubclasses(bool includeSubclasses)
		{
			return this.With("includeSubclasses", includeSubclasses ? "true" : null);
		}

		private CriteriaRouteFormatter With(string key, string value)
		{
			if (!string.IsNullOrWhiteSpace(value))
			{
				this.queryString[key] = value;
			}

			return this;
		}
	}
}
