// Stands in for an SSMS query window: its document, text view and connection as SQL Prompt's shell wraps them.
namespace ZalriLio.SqlPrompt.Ssms {

    using System;
    using System.Collections.Generic;
    using System.IO;
    using ZalriLio.SqlPrompt.Shell.Api;

    internal sealed class QueryWindow : IDocumentWrapper, IWindowWrapper, ITextViewWrapper, IConnectionInfo {

        private string _database;

        public QueryWindow(string fullName) {
            FullName = fullName;
            Text = File.Exists(fullName) ? File.ReadAllText(fullName) : string.Empty;
        }

        public string FullName { get; set; }
        public string Text { get; set; }
        public IDocumentWrapper Document => this;
        public string DisplayName => ServerName;
        public string ServerName { get; private set; }
        public string ServerType => "Database Engine";
        public int AuthenticationType { get; private set; }
        public string UserName { get; private set; }
        public IEnumerable<Tuple<string, string>> AdvancedOptions => new[] { Tuple.Create("DATABASE", _database) };

        public string GetContents(int maximumSize) => Text.Length > maximumSize ? null : Text;

        public string GetName() => Path.GetFileName(FullName);

        public ITextViewWrapper GetTextView() => this;

        public void Connect(string serverName, string database, string userName, int authenticationType) {
            ServerName = serverName;
            _database = database;
            UserName = userName;
            AuthenticationType = authenticationType;
        }
    }
}
