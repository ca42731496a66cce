/*
 * Gives each call its own new context of type T and passes it to the action. The context is
 * disposed once the action, or its awaited task, finishes, so no context outlives one call.
 */
using System;
using System.Data.Entity;
using System.Threading.Tasks;

namespace Scanner.Engine.DbWrappers
{
    public class DbContextWrapper<T> where T : DbContext, new()
    {
        public void Execute(Action<T> action)
        {
            using (var dbContext = new T())
            {
                // Only this overload initializes the database. With force false, the registered
                // initializer runs only if it has not yet run for this context type.
                dbContext.Database.Initialize(force: false);
                action.Invoke(dbContext);
            }
        }

        public TResult Execute<TResult>(Func<T, TResult> action)
        {
            using (var dbContext = new T())
            {
                return action.Invoke(dbContext);
            }
        }

        public async Task ExecuteAsync(Func<T, Task> action)
        {
            using (var dbContext = new T())
            {
                await action.Invoke(dbContext);
            }
        }

        public async Task<TResult> ExecuteAsync<TResult>(Func<T, Task<TResult>> action)
        {
            using (var dbContext = new T())
            {
                return await action.Invoke(dbContext);
            }
        }
    }
}
