/*
 * Up drops the Exam table's hasImpairments column that addHasImpairmentsField added; Down restores
 * it as a required boolean.
 */
namespace Evvetia.Print.Datasource.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class fixRemoveCrimeaField : DbMigration
    {
        public override void Up()
        {
            DropColumn("dbo.Exam", "hasImpairments");
        }
        
        public override void Down()
        {
            AddColumn("dbo.Exam", "hasImpairments", c => c.Boolean(nullable: false));
        }
    }
}
