using EntityFramework.Extensions;
using EntityFramework.Utilities;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.SqlServerCe;
using System.Linq;
using System.Linq.Expressions;

namespace DbContextWrapper
{
    /// <summary>
    /// Bulk helpers that report success as a bool and swallow every exception, so a false result
    /// carries no cause; callers must check it.
    /// </summary>
    public static class ContextExtensions
    {
        /// <summary>
        /// Metodo para hacer insercion de colecciones
        /// </summary>
        /// <typeparam name="U"></typeparam>
        /// <param name="ctx"></param>
        /// <param name="entity"></param>
        /// <param name="chunkSize"></param>
        /// <returns></returns>
        public static bool InsertCollection<U>(this DbContext ctx, IEnumerable<U> entity, int chunkSize = 500) where U : class
        {
            try
            {
                // SQL Server Compact takes the change-tracker path instead of the batch library,
                // so rows are only written when the context is saved.
                if (ctx.Database.Connection is SqlCeConnection)
                {
                    ctx.Set<U>().AddRange(entity);
                    // The save completes before this method returns, so any failure reaches the
                    // catch below.
                    ctx.SaveChanges();
                }
                else
                {
                    // The batch insert writes directly to the database, bypassing the change
                    // tracker and any later SaveChanges; chunkSize is not passed on.
                    EFBatchOperation.For(ctx, ctx.Set<U>()).InsertAll(entity);
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Metodo para actualizar un valor
        /// </summary>
        /// <typeparam name="U"></typeparam>
        /// <param name="ctx"></param>
        /// <param name="predicate"></param>
        /// <param name="ext"></param>
        /// <returns></returns>
        public static bool UpdateCollection<U>(this DbContext ctx, Expression<Func<U, bool>> predicate,
            Expression<Func<U, U>> ext) where U : class
        {
            try
            {
                // The update is translated into a single set-based statement and runs immediately,
                // without loading or tracking the matched rows.
                ctx.Set<U>().Where(predicate).Update(ext);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Metodo para actualizar un valor
        /// </summary>
        /// <typeparam name="U"></typeparam>
        /// <param name="ctx"></param>
        /// <param name="items"></param>
        /// <param name="ext"></param>
        /// <returns></returns>
        public static bool UpdateCollection<U>(this DbContext ctx, IQueryable<U> items,
            Expression<Func<U, U>> ext) where U : class
        {
            try
            {
                items.Update(ext);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Metodo para actualizar una coleccion
        /// </summary>
        /// <typeparam name="U"></typeparam>
        /// <param name="ctx"></param>
        /// <param name="entity"></param>
        /// <param name="updateSpecification"></param>
        /// <returns></returns>
        public static bool UpdateCollection<U>(this DbContext ctx, IEnumerable<U> entity, Action<UpdateSpecification<U>> updateSpecification) where U : class
        {
            try
            {
                // Only the properties chosen by the specification are written for each item; the
                // context's tracked state is not touched.
                EFBatchOperation.For(ctx, ctx.Set<U>()).UpdateAll(entity, updateSpecification);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Metodo para eliminar un valor
        /// </summary>
        /// <typeparam name="U"></typeparam>
        /// <param name="ctx"></param>
        /// <param name="predicate"></param>
        /// <returns></returns>
        public static bool DeleteCollection<U>(this DbContext ctx, Expression<Func<U, bool>> predicate) where U : class
        {
            try
            {
                // On SQL Server Compact the matching rows are loaded and marked for removal, so
                // nothing is deleted until the caller saves the context.
                if (ctx.Database.Connection is SqlCeConnection)
                {
                    var p = ctx.Set<U>().Where(predicate).ToArray();
                    ctx.Set<U>().RemoveRange(p);
                    return true;
                }
                // The batch delete runs at once as a single statement, independent of SaveChanges
                // and any pending tracked changes.
                EFBatchOperation.For(ctx, ctx.Set<U>()).Where(predicate).Delete();
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Metodo para eliminar un valor
        /// </summary>
        /// <typeparam name="U"></typeparam>
        /// <param name="ctx"></param>
        /// <param name="query"></param>
        /// <returns></returns>
        public static bool DeleteCollection<U>(this DbContext ctx, IQueryable<U> query) where U : class
        {
            try
            {
                if (ctx.Database.Connection is SqlCeConnection)
                {
                    // Materializing the query first is needed because RemoveRange needs entity
                    // instances, not a query.
                    var p = query.ToArray();
                    ctx.Set<U>().RemoveRange(p);
                    return true;
                }

                query.Delete();
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Metodo para eliminar un valor
        /// </summary>
        /// <typeparam name="U"></typeparam>
        /// <param name="ctx"></param>
        /// <param name="entity"></param>
        /// <returns></returns>
        public static bool DeleteCollection<U>(this DbContext ctx, IEnumerable<U> entity) where U : class
        {
            try
            {
                // Only marks the entities as deleted; they must be attached or tracked by this
                // context, and removal happens on SaveChanges.
                ctx.Set<U>().RemoveRange(entity);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }
    }

}
