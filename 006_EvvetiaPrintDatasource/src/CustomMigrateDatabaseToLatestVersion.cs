/*
 * Database initializer that migrates EFDbContext to the latest migration defined by Configuration,
 * adding nothing to the base behaviour.
 */
using System.Data.Entity;
using Evvetia.Print.Datasource.Migrations;

namespace Evvetia.Print.Datasource
{
    public class CustomMigrateDatabaseToLatestVersion : MigrateDatabaseToLatestVersion<EFDbContext, Configuration>
    {
        public override void InitializeDatabase(EFDbContext context)
        {
            base.InitializeDatabase(context);
        }
    }
}
