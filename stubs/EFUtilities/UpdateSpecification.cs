// Stand-in for EFUtilities' UpdateSpecification<T> (see EFBatchOperation.cs): the columns that
// UpdateAll writes, chosen with ColumnsToUpdate(x => x.A, x => x.B).
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace EntityFramework.Utilities
{
	public class UpdateSpecification<T>
	{
		internal List<string> Properties { get; } = new List<string>();

		public UpdateSpecification<T> ColumnsToUpdate(params Expression<Func<T, object>>[] properties)
		{
			foreach (var property in properties)
			{
				var body = property.Body is UnaryExpression unary ? unary.Operand : property.Body;
				Properties.Add(((MemberExpression)body).Member.Name);
			}

			return this;
		}
	}
}
