/*
 * Creates the initial schema of seven tables for exams, regions, subjects, waves, door numbers,
 * enrollees and settings. Each table has a single Guid primary key, and no foreign keys link the
 * tables. Up builds them and Down drops them all, so rolling back this migration removes every
 * table and its data.
 */
namespace Evvetia.Print.Datasource.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public sealed partial class initialize : DbMigration
    {
        public override void Up()
        {
            // ExamDate is kept as text while ExamStart and ExamEnd are integers, and ExamInsert is
            // a required timestamp. Strings declared without options, here and below, are nullable
            // and have no length limit.
            CreateTable(
                "dbo.Exam",
                c => new
                    {
                        ExamGlobalId = c.Guid(nullable: false),
                        SubjectCode = c.Int(nullable: false),
                        WaveCode = c.Int(nullable: false),
                        ExamDate = c.String(),
                        ExamStart = c.Int(nullable: false),
                        ExamEnd = c.Int(nullable: false),
                        ExamInsert = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.ExamGlobalId);
            
            // RegionName, like SubjectName in the next table, is declared as an integer column,
            // not text.
            CreateTable(
                "dbo.Region",
                c => new
                    {
                        RegionGlobalId = c.Guid(nullable: false),
                        RegionCode = c.Int(nullable: false),
                        RegionName = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.RegionGlobalId);
            
            CreateTable(
                "dbo.Subject",
                c => new
                    {
                        SubjectGlobalId = c.Guid(nullable: false),
                        SubjectCode = c.Int(nullable: false),
                        SubjectName = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.SubjectGlobalId);
            
            // Only this table marks its Guid key as identity, so the database is asked to generate
            // WaveGlobalId. WaveCreated, WaveStart and WaveEnd are stored as nullable strings, not
            // dates.
            CreateTable(
                "dbo.Wave",
                c => new
                    {
                        WaveGlobalId = c.Guid(nullable: false, identity: true),
                        WaveCode = c.Int(nullable: false),
                        WaveName = c.String(),
                        WaveYear = c.Int(nullable: false),
                        WaveCreated = c.String(),
                        WaveStart = c.String(),
                        WaveEnd = c.String(),
                    })
                .PrimaryKey(t => t.WaveGlobalId);
            
            // Besides the Guid key, rows carry an integer LocalId. ExamDateTime is the only
            // nullable date, SubjectName and WaveName are integer columns, and hasImpairments and
            // isCrimea are required flags.
            CreateTable(
                "dbo.DoorNumbers",
                c => new
                    {
                        DoorNumbersGlobalId = c.Guid(nullable: false),
                        LocalId = c.Int(nullable: false),
                        School = c.String(),
                        RegionCode = c.Int(nullable: false),
                        DoorNumber = c.String(),
                        ExamDateTime = c.DateTime(),
                        SubjectName = c.Int(nullable: false),
                        WaveName = c.Int(nullable: false),
                        CalculationDate = c.DateTime(nullable: false),
                        number = c.Int(nullable: false),
                        hasImpairments = c.Boolean(nullable: false),
                        isCrimea = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.DoorNumbersGlobalId);
            
            // EnrolleePrintCode is the only string that is both required and capped, at 32
            // characters. ExamTime may be null while AddTime may not, and isActive and isDeleted
            // are separate required flags.
            CreateTable(
                "dbo.Enrollee",
                c => new
                    {
                        EnrolleeGlobalId = c.Guid(nullable: false),
                        EnrolleeGuid = c.Guid(nullable: false),
                        xday = c.Int(nullable: false),
                        EnrolleePrintCode = c.String(nullable: false, maxLength: 32),
                        seriesNumber = c.String(),
                        Department = c.String(),
                        first_name = c.String(),
                        middle_name = c.String(),
                        last_name = c.String(),
                        ExamTime = c.DateTime(),
                        SubjectCode = c.Int(nullable: false),
                        RegionCode = c.Int(nullable: false),
                        hasImpairments = c.Boolean(nullable: false),
                        AddTime = c.DateTime(nullable: false),
                        isCrimea = c.Boolean(nullable: false),
                        isActive = c.Boolean(nullable: false),
                        isDeleted = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.EnrolleeGlobalId);
            
            // Each row holds a data source version number, a last update time, a wave code and an
            // active flag.
            CreateTable(
                "dbo.Settings",
                c => new
                    {
                        SettingsGlobalId = c.Guid(nullable: false),
                        VersionDataSource = c.Int(nullable: false),
                        LastUpdate = c.DateTime(nullable: false),
                        WaveCode = c.Int(nullable: false),
                        isActive = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.SettingsGlobalId);
            
        }
        
        public override void Down()
        {
            // Tables are dropped in the reverse of their creation order; with no foreign keys
            // declared, any order would succeed.
            DropTable("dbo.Settings");
            DropTable("dbo.Enrollee");
            DropTable("dbo.DoorNumbers");
            DropTable("dbo.Wave");
            DropTable("dbo.Subject");
            DropTable("dbo.Region");
            DropTable("dbo.Exam");
        }
    }
}
