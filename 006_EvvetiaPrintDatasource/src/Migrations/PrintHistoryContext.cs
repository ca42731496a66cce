using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Migrations.History;
using MySql.Data.Entity;

namespace Evvetia.Print.Datasource.Migrations
{
    /// <summary>
    /// Migration history table of the print database on MariaDB. Its text columns are kept out of
    /// MariaDB's national character set (utf8mb3), which MySql.Data 6.9 cannot read back.
    /// </summary>
    public class PrintHistoryContext : MySqlHistoryContext
    {
        public PrintHistoryContext(DbConnection existingConnection, string defaultSchema)
            : base(existingConnection, defaultSchema)
        {
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);
            modelBuilder.Entity<HistoryRow>().Property(h => h.MigrationId).IsUnicode(false);
            modelBuilder.Entity<HistoryRow>().Property(h => h.ContextKey).IsUnicode(false);
            modelBuilder.Entity<HistoryRow>().Property(h => h.ProductVersion).IsUnicode(false);
        }
    }
}
