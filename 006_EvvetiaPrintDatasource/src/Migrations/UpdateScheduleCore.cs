using System.CodeDom.Compiler;
using System.Data.Entity.Infrastructure.Annotations;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Data.Entity.Migrations.Model;
using System.Resources;
namespace Evvetia.Print.Datasource.Migrations
{
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed class UpdateScheduleCore : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(UpdateScheduleCore));
        
        string IMigrationMetadata.Id
        {
            get { return "202111212037361_UpdateScheduleCore"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        public override void Up()
        {
            RenameColumn("dbo.Subjects", "TechnologyCode", "BlankSetType");
            AddColumn("dbo.Subjects", "SubjectType", c => c.Int(nullable: false));
            AddColumn("dbo.SelectedCspContainers", "ProviderNumber", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
            RenameColumn("dbo.Subjects", "BlankSetType", "TechnologyCode");
            DropColumn("dbo.Subjects", "SubjectType");
            DropColumn("dbo.SelectedCspContainers", "ProviderNumber");
        }
    }
}
