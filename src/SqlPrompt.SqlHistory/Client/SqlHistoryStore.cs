/*
 * Records document revisions as rows of one SQLite table in a file under the user's local
 * application data folder. Initialize must run first: it opens a single unpooled connection and
 * creates the table, and Shutdown disposes that connection. Each IStore method builds one INSERT
 * or UPDATE and hands it to Write, which binds every parameter any of the statements uses and runs
 * it. One lock guards the connection throughout, so concurrent calls run one at a time.
 */
namespace ZalriLio.SqlPrompt.SqlHistory.Client {

    using System;
    using System.IO;
    using System.Linq;
    using Microsoft.Data.Sqlite;
    using ZalriLio.SqlPrompt.SqlHistory.Storage.Api;

    public interface IBackgroundProcess {
        void Initialize();
        void Shutdown();
    }

    internal sealed class SqlHistoryStore : IStore, IBackgroundProcess {

        /// <summary>
        /// Also yields the parameter list: a leading "$" plus Replace(", ", ", $") turns
        /// "DisplayName, ServerName" into "$DisplayName, $ServerName", so every name here needs a
        /// matching Add in Write.
        /// </summary>
        private const string ConnectionColumns =
            "DisplayName, ServerName, ServerType, AuthenticationType, DatabaseName, UserName, AdvancedOptions";

        private readonly object _lock = new object();
        private SqliteConnection _connection;

        internal static string DatabasePath => Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create),
            "ZalriLio", "SqlPrompt", "SqlHistory.db");

        public void Initialize() {
            lock (_lock) {
                Directory.CreateDirectory(Path.GetDirectoryName(DatabasePath));
                // Pooling is off so that disposing the connection in Shutdown releases the
                // database file.
                _connection = new SqliteConnection(
                    new SqliteConnectionStringBuilder { DataSource = DatabasePath, Pooling = false }.ToString());
                _connection.Open();
            }
            // Untyped columns keep each value's own type in SQLite, and IF NOT EXISTS lets later
            // starts reuse the existing table.
            Write("CREATE TABLE IF NOT EXISTS Revisions (Path, Name, Contents, Reason, Time, " + ConnectionColumns + ")");
        }

        public void Shutdown() {
            lock (_lock) {
                _connection.Dispose();
            }
        }

        public void AddContentsRevision(string fullName, string contents, SaveReason reason) =>
            Write("INSERT INTO Revisions (Path, Contents, Reason, Time) VALUES ($Path, $Contents, $Reason, $Time)",
                fullName, contents, reason);

        public void AddFullRevision(string fullName, string contents, string name, SqlHistoryConnection connection, SaveReason reason) =>
            Write("INSERT INTO Revisions (Path, Name, Contents, Reason, Time, " + ConnectionColumns + ") VALUES " +
                "($Path, $Name, $Contents, $Reason, $Time, $" + ConnectionColumns.Replace(", ", ", $") + ")",
                fullName, contents, reason, name, connection);

        /// <summary>
        /// Rewrites every row whose Path is oldPath, setting the new path, the name and the
        /// connection columns in one row-value assignment; Contents, Reason and Time keep their
        /// values, and a null connection sets the connection columns to NULL.
        /// </summary>
        public void Rename(string oldPath, string newPath, string name, SqlHistoryConnection connection) =>
            Write("UPDATE Revisions SET Path = $NewPath, Name = $Name, (" + ConnectionColumns + ") = ($" +
                ConnectionColumns.Replace(", ", ", $") + ") WHERE Path = $Path",
                oldPath, null, null, name, connection, newPath);

        private void Write(
            string sql,
            string path = null,
            string contents = null,
            SaveReason? reason = null,
            string name = null,
            SqlHistoryConnection connection = null,
            string newPath = null) {
            lock (_lock) {
                using (var command = _connection.CreateCommand()) {
                    command.CommandText = sql;
                    void Add(string parameter, object value) =>
                        command.Parameters.AddWithValue("$" + parameter, value ?? DBNull.Value);
                    Add("Path", path);
                    Add("NewPath", newPath);
                    Add("Name", name);
                    Add("Contents", contents);
                    Add("Reason", reason?.ToString());
                    Add("Time", DateTime.UtcNow);
                    Add("DisplayName", connection?.DisplayName);
                    Add("ServerName", connection?.ServerName);
                    Add("ServerType", connection?.ServerType);
                    Add("AuthenticationType", connection?.AuthenticationType.ToString());
                    Add("DatabaseName", connection?.Database);
                    Add("UserName", connection?.UserName);
                    // A dictionary holding DATABASE = db becomes "DATABASE=db"; several pairs are
                    // joined with ";" in the dictionary's own order.
                    Add("AdvancedOptions", connection == null ? null :
                        string.Join(";", connection.AdvancedOptions.Select(option => option.Key + "=" + option.Value)));
                    command.ExecuteNonQuery();
                }
            }
        }
    }
}
