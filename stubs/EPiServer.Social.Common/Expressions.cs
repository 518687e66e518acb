/*
 * Stand-in for the Common library's field, sort and filter expressions. FieldExpressionBuilder
 * turns a property lambda into the dotted path of that property; SortField and SortInfo name a
 * field to sort on and its direction; FilterExpression asks that a field of the extension data
 * equals a value.
 */
using System;
using System.Linq.Expressions;

namespace EPiServer.Social.Common
{
	public class FieldExpression
	{
		public FieldExpression(string path)
		{
			this.Path = path;
		}

		public string Path { get; private set; }
	}

	public static class FieldExpressionBuilder<T>
	{
		public static FieldExpression Create<TField>(Expression<Func<T, TField>> field)
		{
			Expression body = field.Body;
			if (body is UnaryExpression unary)
			{
				body = unary.Operand;
			}

			string path = null;
			while (body is MemberExpression member)
			{
				path = path == null ? member.Member.Name : member.Member.Name + "." + path;
				body = member.Expression;
			}

			if (path == null)
			{
				throw new ArgumentException("The expression must name a property.", "field");
			}

			return new FieldExpression(path);
		}
	}

	public class SortField
	{
		public SortField(FieldExpression field)
		{
			this.Field = field;
		}

		public FieldExpression Field { get; private set; }
	}

	public class SortInfo
	{
		public SortInfo(SortField field, bool ascending)
		{
			this.Field = field;
			this.Ascending = ascending;
		}

		public SortField Field { get; private set; }

		public bool Ascending { get; private set; }
	}

	public class FilterExpression
	{
		public FilterExpression(FieldExpression field, object value)
		{
			this.Field = field;
			this.Value = value;
		}

		public FieldExpression Field { get; private set; }

		public object Value { get; private set; }
	}
}
