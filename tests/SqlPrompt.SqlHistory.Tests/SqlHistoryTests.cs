/*
 * Drives SQL History with scripted editor sessions through Shell and Program.CreateKernel, then
 * reads back every row of the Revisions table to check what was recorded. Each test gets a fresh
 * temporary folder, used as the working directory for the query files and as the data folder for
 * the database, and deleted on Dispose. Each Play call is one session, so two calls in one test
 * add to the same database. Rows compare as pipe-joined path, name, contents, reason, server,
 * database, user and authentication type.
 */
namespace ZalriLio.SqlPrompt.SqlHistory.Tests {

    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using Microsoft.Data.Sqlite;
    using Xunit;
    using ZalriLio.SqlPrompt.Options.TabHistory;
    using ZalriLio.SqlPrompt.SqlHistory.Client;
    using ZalriLio.SqlPrompt.Ssms;

    public sealed class SqlHistoryTests : IDisposable {

        private const string Opened = "a.sql|a.sql||DocumentOpened||||";

        private readonly string _folder =
            Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

        public SqlHistoryTests() {
            // On Unix, .NET takes LocalApplicationData from XDG_DATA_HOME, so DatabasePath falls
            // inside this test's folder.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", _folder);
            Directory.SetCurrentDirectory(_folder);
        }

        public void Dispose() => Directory.Delete(_folder, true);

        [Fact]
        public void OpeningAQueryRecordsAFullRevision() {
            File.WriteAllText("a.sql", "select 1");
            Assert.Equal(new[] { "a.sql|a.sql|select 1|DocumentOpened||||" }, Play("open a.sql"));
        }

        [Fact]
        public void QueryEventsRecordFullRevisionsWithTheConnectionOfTheActiveWindow() {
            // The leading execute, with no window open, adds nothing; "2" converts to Windows; the
            // disconnect adds a QueryConnected row with the connection fields empty.
            Assert.Equal(
                new[] {
                    Opened,
                    "a.sql|a.sql||QueryConnected|srv|db|sa|Windows",
                    "a.sql|a.sql||QueryExecuted|srv|db|sa|Windows",
                    "a.sql|a.sql||QueryConnected||||"
                },
                Play("execute\nopen a.sql\nconnect srv db sa 2\nexecute\ndisconnect"));
        }

        [Fact]
        public void SwitchingWindowsRecordsTheContentsOfTheWindowLeft() {
            File.WriteAllText("a.sql", "select 1");
            // Skip(1) drops a.sql's own opened row; opening b.sql records b, then moving focus off
            // a records a's contents without a name.
            Assert.Equal(
                new[] { "b.sql|b.sql||DocumentOpened||||", "a.sql||select 1|WindowActivated||||" },
                Play("open a.sql\nopen b.sql").Skip(1));
        }

        [Fact]
        public void TypingRecordsTheContentsOnceAfterAPause() {
            // The wait runs before the kernel is disposed, and both typed lines are expected in a
            // single row.
            var rows = Play("open a.sql\ntype select 1\ntype from t", wait: 4000);
            Assert.Equal("a.sql||select 1\nfrom t\n|CursorDocumentTimerLapse||||", Assert.Single(rows.Skip(1)));
        }

        [Fact]
        public void ClosingRecordsTheFinalContentsUnlessTheQueryIsTooLarge() {
            File.WriteAllText("a.sql", "select 1");
            Play("open a.sql\nclose");
            File.WriteAllText("b.sql", "select 1");
            // The second Play adds to the same database; with MaximumQuerySize 4 the 8-character
            // "select 1" is too large, so b.sql's row has empty contents and no closing row
            // appears.
            Assert.Equal(
                new[] {
                    "a.sql|a.sql|select 1|DocumentOpened||||",
                    "a.sql|a.sql|select 1|DocumentClosing||||",
                    "b.sql|b.sql||DocumentOpened||||"
                },
                Play("open b.sql\nclose", new TabHistoryOptions { MaximumQuerySize = 4 }));
        }

        [Fact]
        public void SavingUnderANewNameMovesTheHistory() {
            // All rows show b.sql, including those first written for a.sql, since the store's
            // Rename rewrites Path and Name of every row with the old path.
            Assert.Equal(
                new[] {
                    "b.sql|b.sql||DocumentOpened||||",
                    "b.sql|b.sql|select 1\n|WindowActivated||||",
                    "b.sql|b.sql|select 1\n|DocumentSaved||||",
                    "b.sql|b.sql|select 1\n|QueryExecuted||||"
                },
                Play("open a.sql\ntype select 1\nactivate a.sql\nsave b.sql\nexecute"));
        }

        [Fact]
        public void AnUnknownAuthenticationIsReportedAndTheSessionGoesOn() {
            var errors = new StringWriter();
            Console.SetError(errors);
            // 9 names no AuthenticationType member; Shell.Do writes the exception's message to
            // standard error, the connect adds no row and the disconnect still records.
            Assert.Equal(new[] { Opened, "a.sql|a.sql||QueryConnected||||" }, Play("open a.sql\nconnect srv db sa 9\ndisconnect"));
            Assert.Contains("Unknown authentication type: 9", errors.ToString());
        }

        private static List<string> Play(string commands, TabHistoryOptions options = null, int wait = 0) {
            var shell = new Shell();
            using (var kernel = Program.CreateKernel(shell)) {
                if (options != null) {
                    kernel.Bind<TabHistoryOptions>().ToConstant(options);
                }
                kernel.Get<ISqlHistory>().Initialize().Wait();
                foreach (var line in commands.Split('\n')) {
                    shell.Play(line);
                }
                Thread.Sleep(wait);
            }

            using (var connection = new SqliteConnection("Data Source=" + SqlHistoryStore.DatabasePath + ";Pooling=False")) {
                connection.Open();
                var command = connection.CreateCommand();
                command.CommandText =
                    "SELECT Path, Name, Contents, Reason, ServerName, DatabaseName, UserName, AuthenticationType FROM Revisions";
                var rows = new List<string>();
                using (var reader = command.ExecuteReader()) {
                    while (reader.Read()) {
                        // A NULL column reads as DBNull, which joins as an empty string; the
                        // Replace strips the working folder prefix so paths read as bare file
                        // names.
                        rows.Add(string.Join("|", Enumerable.Range(0, reader.FieldCount).Select(i => reader[i]))
                            .Replace(Directory.GetCurrentDirectory() + "/", ""));
                    }
                }
                return rows;
            }
        }
    }
}
