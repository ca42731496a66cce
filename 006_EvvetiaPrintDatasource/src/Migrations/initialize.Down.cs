/*
 * Undoes the initial database schema through Entity Framework code-first migrations. Down removes
 * foreign keys first, then the indexes on those key columns, then the tables. The explicit
 * interface properties give Entity Framework the migration's identity and its stored model
 * snapshot.
 */
namespace Evvetia.Print.Datasource.Migrations
{
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed partial class initialize : DbMigration, IMigrationMetadata
    {
        /// <summary>
        /// The resources are found by this class's type, so the embedded resource file must carry
        /// the same full name as the class.
        /// </summary>
        private readonly ResourceManager Resources = new ResourceManager(typeof(initialize));
        
        public override void Down()
        {
            // Constraints go first because a table cannot be dropped while another table's foreign
            // key still points at it; dbo.ExamInfoes alone is referenced by eight of these keys.
            DropForeignKey("dbo.LoggerLournals", "CurrentExamKey", "dbo.ExamInfoes");
            DropForeignKey("dbo.AuditoriumInfoes", "ExamInfoId", "dbo.ExamInfoes");
            DropForeignKey("dbo.SymmetricKeyContainers", "ExamInfoId", "dbo.ExamInfoes");
            DropForeignKey("dbo.SelectedCspContainers", "ExamInfoId", "dbo.ExamInfoes");
            DropForeignKey("dbo.PrintDocumentInfoes", "PrintedDocument_Key", "dbo.PrintedDocuments");
            DropForeignKey("dbo.PrintDocumentInfoes", "PackageId", "dbo.Packages");
            DropForeignKey("dbo.PrintedDocuments", "ExamInfoId", "dbo.ExamInfoes");
            DropForeignKey("dbo.Packages", "ExamInfoId", "dbo.ExamInfoes");
            DropForeignKey("dbo.EvvetiaProtokolDatas", "ExamInfoId", "dbo.ExamInfoes");
            DropForeignKey("dbo.PackageItemReports", "EvvetiaProtocolDataKey", "dbo.EvvetiaProtokolDatas");
            DropForeignKey("dbo.PrintedEvvetiaItemReports", "EvvetiaProtocolDataKey", "dbo.EvvetiaProtokolDatas");
            DropForeignKey("dbo.FullPackages", "ExamInfoId", "dbo.ExamInfoes");
            // These indexes sit on the foreign-key columns just released, so they are removed
            // before their tables.
            DropIndex("dbo.LoggerLournals", new[] { "CurrentExamKey" });
            DropIndex("dbo.SymmetricKeyContainers", new[] { "ExamInfoId" });
            DropIndex("dbo.SelectedCspContainers", new[] { "ExamInfoId" });
            DropIndex("dbo.PrintDocumentInfoes", new[] { "PackageId" });
            DropIndex("dbo.PrintDocumentInfoes", new[] { "PrintedDocument_Key" });
            DropIndex("dbo.PrintedDocuments", new[] { "ExamInfoId" });
            DropIndex("dbo.Packages", new[] { "ExamInfoId" });
            DropIndex("dbo.PackageItemReports", new[] { "EvvetiaProtocolDataKey" });
            DropIndex("dbo.PrintedEvvetiaItemReports", new[] { "EvvetiaProtocolDataKey" });
            DropIndex("dbo.EvvetiaProtokolDatas", new[] { "ExamInfoId" });
            DropIndex("dbo.FullPackages", new[] { "ExamInfoId" });
            DropIndex("dbo.AuditoriumInfoes", new[] { "ExamInfoId" });
            // By now no constraint from this migration remains, so tables can drop; dbo.ExamInfoes
            // still goes after every table that referenced it.
            DropTable("dbo.Waves");
            DropTable("dbo.TokenOgeInfoes");
            DropTable("dbo.Subjects");
            DropTable("dbo.StationInfoes");
            DropTable("dbo.Regions");
            DropTable("dbo.LoggerLournals");
            DropTable("dbo.Exams");
            DropTable("dbo.SymmetricKeyContainers");
            DropTable("dbo.SelectedCspContainers");
            DropTable("dbo.PrintDocumentInfoes");
            DropTable("dbo.PrintedDocuments");
            DropTable("dbo.Packages");
            DropTable("dbo.PackageItemReports");
            DropTable("dbo.PrintedEvvetiaItemReports");
            DropTable("dbo.EvvetiaProtokolDatas");
            DropTable("dbo.FullPackages");
            DropTable("dbo.ExamInfoes");
            DropTable("dbo.AuditoriumInfoes");
            DropTable("dbo.AdditionalPrintInfoes");
        }
        
        /// <summary>
        /// This identifier is what Entity Framework records in its migration history table, so
        /// changing it makes the migration look unapplied.
        /// </summary>
        string IMigrationMetadata.Id
        {
            get { return "202110051015515_initialize"; }
        }
        
        string IMigrationMetadata.Source
        {
            // Null means no source model snapshot is stored for this migration.
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            // The target is the serialized model snapshot Entity Framework compares with the
            // current model to detect pending changes.
            get { return Resources.GetString("Target"); }
        }
    }
}
