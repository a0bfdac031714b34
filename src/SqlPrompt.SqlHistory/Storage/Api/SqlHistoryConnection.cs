/*
 * Holds the server connection that a full revision is recorded with, as an immutable value set
 * once through the constructor. Its AuthenticationType is SQL History's own enum, distinct from
 * the shell's, and the store writes member names, so Windows is stored as "Windows". The store
 * joins AdvancedOptions into one "key=value;..." string in the dictionary's own order.
 */
namespace ZalriLio.SqlPrompt.SqlHistory.Storage.Api {

    using System.Collections.Generic;

    public enum AuthenticationType {
        NotSpecified,
        SqlPassword,
        Windows,
        ActiveDirectoryIntegrated,
        ActiveDirectoryPassword,
        ActiveDirectoryUniversal
    }

    public sealed class SqlHistoryConnection {

        public SqlHistoryConnection(
            string displayName,
            string serverName,
            string serverType,
            AuthenticationType authenticationType,
            string database,
            string userName,
            IReadOnlyDictionary<string, string> advancedOptions) {
            DisplayName = displayName;
            ServerName = serverName;
            ServerType = serverType;
            AuthenticationType = authenticationType;
            Database = database;
            UserName = userName;
            AdvancedOptions = advancedOptions;
        }

        public string DisplayName { get; }
        public string ServerName { get; }
        public string ServerType { get; }
        public AuthenticationType AuthenticationType { get; }
        public string Database { get; }
        public string UserName { get; }
        public IReadOnlyDictionary<string, string> AdvancedOptions { get; }
    }
}
