/*
 * Stand-in for the Common library's REST adapters. Extension data travels as JSON with the full
 * name of its runtime type; an extension filter travels as a JSON object of field and value; a
 * sort order travels as "field asc" or "field desc" items joined by commas.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EPiServer.Social.Common.Rest.Contracts;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace EPiServer.Social.Common.Rest
{
	public class ExtensionRequestAdapter
	{
		public ExtensionRequest AdaptToExtensionRequest<TExtension>(TExtension extension)
		{
			return new ExtensionRequest
			{
				Type = extension.GetType().FullName,
				Data = JToken.FromObject(extension)
			};
		}

		public string AdaptToExtensionType<TExtension>()
		{
			return typeof(TExtension).FullName;
		}
	}

	public class ExtensionResponseAdapter
	{
		public TExtension AdaptFromExtensionResponse<TExtension>(ExtensionResponse extensionResponse)
		{
			return extensionResponse.Data.ToObject<TExtension>();
		}
	}

	public class FilterExpressionAdapter
	{
		public FilterExpressionRequest Adapt(FilterExpression filterExpression)
		{
			return new FilterExpressionRequest
			{
				Field = filterExpression.Field.Path,
				Value = filterExpression.Value == null ? JValue.CreateNull() : JToken.FromObject(filterExpression.Value)
			};
		}

		public string Adapt(FilterExpressionRequest filterExpressionRequest)
		{
			return JsonConvert.SerializeObject(filterExpressionRequest);
		}
	}

	public class SortInfoAdapter
	{
		private readonly Dictionary<SortField, string> sortFields;

		public SortInfoAdapter(Dictionary<SortField, string> sortFields)
		{
			this.sortFields = sortFields;
		}

		public string Adapt(IEnumerable<SortInfo> orderBy)
		{
			return string.Join(",", orderBy.Select(this.Adapt));
		}

		private string Adapt(SortInfo sortInfo)
		{
			string field;
			if (!this.sortFields.TryGetValue(sortInfo.Field, out field))
			{
				throw new ArgumentException("The sort field " + sortInfo.Field.Field.Path + " is not supported.");
			}

			return field + (sortInfo.Ascending ? " asc" : " desc");
		}
	}
}
