namespace Evvetia.Print.Datasource.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed partial class initialize : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            CreateTable(
                "dbo.AdditionalPrintInfoes",
                c => new
                    {
                        Key = c.Guid(nullable: false),
                        DocumentKey = c.Guid(nullable: false),
                        StrValue = c.Int(nullable: false),
                        StdkValue = c.Int(),
                        SignValue = c.Int(nullable: false),
                        AsignValue = c.Int(nullable: false),
                        RowDeletedDateUTC = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.Key);

            CreateTable(
                "dbo.AuditoriumInfoes",
                c => new
                    {
                        ExamInfoId = c.Guid(nullable: false),
                        StNum = c.Int(nullable: false),
                        AudNum = c.Int(nullable: false),
                        AudSortIndex = c.Int(nullable: false),
                        StStkCount = c.Int(nullable: false),
                        CountExported = c.Int(nullable: false),
                        IsPackageReceived = c.Boolean(nullable: false),
                        PrintCount = c.Int(nullable: false),
                        IsAudPckRetrived = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.ExamInfoId)
                .ForeignKey("dbo.ExamInfoes", t => t.ExamInfoId)
                .Index(t => t.ExamInfoId);
            
            CreateTable(
                "dbo.ExamInfoes",
                c => new
                    {
                        Key = c.Guid(nullable: false),
                        ExamName = c.String(maxLength: 100),
                        StationNum = c.String(maxLength: 4),
                        ExamDays = c.Boolean(),
                        ExamTimes = c.Boolean(nullable: false),
                        StationTime = c.String(maxLength: 4),
                        base_exam_id = c.Int(nullable: false),
                        StationCount = c.Int(nullable: false),
                        DayNumber = c.Int(nullable: false),
                        PacketNum = c.String(maxLength: 10),
                        SeriaType = c.String(maxLength: 1),
                        IsArchive = c.Boolean(nullable: false),
                        Stage = c.Int(nullable: false),
                        IsOpenEvvetia = c.Boolean(nullable: false),
                        ExamYear = c.Int(nullable: false),
                        IsExportingPrintData = c.Boolean(),
                        CheckPrintGiaType = c.String(maxLength: 2),
                        IsItemsClosedInEvvetia = c.Boolean(nullable: false),
                        IsExportPrintDataForGTI = c.Boolean(nullable: false),
                        IsExportPrintDataForTeacher = c.Boolean(nullable: false),
                        IsPrintDataReceived = c.Boolean(nullable: false),
                        ExamDate = c.String(maxLength: 20),
                        ExamLocalCode = c.String(maxLength: 20),
                        IsPackagesSeparated = c.Boolean(nullable: false),
                        RegionCode = c.String(maxLength: 4),
                        IsRecollected = c.Boolean(),
                        StartDateTime = c.DateTime(),
                        Wait = c.Single(nullable: false),
                        Description = c.String(maxLength: 500),
                        StopDateTime = c.DateTime(),
                        SeparateDateTime = c.DateTime(),
                        RecolectingDateTime = c.DateTime(),
                        RowDeletedDateUTC = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.Key);
            
            CreateTable(
                "dbo.FullPackages",
                c => new
                    {
                        ExamInfoId = c.Guid(nullable: false),
                        ExamLocalCode = c.String(maxLength: 20),
                        SubjectId = c.Int(nullable: false),
                        StationCount = c.Int(nullable: false),
                        CreationDateUTC = c.DateTime(nullable: false),
                        Number = c.Int(nullable: false),
                        Stage = c.Int(nullable: false),
                        SubjectCode = c.String(maxLength: 20),
                        PackageSeria = c.String(maxLength: 20),
                        RowDeletedDateUTC = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.ExamInfoId)
                .ForeignKey("dbo.ExamInfoes", t => t.ExamInfoId)
                .Index(t => t.ExamInfoId);
            
            CreateTable(
                "dbo.EvvetiaProtokolDatas",
                c => new
                    {
                        ExamInfoId = c.Guid(nullable: false),
                        ExamLocalCode = c.String(maxLength: 20),
                        ExamCode = c.String(maxLength: 14),
                        CreationDate = c.String(maxLength: 14),
                        Id = c.String(maxLength: 30),
                        BeginTime = c.String(maxLength: 10),
                        EndTime = c.String(maxLength: 10),
                        ControlSum = c.String(maxLength: 50),
                        OrgName = c.String(maxLength: 800),
                        OrgCoding = c.String(maxLength: 16),
                        OrgStateType = c.String(maxLength: 20),
                        RegionCode = c.String(maxLength: 4),
                        District = c.String(maxLength: 200),
                        SettlmentType = c.String(maxLength: 20),
                        SettlmentName = c.String(maxLength: 800),
                        CatoCode = c.String(maxLength: 20),
                        TerritorialDepartment = c.String(maxLength: 500),
                        Address = c.String(maxLength: 800),
                        PostIndex = c.String(maxLength: 10),
                        Email = c.String(maxLength: 100),
                        RowDeletedDateUTC = c.DateTime(nullable: false),
                        WebSite = c.String(maxLength: 300),
                        Stage = c.Int(nullable: false),
                        IsArchive = c.Boolean(nullable: false),
                        IsSigned = c.Boolean(nullable: false),
                        IsSent = c.Boolean(nullable: false),
                        Yname = c.String(maxLength: 600),
                        Yname2 = c.String(maxLength: 600),
                        Yname2Second = c.String(maxLength: 600),
                        Fio = c.String(maxLength: 400),
                        Phone = c.String(maxLength: 400),
                    })
                .PrimaryKey(t => t.ExamInfoId)
                .ForeignKey("dbo.ExamInfoes", t => t.ExamInfoId)
                .Index(t => t.ExamInfoId);
            
            CreateTable(
                "dbo.PrintedEvvetiaItemReports",
                c => new
                    {
                        Key = c.Guid(nullable: false),
                        EvvetiaProtocolDataKey = c.Guid(nullable: false),
                        IsInOurArm = c.Boolean(nullable: false),
                        IsInEvvetia = c.Boolean(nullable: false),
                        SeriaNumber = c.String(maxLength: 800),
                        ShortName = c.String(maxLength: 10),
                        StageCoding = c.String(maxLength: 10),
                        RowDeletedDateUTC = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.Key)
                .ForeignKey("dbo.EvvetiaProtokolDatas", t => t.EvvetiaProtocolDataKey, cascadeDelete: true)
                .Index(t => t.EvvetiaProtocolDataKey);
            
            CreateTable(
                "dbo.PackageItemReports",
                c => new
                    {
                        Key = c.Guid(nullable: false),
                        EvvetiaProtocolDataKey = c.Guid(nullable: false),
                        PackageSeria = c.String(maxLength: 800),
                        SubjectShortName = c.String(maxLength: 10),
                        SubjectStageCoding = c.String(maxLength: 10),
                        RowDeletedDateUTC = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.Key)
                .ForeignKey("dbo.EvvetiaProtokolDatas", t => t.EvvetiaProtocolDataKey, cascadeDelete: true)
                .Index(t => t.EvvetiaProtocolDataKey);
            
            CreateTable(
                "dbo.Packages",
                c => new
                    {
                        Key = c.Int(nullable: false, identity: true),
                        ExamInfoId = c.Guid(nullable: false),
                        ExamLocalCode = c.String(maxLength: 20),
                        SubjectId = c.Int(nullable: false),
                        StationCount = c.Int(nullable: false),
                        Number = c.Int(nullable: false),
                        SubjectCode = c.String(maxLength: 20),
                        PackageSeria = c.String(maxLength: 20),
                        Stage = c.Int(nullable: false),
                        RowDeletedDateUTC = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.Key)
                .ForeignKey("dbo.ExamInfoes", t => t.ExamInfoId, cascadeDelete: true)
                .Index(t => t.ExamInfoId);
            
            CreateTable(
                "dbo.PrintedDocuments",
                c => new
                    {
                        Key = c.Guid(nullable: false),
                        ExamInfoId = c.Guid(nullable: false),
                        DocumentName = c.String(maxLength: 300),
                        Type = c.Int(nullable: false),
                        RowDeletedDateUTC = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.Key)
                .ForeignKey("dbo.ExamInfoes", t => t.ExamInfoId, cascadeDelete: true)
                .Index(t => t.ExamInfoId);
            
            CreateTable(
                "dbo.PrintDocumentInfoes",
                c => new
                    {
                        Key = c.Int(nullable: false, identity: true),
                        ParentLocalCode = c.String(maxLength: 20),
                        PrintedDocument_Key = c.Guid(nullable: false),
                        ItemGuid = c.Guid(nullable: false),
                        Active = c.Boolean(nullable: false),
                        PackageId = c.Int(),
                        ExamLocalCode = c.String(maxLength: 20),
                        ExamYear = c.Int(nullable: false),
                        ClassOrGroup = c.String(maxLength: 20),
                        Subject = c.String(maxLength: 20),
                        AudNum = c.Int(nullable: false),
                        AudSortIndex = c.Int(nullable: false),
                        PrintDateUTC = c.DateTime(nullable: false),
                        IsPrinted = c.Boolean(nullable: false),
                        PrintCount = c.Int(nullable: false),
                        PackageSeria = c.String(maxLength: 20),
                        Barcode = c.String(maxLength: 20),
                        SubjectCode = c.String(maxLength: 20),
                        StationNum = c.String(maxLength: 4),
                        SeriaNumber = c.String(maxLength: 800),
                        VariantNumber = c.Int(),
                        RowDeletedDateUTC = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.Key)
                .ForeignKey("dbo.Packages", t => t.PackageId)
                .ForeignKey("dbo.PrintedDocuments", t => t.PrintedDocument_Key, cascadeDelete: true)
                .Index(t => t.PrintedDocument_Key)
                .Index(t => t.PackageId);
            
            CreateTable(
                "dbo.SelectedCspContainers",
                c => new
                    {
                        ExamInfoId = c.Guid(nullable: false),
                        ProviderName = c.String(maxLength: 150),
                        ContainerName = c.String(maxLength: 150),
                        CertificateThumbprint = c.String(maxLength: 150),
                        SignPublicKey = c.Binary(),
                    })
                .PrimaryKey(t => t.ExamInfoId)
                .ForeignKey("dbo.ExamInfoes", t => t.ExamInfoId)
                .Index(t => t.ExamInfoId);
            
            CreateTable(
                "dbo.SymmetricKeyContainers",
                c => new
                    {
                        ExamInfoId = c.Guid(nullable: false),
                        SymmetricEcryptKey = c.Binary(),
                        DateCreated = c.DateTime(nullable: false),
                        InitializationVector = c.Binary(),
                        KeyHash = c.Binary(),
                    })
                .PrimaryKey(t => t.ExamInfoId)
                .ForeignKey("dbo.ExamInfoes", t => t.ExamInfoId)
                .Index(t => t.ExamInfoId);
            
            CreateTable(
                "dbo.Exams",
                c => new
                    {
                        Key = c.Guid(nullable: false),
                        Stage = c.Int(nullable: false),
                        Year = c.Int(nullable: false),
                        StationCount = c.Int(nullable: false),
                        ExamDate = c.String(maxLength: 20),
                        StartDateTime = c.DateTime(),
                        DayNumber = c.Int(nullable: false),
                        ExamMonth = c.Int(nullable: false),
                        RowDeletedDateUTC = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.Key);
            
            CreateTable(
                "dbo.LoggerLournals",
                c => new
                    {
                        Key = c.Guid(nullable: false),
                        Stage = c.Int(nullable: false),
                        CurrentExamKey = c.Guid(),
                        Source = c.Int(nullable: false),
                        ComputerName = c.String(maxLength: 100),
                        ExamLocalCode = c.String(maxLength: 20),
                        TextMessage = c.String(maxLength: 500),
                        CreationDateUTC = c.DateTime(nullable: false),
                        RowDeletedDateUTC = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.Key)
                .ForeignKey("dbo.ExamInfoes", t => t.CurrentExamKey)
                .Index(t => t.CurrentExamKey);
            
            CreateTable(
                "dbo.Regions",
                c => new
                    {
                        Key = c.Guid(nullable: false),
                        Id = c.Int(nullable: false),
                        Name = c.String(maxLength: 200),
                        RowDeletedDateUTC = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.Key);
            
            CreateTable(
                "dbo.StationInfoes",
                c => new
                    {
                        Id = c.Guid(nullable: false, identity: true),
                        TestingDateId = c.Int(nullable: false),
                        SubjectId = c.Int(nullable: false),
                        StationNum = c.Int(nullable: false),
                        StationTime = c.Int(nullable: false),
                        IsStationTimeSpecified = c.Boolean(nullable: false),
                        IsPublikunStationExist = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            CreateTable(
                "dbo.Subjects",
                c => new
                    {
                        Key = c.Guid(nullable: false),
                        Id = c.Int(nullable: false),
                        Name = c.String(maxLength: 300),
                        Code = c.Int(nullable: false),
                        RowDeletedDateUTC = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.Key);
            
            CreateTable(
                "dbo.TokenOgeInfoes",
                c => new
                    {
                        Id = c.Guid(nullable: false, identity: true),
                        Email = c.String(maxLength: 150),
                        UserCount = c.Int(nullable: false),
                        Login = c.String(maxLength: 150),
                        RegionId = c.Int(nullable: false),
                        Year = c.Int(nullable: false),
                        CapiceConstant = c.Binary(),
                        ExpireDate = c.String(maxLength: 300),
                        OgeToken = c.String(maxLength: 300),
                    })
                .PrimaryKey(t => t.Id);
            
            CreateTable(
                "dbo.Waves",
                c => new
                    {
                        Key = c.Guid(nullable: false),
                        Id = c.Int(nullable: false),
                        Name = c.String(maxLength: 200),
                        RowDeletedDateUTC = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.Key);
            
        }
    }
}
