/*
 * Defines an Entity Framework 6 code-based migration that builds the whole print and report schema
 * in one step and can remove it again. Up creates nineteen tables in the dbo schema: printers,
 * report definitions and their files, report templates with their parameters, categories and
 * printer bindings, print history, and queue, job, log and schedule tables. Several tables also
 * have a companion table whose key begins with CreateDate. Tables refer to each other only through
 * plain Guid columns such as TemplateUid or HistoryUid, and no foreign keys or indexes are
 * declared, so the schema does not check those links. Down drops the same nineteen tables in
 * exactly the reverse order, so both methods must change together when a table is added or
 * removed.
 */
namespace Evvetia.Print.Datasource.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public sealed partial class initialize : DbMigration
    {
        /// <summary>
        /// Runs when this migration is applied. Each CreateTable call gets a lambda that builds an
        /// anonymous type; its property names become column names, and the chained PrimaryKey picks
        /// the key column or columns from it. A column with nullable: false becomes NOT NULL. A
        /// String or Binary column with no maxLength has no length limit, which on SQL Server maps
        /// to nvarchar(max) or varbinary(max).
        /// </summary>
        public override void Up()
        {
            // Every column here is required, including Description, so an insert that leaves Name,
            // Value or Description null is rejected by the database. Each string is capped at 255
            // characters. Uid is the key, and no identity or default is declared for it, so the
            // writer must supply it.
            CreateTable(
                "dbo.Printer",
                c => new
                    {
                        Uid = c.Guid(nullable: false),
                        Name = c.String(nullable: false, maxLength: 255),
                        Value = c.String(nullable: false, maxLength: 255),
                        Description = c.String(nullable: false, maxLength: 255),
                        CreateDate = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.Uid);
            
            // Has two required Guid columns. Uid is the primary key, while Guid is a separate
            // value that the schema neither indexes nor makes unique. Name and Description may be
            // null, and Description allows up to 4000 characters. File is an optional binary
            // column with no size limit.
            CreateTable(
                "dbo.ReportDefine",
                c => new
                    {
                        Uid = c.Guid(nullable: false),
                        Guid = c.Guid(nullable: false),
                        Name = c.String(maxLength: 255),
                        Description = c.String(maxLength: 4000),
                        File = c.Binary(),
                        CreateDate = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.Uid);
            
            // Keyed by an identity Id, so the database assigns it and inserts must not supply one.
            // Uid is required but is not a key, and nothing here makes it unique. IsSuccess is a
            // nullable Boolean, so a row may hold true, false or no value, while IsHandOverPay is
            // required. The eleven ReserverInt columns and ten ReserverString columns are all
            // optional, with each string capped at 255 characters.
            CreateTable(
                "dbo.ReportHistory",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Uid = c.Guid(nullable: false),
                        TemplateUid = c.Guid(nullable: false),
                        CallName = c.String(maxLength: 255),
                        Sql = c.String(),
                        QueryId = c.Int(nullable: false),
                        PostsId = c.Guid(nullable: false),
                        Name = c.String(maxLength: 255),
                        Description = c.String(maxLength: 4000),
                        File = c.Binary(),
                        PrinterName = c.String(maxLength: 255),
                        PrintCount = c.Int(nullable: false),
                        IsSuccess = c.Boolean(),
                        AssemblyId = c.Int(nullable: false),
                        ErrorMessage = c.String(maxLength: 4000),
                        FunctionName = c.String(maxLength: 255),
                        FunctionInput = c.String(),
                        FunctionOutput = c.String(),
                        MenuItemId = c.Int(nullable: false),
                        CreateDate = c.DateTime(nullable: false),
                        HandOverPayUid = c.Guid(nullable: false),
                        IsHandOverPay = c.Boolean(nullable: false),
                        ReserverInt01 = c.Int(),
                        ReserverInt02 = c.Int(),
                        ReserverInt03 = c.Int(),
                        ReserverInt04 = c.Int(),
                        ReserverInt05 = c.Int(),
                        ReserverInt06 = c.Int(),
                        ReserverInt07 = c.Int(),
                        ReserverInt08 = c.Int(),
                        ReserverInt09 = c.Int(),
                        ReserverInt10 = c.Int(),
                        ReserverInt11 = c.Int(),
                        ReserverString01 = c.String(maxLength: 255),
                        ReserverString02 = c.String(maxLength: 255),
                        ReserverString03 = c.String(maxLength: 255),
                        ReserverString04 = c.String(maxLength: 255),
                        ReserverString05 = c.String(maxLength: 255),
                        ReserverString06 = c.String(maxLength: 255),
                        ReserverString07 = c.String(maxLength: 255),
                        ReserverString08 = c.String(maxLength: 255),
                        ReserverString09 = c.String(maxLength: 255),
                        ReserverString10 = c.String(maxLength: 255),
                    })
                .PrimaryKey(t => t.Id);
            
            // Has the same columns as ReportHistory, with CreateDate moved to the front. Id is not
            // an identity here, so whatever writes a row must supply it, and the key is the pair
            // (CreateDate, Id). One Id can therefore appear more than once: Id 42 stored with two
            // different CreateDate values gives two distinct rows, while the same pair stored
            // twice is rejected as a duplicate key.
            CreateTable(
                "dbo.ReportHistoryBackup",
                c => new
                    {
                        CreateDate = c.DateTime(nullable: false),
                        Id = c.Int(nullable: false),
                        Uid = c.Guid(nullable: false),
                        TemplateUid = c.Guid(nullable: false),
                        CallName = c.String(maxLength: 255),
                        Sql = c.String(),
                        QueryId = c.Int(nullable: false),
                        PostsId = c.Guid(nullable: false),
                        Name = c.String(maxLength: 255),
                        Description = c.String(maxLength: 4000),
                        File = c.Binary(),
                        PrinterName = c.String(maxLength: 255),
                        PrintCount = c.Int(nullable: false),
                        IsSuccess = c.Boolean(),
                        AssemblyId = c.Int(nullable: false),
                        ErrorMessage = c.String(maxLength: 4000),
                        FunctionName = c.String(maxLength: 255),
                        FunctionInput = c.String(),
                        FunctionOutput = c.String(),
                        MenuItemId = c.Int(nullable: false),
                        HandOverPayUid = c.Guid(nullable: false),
                        IsHandOverPay = c.Boolean(nullable: false),
                        ReserverInt01 = c.Int(),
                        ReserverInt02 = c.Int(),
                        ReserverInt03 = c.Int(),
                        ReserverInt04 = c.Int(),
                        ReserverInt05 = c.Int(),
                        ReserverInt06 = c.Int(),
                        ReserverInt07 = c.Int(),
                        ReserverInt08 = c.Int(),
                        ReserverInt09 = c.Int(),
                        ReserverInt10 = c.Int(),
                        ReserverInt11 = c.Int(),
                        ReserverString01 = c.String(maxLength: 255),
                        ReserverString02 = c.String(maxLength: 255),
                        ReserverString03 = c.String(maxLength: 255),
                        ReserverString04 = c.String(maxLength: 255),
                        ReserverString05 = c.String(maxLength: 255),
                        ReserverString06 = c.String(maxLength: 255),
                        ReserverString07 = c.String(maxLength: 255),
                        ReserverString08 = c.String(maxLength: 255),
                        ReserverString09 = c.String(maxLength: 255),
                        ReserverString10 = c.String(maxLength: 255),
                    })
                .PrimaryKey(t => new { t.CreateDate, t.Id });
            
            // Keyed by an identity Id; Uid is a separate required Guid that is not unique by
            // schema. ReportDefineUid is a required Guid with no foreign key behind it. Sql,
            // FunctionInput and FunctionOutput have no length limit. QueryId, PrintCount, IsTest,
            // AssemblyId and MenuItemId are all required, so each insert must give them values.
            CreateTable(
                "dbo.ReportTemplate",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Uid = c.Guid(nullable: false),
                        CallName = c.String(maxLength: 255),
                        ReportName = c.String(maxLength: 255),
                        Sql = c.String(),
                        QueryId = c.Int(nullable: false),
                        ReportDefineUid = c.Guid(nullable: false),
                        Description = c.String(maxLength: 4000),
                        PrinterName = c.String(maxLength: 255),
                        PrintCount = c.Int(nullable: false),
                        IsTest = c.Boolean(nullable: false),
                        AssemblyId = c.Int(nullable: false),
                        FunctionName = c.String(maxLength: 255),
                        FunctionInput = c.String(),
                        FunctionOutput = c.String(),
                        MenuItemId = c.Int(nullable: false),
                        CreateDate = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            // Mirrors ReportTemplate column for column, but Id is not an identity and the key is
            // (CreateDate, Id). Several rows may share one template Id as long as their CreateDate
            // values differ. A column added to ReportTemplate has to be added here separately to
            // keep the two tables in line.
            CreateTable(
                "dbo.ReportTemplateHistory",
                c => new
                    {
                        CreateDate = c.DateTime(nullable: false),
                        Id = c.Int(nullable: false),
                        Uid = c.Guid(nullable: false),
                        CallName = c.String(maxLength: 255),
                        ReportName = c.String(maxLength: 255),
                        Sql = c.String(),
                        QueryId = c.Int(nullable: false),
                        ReportDefineUid = c.Guid(nullable: false),
                        Description = c.String(maxLength: 4000),
                        PrinterName = c.String(maxLength: 255),
                        PrintCount = c.Int(nullable: false),
                        IsTest = c.Boolean(nullable: false),
                        AssemblyId = c.Int(nullable: false),
                        FunctionName = c.String(maxLength: 255),
                        FunctionInput = c.String(),
                        FunctionOutput = c.String(),
                        MenuItemId = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.CreateDate, t.Id });
            
            // TemplateUid is a required Guid with no foreign key. Visible is an Int rather than a
            // Boolean. Index, X, Y, Width, Height and Arrangement are all required integers, so
            // every row must supply each of them. Value, like Name, DataType and Title, is limited
            // to 255 characters.
            CreateTable(
                "dbo.ReportTemplateParameter",
                c => new
                    {
                        Uid = c.Guid(nullable: false),
                        TemplateUid = c.Guid(nullable: false),
                        Name = c.String(maxLength: 255),
                        Value = c.String(maxLength: 255),
                        DataType = c.String(maxLength: 255),
                        Title = c.String(maxLength: 255),
                        Visible = c.Int(nullable: false),
                        Index = c.Int(nullable: false),
                        X = c.Int(nullable: false),
                        Y = c.Int(nullable: false),
                        Width = c.Int(nullable: false),
                        Height = c.Int(nullable: false),
                        Arrangement = c.Int(nullable: false),
                        CreateDate = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.Uid);
            
            // Has the same columns as ReportTemplateParameter, with CreateDate first. The key is
            // (CreateDate, Uid), so one parameter Uid may be stored once for each distinct
            // CreateDate.
            CreateTable(
                "dbo.ReportTemplateParameterHistory",
                c => new
                    {
                        CreateDate = c.DateTime(nullable: false),
                        Uid = c.Guid(nullable: false),
                        TemplateUid = c.Guid(nullable: false),
                        Name = c.String(maxLength: 255),
                        Value = c.String(maxLength: 255),
                        DataType = c.String(maxLength: 255),
                        Title = c.String(maxLength: 255),
                        Visible = c.Int(nullable: false),
                        Index = c.Int(nullable: false),
                        X = c.Int(nullable: false),
                        Y = c.Int(nullable: false),
                        Width = c.Int(nullable: false),
                        Height = c.Int(nullable: false),
                        Arrangement = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.CreateDate, t.Uid });
            
            // Keeps file bytes in their own table, tied to other data only through the required
            // HistoryUid Guid. File has no size limit and may be null, and nothing stops several
            // rows from sharing one HistoryUid.
            CreateTable(
                "dbo.ReportHistoryFile",
                c => new
                    {
                        Uid = c.Guid(nullable: false),
                        HistoryUid = c.Guid(nullable: false),
                        File = c.Binary(),
                        CreateDate = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.Uid);
            
            // Companion of ReportHistoryFile keyed by (CreateDate, Uid), so the same Uid can be
            // stored again under a different CreateDate without a key clash.
            CreateTable(
                "dbo.ReportHistoryFileBackup",
                c => new
                    {
                        CreateDate = c.DateTime(nullable: false),
                        Uid = c.Guid(nullable: false),
                        HistoryUid = c.Guid(nullable: false),
                        File = c.Binary(),
                    })
                .PrimaryKey(t => new { t.CreateDate, t.Uid });
            
            // Ties printers to a template through TemplateUid. IsDefault and IsEnabled are
            // required flags, but nothing in the schema limits a template to a single default row.
            // PrinterName, PaperName and Description have no length limit here, unlike the
            // 255-character PrinterName columns in the template and history tables.
            CreateTable(
                "dbo.ReportPrinter",
                c => new
                    {
                        Uid = c.Guid(nullable: false),
                        TemplateUid = c.Guid(nullable: false),
                        IsDefault = c.Boolean(nullable: false),
                        IsEnabled = c.Boolean(nullable: false),
                        PrinterName = c.String(),
                        PaperName = c.String(),
                        Description = c.String(),
                        CreateDate = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.Uid);
            
            // ParentUid is a required Guid, so each category row, including any at the top of a
            // tree, must carry some Guid value; there is no self-referencing foreign key. Name,
            // Code and Description are optional and have no length limit, and nothing makes Code
            // unique.
            CreateTable(
                "dbo.ReportCategory",
                c => new
                    {
                        Uid = c.Guid(nullable: false),
                        ParentUid = c.Guid(nullable: false),
                        Name = c.String(),
                        Code = c.String(),
                        Description = c.String(),
                        CreateDate = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.Uid);
            
            // Keyed by an identity Id. Copies, Status, Priority and RetryCount are required
            // integers with no check constraints, so any int value is accepted, including negative
            // ones, and the schema records nothing about what each value means.
            CreateTable(
                "dbo.PrintQueue",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Uid = c.Guid(nullable: false),
                        PrinterName = c.String(),
                        Copies = c.Int(nullable: false),
                        Status = c.Int(nullable: false),
                        Priority = c.Int(nullable: false),
                        DocumentName = c.String(),
                        ErrorMessage = c.String(),
                        RetryCount = c.Int(nullable: false),
                        CreateDate = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            // Ties a template to a category name through TemplateUid. Name is stored as text
            // rather than as a Guid pointing at ReportCategory. Index is a required integer.
            CreateTable(
                "dbo.ReportTemplateCategory",
                c => new
                    {
                        Uid = c.Guid(nullable: false),
                        TemplateUid = c.Guid(nullable: false),
                        Name = c.String(),
                        Index = c.Int(nullable: false),
                        CreateDate = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.Uid);
            
            // Keyed by an identity Id. Unlike ReportHistory, QueryId and PostsId are nullable here
            // and PostsId is an int rather than a Guid, while IsSuccess is required. PrintDate and
            // CreateDate are separate required dates, and UserId and MachineName are stored beside
            // them. None of its string columns has a length limit.
            CreateTable(
                "dbo.PrintLog",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        CallName = c.String(),
                        Uid = c.Guid(nullable: false),
                        TemplateUid = c.Guid(nullable: false),
                        IsSuccess = c.Boolean(nullable: false),
                        QueryId = c.Int(),
                        Sql = c.String(),
                        PrintCount = c.Int(nullable: false),
                        PrinterName = c.String(),
                        Description = c.String(),
                        AssemblyId = c.Int(nullable: false),
                        MenuItemId = c.Int(nullable: false),
                        PrintDate = c.DateTime(nullable: false),
                        IsTest = c.Boolean(nullable: false),
                        UserId = c.Int(nullable: false),
                        FunctionName = c.String(),
                        FunctionInput = c.String(),
                        FunctionOutput = c.String(),
                        ErrorMessage = c.String(),
                        MachineName = c.String(),
                        PostsId = c.Int(),
                        CreateDate = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            // The only table in this migration without a CreateDate column. ContentType is stored
            // beside the File bytes, which have no size limit, and every column except Uid may be
            // null.
            CreateTable(
                "dbo.ReportResource",
                c => new
                    {
                        Uid = c.Guid(nullable: false),
                        Name = c.String(),
                        ContentType = c.String(),
                        Description = c.String(),
                        File = c.Binary(),
                    })
                .PrimaryKey(t => t.Uid);
            
            // Holds File, Thumbnail and Preview as three separate optional binary columns, each
            // with no size limit. Uid is the key, and no other column refers to another table.
            CreateTable(
                "dbo.ReportDefineFile",
                c => new
                    {
                        Uid = c.Guid(nullable: false),
                        File = c.Binary(),
                        CreateDate = c.DateTime(nullable: false),
                        Thumbnail = c.Binary(),
                        Preview = c.Binary(),
                    })
                .PrimaryKey(t => t.Uid);
            
            // Keyed by a Uid the writer must supply. FinishDate is its only optional column, so a
            // job row can exist without it. Status is a required integer with no constraint on its
            // range.
            CreateTable(
                "dbo.PrintJob",
                c => new
                    {
                        Uid = c.Guid(nullable: false),
                        QueryId = c.Int(nullable: false),
                        PrintCount = c.Int(nullable: false),
                        Status = c.Int(nullable: false),
                        PrinterName = c.String(),
                        FinishDate = c.DateTime(),
                        AssemblyId = c.Int(nullable: false),
                        MenuItemId = c.Int(nullable: false),
                        CreateDate = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.Uid);
            
            // TemplateUid is nullable here, unlike every other TemplateUid column in this
            // migration, so a schedule row may have no template. Interval, RepeatCount and
            // StartDate are required, while Cron is an optional string with no length limit. The
            // schema does not check that the Cron text is well formed or that the counts are
            // non-negative.
            CreateTable(
                "dbo.PrintSchedule",
                c => new
                    {
                        Uid = c.Guid(nullable: false),
                        Interval = c.Int(nullable: false),
                        TemplateUid = c.Guid(),
                        RepeatCount = c.Int(nullable: false),
                        Name = c.String(),
                        Cron = c.String(),
                        Description = c.String(),
                        StartDate = c.DateTime(nullable: false),
                        CreateDate = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.Uid);
            
        }
        
        /// <summary>
        /// Runs when the migration is reverted. It drops all nineteen tables together with their
        /// rows, and nothing is moved elsewhere first, so a rollback loses every stored template,
        /// file, history and log row.
        /// </summary>
        public override void Down()
        {
            // Drops begin with the last table created in Up and work back to the first. With no
            // foreign keys any order would work at present; keeping the exact reverse means that a
            // table which later gains a reference to an earlier one is dropped before the table it
            // points to.
            DropTable("dbo.PrintSchedule");
            DropTable("dbo.PrintJob");
            DropTable("dbo.ReportDefineFile");
            DropTable("dbo.ReportResource");
            DropTable("dbo.PrintLog");
            DropTable("dbo.ReportTemplateCategory");
            DropTable("dbo.PrintQueue");
            DropTable("dbo.ReportCategory");
            DropTable("dbo.ReportPrinter");
            DropTable("dbo.ReportHistoryFileBackup");
            DropTable("dbo.ReportHistoryFile");
            DropTable("dbo.ReportTemplateParameterHistory");
            DropTable("dbo.ReportTemplateParameter");
            DropTable("dbo.ReportTemplateHistory");
            DropTable("dbo.ReportTemplate");
            DropTable("dbo.ReportHistoryBackup");
            DropTable("dbo.ReportHistory");
            DropTable("dbo.ReportDefine");
            // Printer is created first in Up, so it is dropped last.
            DropTable("dbo.Printer");
        }
    }
}
