// Stand-in for EntityFramework.Extended (namespace EntityFramework.Extensions; the package is not
// served): only IQueryable<T>.Update(Expression<Func<T,T>>) and IQueryable<T>.Delete(), which
// DbContextWrapper calls on queries of a DbContext. The original issues one set-based SQL
// statement; this stand-in loads the matched entities through the query's own context, applies
// the change (or deletes them) and saves that context at once.
using System;
using System.Data.Entity.Core.Objects;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace EntityFramework.Extensions
{
	public static class BatchExtensions
	{
		/// <summary>
		/// Sets on every entity the query matches the members assigned in
		/// <paramref name="updateExpression"/> (<c>x => new T { A = …x… }</c>); returns the count.
		/// </summary>
		public static int Update<T>(this IQueryable<T> query, Expression<Func<T, T>> updateExpression) where T : class
		{
			if (!(updateExpression.Body is MemberInitExpression init))
			{
				throw new ArgumentException("Ожидается выражение вида x => new T { … }", nameof(updateExpression));
			}

			var objectQuery = ToObjectQuery(query);
			var setters = init.Bindings.Cast<MemberAssignment>()
				.Select(b => new
				{
					Property = (PropertyInfo)b.Member,
					Value = Expression.Lambda<Func<T, object>>(Expression.Convert(b.Expression, typeof(object)), updateExpression.Parameters).Compile()
				})
				.ToList();

			var items = objectQuery.ToList();
			foreach (var item in items)
			{
				// all new values are computed from the entity as it was before the update
				var values = setters.Select(s => s.Value(item)).ToList();
				for (var i = 0; i < setters.Count; i++)
				{
					setters[i].Property.SetValue(item, values[i]);
				}
			}

			objectQuery.Context.SaveChanges();
			return items.Count;
		}

		/// <summary>
		/// Deletes every entity the query matches; returns the count.
		/// </summary>
		public static int Delete<T>(this IQueryable<T> query) where T : class
		{
			var objectQuery = ToObjectQuery(query);
			var items = objectQuery.ToList();
			foreach (var item in items)
			{
				objectQuery.Context.DeleteObject(item);
			}

			objectQuery.Context.SaveChanges();
			return items.Count;
		}

		private static ObjectQuery<T> ToObjectQuery<T>(IQueryable<T> query)
		{
			if (query is ObjectQuery<T> objectQuery)
			{
				return objectQuery;
			}

			// DbQuery<T>/DbSet<T> keep their ObjectQuery in the internal InternalQuery.ObjectQuery
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
			var internalQuery = query.GetType().GetProperty("InternalQuery", flags)?.GetValue(query);
			var result = internalQuery?.GetType().GetProperty("ObjectQuery", flags)?.GetValue(internalQuery) as ObjectQuery<T>;
			return result ?? throw new ArgumentException("Запрос не относится к DbContext или ObjectContext Entity Framework", nameof(query));
		}
	}
}
