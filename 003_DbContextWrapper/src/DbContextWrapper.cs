using Evvetia.Common.Infrastructure;
using System;
using System.Data.Entity;
using System.Threading.Tasks;

namespace DbContextWrapper
{
    /// <summary>
    /// Each call creates, uses and disposes its own context, so tracked entities never outlive one
    /// unit of work.
    /// </summary>
    public class DbContextWrapper<T> : IDbContextWrapper<T> where T : DbContext
    {
        private readonly string _connection;
        private readonly ILogger _logger;

        public DbContextWrapper(ILogger logger)
        {
            _logger = logger;
        }

        public DbContextWrapper(string connection, ILogger logger)
        {
            _connection = connection;
            _logger = logger;
        }

        protected T Context()
        {
            // Without a connection string the context's parameterless constructor is used;
            // otherwise T must have a public constructor taking a single string.
            return _connection == null ? (T)Activator.CreateInstance(typeof(T)) : (T)Activator.CreateInstance(typeof(T), _connection);
        }

        /// <summary>
        /// Ejecuta el contexto de la base de datos
        /// </summary>
        /// <param name="action">Accion que va a realizar la base de datos</param>
        public virtual void Execute(Action<T> action)
        {
            using (var db = Context())
            {
                try
                {
                    action.Invoke(db);
                    // Changes made by the action are saved only if it returns without throwing.
                    db?.SaveChanges();
                }
                catch (Exception e)
                {
                    // The error is logged and swallowed, so the caller cannot tell a failed unit
                    // of work from a successful one.
                    _logger.Error(e, true);
                }
            }
        }

        /// <summary>
        /// Ejecuta el contexto de la base de datos usando transacciones
        /// </summary>
        /// <param name="action">Accion que va a realizar la base de datos</param>
        public virtual void ExecuteTransaction(Action<T> action)
        {
            using (var db = Context())
            {
                using (var transaction = db.Database.BeginTransaction())
                {
                    try
                    {
                        action.Invoke(db);
                        db?.SaveChanges();
                        // Commit comes after SaveChanges so that writes issued directly by the
                        // action and the tracked changes succeed or fail together.
                        transaction.Commit();
                    }
                    catch (Exception e)
                    {
                        _logger.Error(e, true);
                        // Rollback runs after logging; if it throws, that exception escapes and is
                        // not logged here.
                        transaction.Rollback();
                    }
                }
            }
        }

        /// <summary>
        /// Ejecuta el contexto de la base de datos usando transacciones
        /// </summary>
        /// <typeparam name="TResult">Resultados de la transaccion</typeparam>
        /// <param name="action">Accion que va a realizar la base de datos</param>
        public virtual TResult ExecuteTransaction<TResult>(Func<T, TResult> action)
        {
            using (var db = Context())
            {
                using (var transaction = db.Database.BeginTransaction())
                {
                    try
                    {
                        var result = action.Invoke(db);
                        db?.SaveChanges();
                        transaction.Commit();
                        return result;
                    }
                    catch (Exception e)
                    {
                        _logger.Error(e, true);
                        transaction.Rollback();
                        // On failure the caller gets default(TResult), which for a value type
                        // cannot be told apart from a real zero or false result.
                        return default(TResult);
                    }
                }
            }
        }

        /// <summary>
        /// Ejecuta el contexto de la base de datos usando transacciones
        /// </summary>
        /// <typeparam name="TResult">Resultados de la transaccion</typeparam>
        /// <param name="action">Accion que va a realizar la base de datos</param>
        public virtual TResult ExecuteTransaction<TResult>(Func<T, DbContextTransaction, TResult> action)
        {
            using (var db = Context())
            {
                using (var transaction = db.Database.BeginTransaction())
                {
                    try
                    {
                        // The action receives the open transaction, but it is still committed here
                        // after SaveChanges, so the action must not commit or dispose it.
                        var result = action.Invoke(db, transaction);
                        db?.SaveChanges();
                        transaction.Commit();
                        return result;
                    }
                    catch (Exception e)
                    {
                        _logger.Error(e, true);
                        transaction.Rollback();
                        return default(TResult);
                    }
                }
            }
        }

        /// <summary>
        /// Ejecuta el contexto de la base de datos
        /// </summary>
        /// <typeparam name="TResult">Resultados de la transaccion</typeparam>
        /// <param name="action">Accion que va a realizar la base de datos</param>
        public virtual TResult Execute<TResult>(Func<T, TResult> action)
        {
            using (var db = Context())
            {
                try
                {
                    var result = action.Invoke(db);
                    db?.SaveChanges();
                    return result;
                }
                catch (Exception e)
                {
                    _logger.Error(e, true);
                    // Errors are swallowed; a null or default result is the only sign of failure.
                    return default(TResult);
                }
            }
        }


        /// <summary>
        /// Ejecuta el contexto de la base de datos
        /// </summary>
        /// <param name="action">Accion que va a realizar la base de datos</param>
        public virtual async Task ExecuteAsync(Func<T, Task> action)
        {
            using (var db = Context())
            {
                try
                {
                    await action.Invoke(db);
                    // If the action's task faults, SaveChangesAsync is skipped and the error is
                    // only logged.
                    await db.SaveChangesAsync();
                }
                catch (Exception e)
                {
                    _logger.Error(e, true);
                }
            }
        }

        /// <summary>
        /// Ejecuta el contexto de la base de datos
        /// </summary>
        /// <param name="action">Accion que va a realizar la base de datos</param>
        public virtual async Task<TResult> ExecuteResultAsync<TResult>(Func<T, Task<TResult>> action)
        {
            using (var db = Context())
            {
                try
                {
                    var result = await action.Invoke(db);
                    await db.SaveChangesAsync();
                    return result;
                }
                catch (Exception e)
                {
                    _logger.Error(e, true);
                    // Unlike the other methods this one logs and then rethrows, so callers must
                    // handle the failure themselves.
                    throw;
                }
            }
        }

        /// <summary>
        /// Inicializar choro choro del contexto
        /// </summary>
        public void Activated()
        {
            using (var ctx = Context())
            {
                // Passing true forces the database initializer to run even if it has already run
                // for this context type in this process.
                ctx.Database.Initialize(true);
            }
        }
    }
}
