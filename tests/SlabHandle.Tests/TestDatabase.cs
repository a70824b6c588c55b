using System.Configuration;
using System.Diagnostics;
using System.IO;
using Microsoft.Data.Sqlite;
using SOA.Config;
using SOA.Objects;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SlabHandle.Tests
{
    /// <summary>
    /// The program's database beside the test assembly (App.config names slabhandle.db), built
    /// from db/schema.sql and a data file under data/, and the program's own start.
    /// </summary>
    internal static class TestDatabase
    {
        public static readonly string BaseDir = System.AppContext.BaseDirectory;
        public static readonly string DbPath = Path.Combine(BaseDir, "slabhandle.db");

        /// <summary>A new database from schema.sql, with the rows of data/NAME.sql when NAME is given.</summary>
        public static void Create(string dataName)
        {
            SqliteConnection.ClearAllPools();
            File.Delete(DbPath);
            if (dataName == null) return;
            using (var connection = new SqliteConnection("Data Source=" + DbPath))
            {
                connection.Open();
                Run(connection, File.ReadAllText(Path.Combine(BaseDir, "schema.sql")));
                Run(connection, File.ReadAllText(Path.Combine(BaseDir, "data", dataName + ".sql")));
            }
        }

        public static void Run(SqliteConnection connection, string sql)
        {
            using (var command = connection.CreateCommand())
            {
                command.CommandText = sql;
                command.ExecuteNonQuery();
            }
        }

        /// <summary>Runs SQL on the program's database, e.g. to change a data set's rows.</summary>
        public static void Execute(string sql)
        {
            using (var connection = new SqliteConnection("Data Source=" + DbPath))
            {
                connection.Open();
                Run(connection, sql);
            }
        }

        public static long Count(string sql)
        {
            using (var connection = new SqliteConnection("Data Source=" + DbPath))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    return (long)command.ExecuteScalar();
                }
            }
        }

        /// <summary>Sets one of a controller's private static lists, which its loaders fill from the database.</summary>
        public static void SetPrivate<TController>(string field, object value) =>
            typeof(TController).GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, value);

        /// <summary>Reads the program's soa section and builds the ObjectContainer, as Program.Main does.</summary>
        public static void StartSoa()
        {
            var map = new ExeConfigurationFileMap { ExeConfigFilename = Path.Combine(BaseDir, "SlabHandle.dll.config") };
            var config = (ConfigHandler)ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None).GetSection("soa");
            new ObjectContainer(config);
        }

        /// <summary>Runs the program (dotnet SlabHandle.dll args); returns its exit code and output.</summary>
        public static (int ExitCode, string Output) RunProgram(string args)
        {
            var start = new ProcessStartInfo("dotnet", "SlabHandle.dll " + args)
            {
                WorkingDirectory = BaseDir,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            using (var process = Process.Start(start))
            {
                string error = process.StandardError.ReadToEndAsync().Result;
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return (process.ExitCode, output + error);
            }
        }
    }
}
