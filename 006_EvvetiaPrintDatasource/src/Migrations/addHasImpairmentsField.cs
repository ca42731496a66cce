/*
 * Adds a required boolean hasImpairments column to the Exam table on Up; Down drops that column
 * again.
 */
namespace Evvetia.Print.Datasource.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class addHasImpairmentsField : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.Exam", "hasImpairments", c => c.Boolean(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.Exam", "hasImpairments");
        }
    }
}
