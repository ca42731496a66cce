/*
 * Wraps EFDbContext for the print data and passes the logger to the base wrapper; GetDbName runs
 * through Execute and returns the connection's database name.
 */
using DbContextWrapper;
using Evvetia.Common.Infrastructure;

namespace Evvetia.Print.Datasource.DbContext
{
    /// <summary>
    /// Содержит контекст EFDbContext данных типографии
    /// </summary>
    public class PrintDbWrapper : DbContextWrapper<EFDbContext>
    {
        public PrintDbWrapper(ILogger logger) : base(logger)
        {
        }

        public string GetDbName()
        {
            return Execute(c => c.Database.Connection.Database);
        }
    }
}
