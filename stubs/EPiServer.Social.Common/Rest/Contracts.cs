/*
 * Stand-in for the Common library's REST contracts: the paged and error bodies the service
 * answers with, and the shapes in which extension data and extension filters travel.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace EPiServer.Social.Common.Rest.Contracts
{
	public class PagedResponse<T>
	{
		public List<T> Results { get; set; }

		public int TotalCount { get; set; }

		public bool HasMore { get; set; }
	}

	public class ErrorResponse
	{
		public string Code { get; set; }

		public string Message { get; set; }
	}

	public class ExtensionRequest
	{
		public string Type { get; set; }

		public JToken Data { get; set; }
	}

	public class ExtensionResponse
	{
		public string Type { get; set; }

		public JToken Data { get; set; }
	}

	public class FilterExpressionRequest
	{
		public string Field { get; set; }

		public JToken Value { get; set; }
	}
}
