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
                        Id = c.Guid(nullable: false),
                        Reason = c.Int(nullable: false),
                        ParticipantsCount = c.Int(),
                        PrintedCount = c.Int(nullable: false),
                        ExamGlobalId = c.Int(nullable: false),
                        Date = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.Key);

            CreateTable(
                "dbo.AuditoriumInfoes",
                c => new
                    {
                        ExamInfoId = c.Guid(nullable: false),
                        RegionCode = c.Int(nullable: false),
                        MsuCode = c.Int(nullable: false),
                        StationCode = c.Int(nullable: false),
                        AuditoriumCode = c.Int(nullable: false),
                        PositionNumber = c.Int(nullable: false),
                        IsReserve = c.Boolean(nullable: false),
                        Source = c.Int(nullable: false),
                        ScanInAuditory = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.ExamInfoId)
                .ForeignKey("dbo.ExamInfoes", t => t.ExamInfoId)
                .Index(t => t.ExamInfoId);
            
            CreateTable(
                "dbo.ExamInfoes",
                c => new
                    {
                        Key = c.Guid(nullable: false),
                        AppVersion = c.String(),
                        CurrentWizardStep = c.String(),
                        CryptoInstalled = c.Boolean(),
                        IsConfirmedCspContainer = c.Boolean(nullable: false),
                        KeyFileName = c.String(),
                        WaveCode = c.Int(nullable: false),
                        SubjectCode = c.Int(nullable: false),
                        ExamGlobalId = c.Int(nullable: false),
                        SelectedPrinter = c.String(),
                        SelectedCdRom = c.String(),
                        ConfirmEquipment = c.Boolean(nullable: false),
                        ParticipantsCount = c.Int(nullable: false),
                        ProtocolPrinted = c.Boolean(nullable: false),
                        CdRom = c.Int(nullable: false),
                        SystemDateSuccess = c.Boolean(),
                        CdRomSelected = c.String(),
                        AuditoriumInfoComplete = c.Boolean(nullable: false),
                        IsOrganizatorStarted = c.Boolean(nullable: false),
                        PrintEvvetiaCompleted = c.Boolean(nullable: false),
                        AdditionalPrintComplete = c.Boolean(nullable: false),
                        StartEvvetiaPrintTime = c.String(),
                        EndEvvetiaPrintTime = c.String(),
                        IsCompleteExam = c.Boolean(nullable: false),
                        ProtocolMessageStatus = c.String(),
                        SuccessListeningCheck = c.Boolean(),
                        DateListeningCheck = c.DateTime(),
                        ListeningVolume = c.Single(nullable: false),
                        ListeningDevice = c.String(),
                        FirstPlaybackTime = c.DateTime(),
                        LastPlaybackTime = c.DateTime(),
                        StopPlaybackTime = c.DateTime(),
                        Date = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.Key);
            
            CreateTable(
                "dbo.FullPackages",
                c => new
                    {
                        ExamInfoId = c.Guid(nullable: false),
                        FullPackageFileName = c.String(),
                        RegionCode = c.Int(nullable: false),
                        ExamDate = c.DateTime(nullable: false),
                        SubjectCode = c.Int(nullable: false),
                        PackageCount = c.Int(nullable: false),
                        DataMd5Hash = c.String(),
                        FileMd5Hash = c.String(),
                        LoadDate = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.ExamInfoId)
                .ForeignKey("dbo.ExamInfoes", t => t.ExamInfoId)
                .Index(t => t.ExamInfoId);
            
            CreateTable(
                "dbo.EvvetiaProtokolDatas",
                c => new
                    {
                        ExamInfoId = c.Guid(nullable: false),
                        RegionCode = c.String(),
                        StationCode = c.String(),
                        AuditoriumCode = c.String(),
                        PositionNumber = c.String(),
                        IsReserve = c.String(),
                        SubjectCode = c.String(),
                        SubjectName = c.String(),
                        ExamDate = c.String(),
                        PrintersNames = c.String(),
                        KeyUploadTime = c.String(),
                        StartPrintTime = c.String(),
                        EndPrintTime = c.String(),
                        ProcessedKimsCount = c.String(),
                        UsedCount = c.String(),
                        KimsDelayedCount = c.String(),
                        NotPrintedKimsCount = c.String(),
                        KimsDamagedCount = c.String(),
                        KimsOtherCount = c.String(),
                        KimsDefectedCount = c.String(),
                        Date = c.DateTime(nullable: false),
                        DocumentCreate = c.String(),
                        Reason = c.Int(nullable: false),
                        ShowReservePacks = c.Boolean(nullable: false),
                        IsScanAllowed = c.Boolean(nullable: false),
                        IsEge = c.Boolean(nullable: false),
                        MsuCode = c.String(),
                        ParticipantCount = c.String(),
                        HightParticipantCount = c.String(),
                        EndAdditionalPrintTime = c.String(),
                        StartAdditionalPrintTime = c.String(),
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
                        StartTr = c.Boolean(nullable: false),
                        EndTr = c.Boolean(nullable: false),
                        EvvetiaName = c.String(),
                        TimePrint = c.String(),
                        IsBad = c.String(),
                        Date = c.DateTime(nullable: false),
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
                        UploadDate = c.String(),
                        Name = c.String(),
                        Used = c.String(),
                        Date = c.DateTime(nullable: false),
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
                        PackageFileName = c.String(),
                        PackageType = c.Int(nullable: false),
                        RegionCode = c.Int(nullable: false),
                        SubjectCode = c.Int(nullable: false),
                        PackageNumber = c.String(),
                        PackageHash = c.String(),
                        EvvetiaCount = c.Int(nullable: false),
                        Date = c.DateTime(nullable: false),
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
                        PrinterName = c.String(),
                        Action = c.Int(nullable: false),
                        Date = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.Key)
                .ForeignKey("dbo.ExamInfoes", t => t.ExamInfoId, cascadeDelete: true)
                .Index(t => t.ExamInfoId);
            
            CreateTable(
                "dbo.PrintDocumentInfoes",
                c => new
                    {
                        Key = c.Int(nullable: false, identity: true),
                        PrinterName = c.String(),
                        Id = c.Guid(nullable: false),
                        PrintedDocument_Key = c.Guid(nullable: false),
                        IsAdditionalPrint = c.Boolean(nullable: false),
                        Reason = c.Int(),
                        DocumentName = c.String(),
                        EvvetiaNumber = c.Int(nullable: false),
                        BlankRegistrationNumber = c.String(),
                        StatusMessage = c.String(),
                        PagesCount = c.Int(nullable: false),
                        PrintDocumentStatus = c.Int(nullable: false),
                        PrintDate = c.DateTime(nullable: false),
                        IsPdf = c.Boolean(nullable: false),
                        ImageType = c.Int(nullable: false),
                        ComputerUniqueValue = c.String(),
                        ComputerUniqueHash = c.String(),
                        ContainerName = c.String(),
                        ContainerSerialNumber = c.String(),
                        CertificateSubject = c.String(),
                        PackageId = c.Int(),
                        Date = c.DateTime(nullable: false),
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
                        Title = c.String(),
                        Provider = c.String(),
                        Container = c.String(),
                        UNIQUE_CONTAINER = c.String(),
                        Pfx = c.Binary(),
                        RegNumber = c.String(),
                        SerialNumber = c.String(),
                        Thumbprint = c.String(),
                    })
                .PrimaryKey(t => t.ExamInfoId)
                .ForeignKey("dbo.ExamInfoes", t => t.ExamInfoId)
                .Index(t => t.ExamInfoId);
            
            CreateTable(
                "dbo.SymmetricKeyContainers",
                c => new
                    {
                        ExamInfoId = c.Guid(nullable: false),
                        SymmetricKey = c.Binary(),
                        KeyUploadTime = c.DateTime(nullable: false),
                        KeyPassword = c.Binary(),
                        PasswordDecoded = c.Binary(),
                    })
                .PrimaryKey(t => t.ExamInfoId)
                .ForeignKey("dbo.ExamInfoes", t => t.ExamInfoId)
                .Index(t => t.ExamInfoId);
            
            CreateTable(
                "dbo.Exams",
                c => new
                    {
                        Key = c.Guid(nullable: false),
                        ExamGlobalId = c.Int(nullable: false),
                        WaveCode = c.Int(nullable: false),
                        SubjectCode = c.Int(nullable: false),
                        ExamDate = c.String(),
                        AlternativeExamDate = c.DateTime(),
                        __ExamGlobalId = c.Int(nullable: false),
                        __SubjectCode = c.Int(nullable: false),
                        Date = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.Key);
            
            CreateTable(
                "dbo.LoggerLournals",
                c => new
                    {
                        Key = c.Guid(nullable: false),
                        __Action = c.Int(nullable: false),
                        CurrentExamKey = c.Guid(),
                        Action = c.Int(nullable: false),
                        Content = c.String(),
                        Ip = c.String(),
                        HostName = c.String(),
                        DateTimeAction = c.DateTime(nullable: false),
                        Date = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.Key)
                .ForeignKey("dbo.ExamInfoes", t => t.CurrentExamKey)
                .Index(t => t.CurrentExamKey);
            
            CreateTable(
                "dbo.Regions",
                c => new
                    {
                        Key = c.Guid(nullable: false),
                        RegionCode = c.Int(nullable: false),
                        RegionName = c.String(),
                        Date = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.Key);
            
            CreateTable(
                "dbo.StationInfoes",
                c => new
                    {
                        Id = c.Guid(nullable: false, identity: true),
                        RegionCode = c.Int(nullable: false),
                        MsuCode = c.Int(nullable: false),
                        StationCode = c.Int(nullable: false),
                        PositionNumber = c.Int(nullable: false),
                        IsReserve = c.Boolean(nullable: false),
                        IsLocked = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            CreateTable(
                "dbo.Subjects",
                c => new
                    {
                        Key = c.Guid(nullable: false),
                        SubjectCode = c.Int(nullable: false),
                        SubjectName = c.String(),
                        TechnologyCode = c.Int(nullable: false),
                        Date = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.Key);
            
            CreateTable(
                "dbo.TokenOgeInfoes",
                c => new
                    {
                        Id = c.Guid(nullable: false, identity: true),
                        OgeTokenConatiner_OgeToken = c.String(),
                        OgeTokenConatiner_CapiceConstant = c.Binary(),
                        OgeTokenFileName = c.String(),
                    })
                .PrimaryKey(t => t.Id);
            
            CreateTable(
                "dbo.Waves",
                c => new
                    {
                        Key = c.Guid(nullable: false),
                        WaveCode = c.Int(nullable: false),
                        WaveName = c.String(),
                        Date = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.Key);
            
        }
    }
}
