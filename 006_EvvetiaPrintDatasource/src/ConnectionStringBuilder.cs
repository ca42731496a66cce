/*
 * Builds a MySQL connection string from app settings, naming the database after the entry
 * assembly's title, "_DB_" and a version string from VersionHelper. The same name prefix is used
 * to find database files in the configured AppPath folder.
 */
using System;
using System.Configuration;
using MySql.Data.MySqlClient;
using System.IO;
using System.Reflection;
using Evvetia.Common.Helper;

namespace Evvetia.Print.Datasource
{
    public class ConnectionStringBuilder
    {
        public static string Build()
        {
            var dbName = GetDateBaseName();

            var builder = new MySqlConnectionStringBuilder
            {
                Server = ConfigurationManager.AppSettings["DbServer"],
                Database = dbName,
                UserID = ConfigurationManager.AppSettings["DbUser"],
                Password = ConfigurationManager.AppSettings["DbPassword"],
                SslMode = MySqlSslMode.None,
                AllowUserVariables = true
            };
            return builder.ConnectionString;
        }

        private static string GetDateBaseName()
        {
            // Falls back to the executing assembly when no entry assembly is available.
            var assembly = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
            var appTitle = assembly.GetCustomAttribute<AssemblyTitleAttribute>().Title;
            return appTitle + "_DB_" + VersionHelper.ApplicationVersionForDB(assembly);
        }

        public static string[] GetDbFiles()
        {
            var dbFileNameStartFormat = GetDateBaseName();
            // A missing AppPath becomes an empty string, so the method returns null rather than
            // throwing.
            var folder = Environment.ExpandEnvironmentVariables(ConfigurationManager.AppSettings["AppPath"] ?? string.Empty);
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
            {
                return null;
            }

            // The "*.*df" pattern matches extensions ending in "df", such as .mdf and .ldf.
            return Directory.GetFiles(folder, dbFileNameStartFormat + @"*.*df", SearchOption.TopDirectoryOnly);
        }
    }
}
