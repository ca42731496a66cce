// Stand-in for EFUtilities (namespace EntityFramework.Utilities; the package is not served):
// only EFBatchOperation.For(ctx, set) with InsertAll, UpdateAll(items, UpdateSpecification) and
// Where(predicate).Delete(), as DbContextWrapper calls them. The original writes with bulk SQL
// outside the change tracker; this stand-in writes through the given context and saves it at
// once, then detaches the inserted/updated entities so the context does not keep tracking them.
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Linq.Expressions;

namespace EntityFramework.Utilities
{
	public static class EFBatchOperation
	{
		public static IEFBatchOperationBase<TContext, T> For<TContext, T>(TContext context, IDbSet<T> set)
			where TContext : DbContext
			where T : class
		{
			return new EFBatchOperation<TContext, T>(context, set);
		}
	}

	public interface IEFBatchOperationBase<TContext, T> where T : class
	{
		void InsertAll<TEntity>(IEnumerable<TEntity> items) where TEntity : class, T;

		void UpdateAll<TEntity>(IEnumerable<TEntity> items, Action<UpdateSpecification<TEntity>> updateSpecification) where TEntity : class, T;

		IEFBatchOperationFiltered<TContext, T> Where(Expression<Func<T, bool>> predicate);
	}

	public interface IEFBatchOperationFiltered<TContext, T>
	{
		int Delete();
	}

	public class EFBatchOperation<TContext, T> : IEFBatchOperationBase<TContext, T>, IEFBatchOperationFiltered<TContext, T>
		where TContext : DbContext
		where T : class
	{
		private readonly TContext _context;
		private readonly IDbSet<T> _set;
		private Expression<Func<T, bool>> _predicate;

		public EFBatchOperation(TContext context, IDbSet<T> set)
		{
			_context = context;
			_set = set;
		}

		public void InsertAll<TEntity>(IEnumerable<TEntity> items) where TEntity : class, T
		{
			var list = items.ToList();
			foreach (var item in list)
			{
				_context.Entry(item).State = EntityState.Added;
			}

			_context.SaveChanges();
			Detach(list);
		}

		public void UpdateAll<TEntity>(IEnumerable<TEntity> items, Action<UpdateSpecification<TEntity>> updateSpecification) where TEntity : class, T
		{
			var specification = new UpdateSpecification<TEntity>();
			updateSpecification(specification);
			if (specification.Properties.Count == 0)
			{
				throw new InvalidOperationException("Не заданы столбцы для обновления (ColumnsToUpdate)");
			}

			var list = items.ToList();
			foreach (var item in list)
			{
				var entry = _context.Entry(item);
				if (entry.State == EntityState.Detached)
				{
					_set.Attach(item);
				}

				foreach (var property in specification.Properties)
				{
					entry.Property(property).IsModified = true;
				}
			}

			_context.SaveChanges();
			Detach(list);
		}

		public IEFBatchOperationFiltered<TContext, T> Where(Expression<Func<T, bool>> predicate)
		{
			_predicate = predicate;
			return this;
		}

		public int Delete()
		{
			// EFUtilities deletes with a single SQL DELETE and loads no rows. This stub loads
			// every matching row first, and its SaveChanges also commits any other change pending
			// in the context.
			var items = _set.Where(_predicate).ToList();
			foreach (var item in items)
			{
				_set.Remove(item);
			}

			_context.SaveChanges();
			return items.Count;
		}

		private void Detach<TEntity>(IEnumerable<TEntity> items) where TEntity : class
		{
			foreach (var item in items)
			{
				_context.Entry(item).State = EntityState.Detached;
			}
		}
	}
}
