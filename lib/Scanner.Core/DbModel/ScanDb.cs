using System.Configuration;
using System.Data;
using System.Data.Entity;
using MySql.Data.Entity;
using MySql.Data.MySqlClient;
using Scanner.Core.Entities;

namespace Scanner.Core.DbModel
{
    /// <summary>
    /// Database of the scanning station (MariaDB/MySQL). The server and the account come from the
    /// appSettings <c>DbServer</c>, <c>DbUser</c> and <c>DbPassword</c>; the database is
    /// <see cref="DatabaseName"/>.
    /// </summary>
    [DbConfigurationType(typeof(MySqlEFConfiguration))]
    public class ScanDb : DbContext
    {
        private const string DatabaseName = "evvetia_scan";

        public ScanDb() : base(Connection(), true)
        {
        }

        /// <summary>
        /// MySql.Data 6.9.5 reads each column in its own character set and does not know MariaDB's
        /// "utf8mb3" (the NVARCHAR columns of __MigrationHistory), so every session asks the server
        /// to send all text as utf8mb4.
        /// </summary>
        private static MySqlConnection Connection()
        {
            var connection = new MySqlConnection(ConnectionString());
            connection.StateChange += (sender, e) =>
            {
                if (e.CurrentState == ConnectionState.Open)
                {
                    using (var command = new MySqlCommand("SET NAMES utf8mb4", connection))
                        command.ExecuteNonQuery();
                }
            };
            return connection;
        }

        private static string ConnectionString()
        {
            var settings = ConfigurationManager.AppSettings;
            var builder = new MySqlConnectionStringBuilder
            {
                Server = settings["DbServer"],
                UserID = settings["DbUser"],
                Password = settings["DbPassword"],
                Database = DatabaseName,
                SslMode = MySqlSslMode.None
            };
            return builder.ConnectionString;
        }

        public DbSet<Region> Regions { get; set; }
        public DbSet<Wave> Waves { get; set; }
        public DbSet<Subject> Subjects { get; set; }
        public DbSet<ExamSchedule> Schedules { get; set; }
        public DbSet<Exam> Exams { get; set; }
        public DbSet<VoiceAuditory> VoiceAuditories { get; set; }
        public DbSet<Auditory> Auditories { get; set; }
        public DbSet<Scan> Scans { get; set; }
        public DbSet<ExamCheckList> ExamCheckList { get; set; }
        public DbSet<CertPackage> CertificatePackages { get; set; }
        public DbSet<AuditoryFromJournal> PrintAuditories { get; set; }
        public DbSet<SymmetricKey> SymmetricKey { get; set; }
        public DbSet<AuditoryFromKey> KeyAuditories { get; set; }
        public DbSet<KeyPassword> KeyPassword { get; set; }
        public DbSet<Dbo2Printer> Dbo2Printer { get; set; }
        public DbSet<Dbo2Key> Dbo2Key { get; set; }
        public DbSet<Dbo2Numbers> Dbo2Numbers { get; set; }
        public DbSet<Dbo2PrintStatictic> Dbo2PrintStatictic { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // A room's statistic and a scan's image share the key of their owner and go with it.
            modelBuilder.Entity<Auditory>().HasOptional(a => a.Statistic).WithRequired().WillCascadeOnDelete(true);
            modelBuilder.Entity<Scan>().HasOptional(s => s.Image).WithRequired().WillCascadeOnDelete(true);
            modelBuilder.Entity<Image>().Property(i => i.Data).HasColumnType("longblob");
            modelBuilder.Entity<SymmetricKey>().Property(k => k.Data).HasColumnType("longblob");
            modelBuilder.Entity<Certificate>().Property(c => c.Data).HasColumnType("longblob");
        }
    }
}
