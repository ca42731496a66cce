using System;
using System.Data.Entity;
using Evvetia.Print.Datasource.Data;
using Evvetia.Print.Datasource.Loggers;

namespace Evvetia.Print.Datasource
{
    [DbConfigurationType(typeof(MySql.Data.Entity.MySqlEFConfiguration))]
    public class EFDbContext : System.Data.Entity.DbContext
    {
        /// <summary>
        /// This constructor skips Initialize, so change tracking, lazy loading, proxies and
        /// validation keep their Entity Framework defaults.
        /// </summary>
        public EFDbContext() : base(ConnectionStringBuilder.Build())
        {

        }

        public EFDbContext(string connectionString) :
             base(connectionString)
        {
            this.Initialize();
        }

        // Способ быстрого подключения к контексту БД с быстрыми настройками.
        public void Initialize()
        {
            Configuration.AutoDetectChangesEnabled = false;
            Configuration.LazyLoadingEnabled = false;
            Configuration.ProxyCreationEnabled = false;
            Configuration.ValidateOnSaveEnabled = false;
        }

        protected override void Dispose(bool disposing)
        {
            // Lazy loading is switched off before disposal, so later navigation-property access on
            // loaded entities does not query through a disposed context.
            Configuration.LazyLoadingEnabled = false;
            base.Dispose(disposing);
        }

        public DbSet<ExamInfo> ExamInfo { get; set; }

        public DbSet<Region> Region { get; set; }

        public DbSet<Subject> Subject { get; set; }

        public DbSet<Wave> Waves { get; set; }

        public DbSet<Exam> Exams { get; set; }

        public DbSet<LoggerLournal> LoggerLournals { get; set; }

        public DbSet<AdditionalPrintInfo> AdditionalPrintInfos { get; set; }

        public DbSet<PrintedDocument> PrintedDocuments { get; set; }

        public DbSet<PrintDocumentInfo> PrintDocumentInfos { get; set; }

        public DbSet<AuditoriumInfo> AuditoriumInfos { get; set; }

        public DbSet<StationInfo> StationInfo { get; set; }

        public DbSet<Package> Packages { get; set; }

        public DbSet<EvvetiaProtokolData> ProtocolData { get; set; }

        public DbSet<PrintedEvvetiaItemReport> PrintedEvvetiaItemReports { get; set; }

        public DbSet<PackageItemReport> PackageItemReports { get; set; }

        public DbSet<SymmetricKeyContainer> SymmetricKeyContainers { get; set; }

        public DbSet<SelectedCspContainer> CspContainers { get; set; }

        public DbSet<FullPackage> FullPackages { get; set; }

        public DbSet<TokenOgeInfo> TokenOgeInfo { get; set; }

        /// <summary>
        /// Удаляет БД (внимание! БД должна быть подключена). Функция вызывает исключение, если невозможно удалить БД (может быть занята другим процессом 
        /// или подключенной в MSMS).
        /// </summary>
        public void ClearDb()
        {
            Database.Delete();

            // A failure to create the database is passed on to the caller, so an
            // empty new database can be told from a missing one.
            Database.Create();
        }
    }
}
