/*
 * Builds a storage-side SqlHistoryConnection from the editor's connection info for a text view. It
 * reads the display name, server, server type, user and advanced options from the info. It finds
 * the database in those options and maps the authentication type across two enum types. It returns
 * null when no connection info is found.
 */
namespace ZalriLio.SqlPrompt.SqlHistory.Monitoring {

    using ZalriLio.SqlPrompt.Shell.Api;
    using ZalriLio.SqlPrompt.SqlHistory.Storage.Api;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using AuthenticationType = ZalriLio.SqlPrompt.Shell.Api.AuthenticationType;
    
    internal sealed class ConnectionRetriever {

        private readonly IAuthenticationTypeConverter _authenticationTypeConverter;
        private readonly IConnectionInfoRetriever _connectionInfoRetriever;

        public ConnectionRetriever(
            IAuthenticationTypeConverter authenticationTypeConverter,
            IConnectionInfoRetriever connectionInfoRetriever) {
            _authenticationTypeConverter = authenticationTypeConverter;
            _connectionInfoRetriever = connectionInfoRetriever;
        }

        /// <summary>
        /// Only element 0 of the retrieved list is read. The method returns null when the retriever
        /// gives a null list or a null first entry.
        /// </summary>
        public SqlHistoryConnection RetrieveConnection(
            ITextViewWrapper textView) {
            // Because we don't have a way to identify which connection we need for a given document, we will always use the first one
            var zalrilioUiConnectionInfo = _connectionInfoRetriever.GetConnectionInfo(textView)?[0];
            if (zalrilioUiConnectionInfo == null) {
                return null;
            }

            AuthenticationType authenticationType =
                _authenticationTypeConverter.ConvertSsmsAuthenticationMethod(
                    zalrilioUiConnectionInfo.AuthenticationType);
            // ToDictionary uses the default case-sensitive string comparer. Two options with the
            // same name make it throw ArgumentException.
            IReadOnlyDictionary<string, string> advancedConnectionOptions = zalrilioUiConnectionInfo.AdvancedOptions.ToDictionary(x => x.Item1, x => x.Item2);
            // The lookup is an exact-case match on "DATABASE". If the key is missing, the
            // connection gets an empty database name rather than null.
            if ( !advancedConnectionOptions.TryGetValue( "DATABASE", out var database ) )
                database = string.Empty;

            return new SqlHistoryConnection(
                zalrilioUiConnectionInfo.DisplayName,
                zalrilioUiConnectionInfo.ServerName,
                zalrilioUiConnectionInfo.ServerType,
                ConvertToSqlHistoryAuth(
                    authenticationType),
                database,
                zalrilioUiConnectionInfo.UserName,
                advancedConnectionOptions);
        }

        /// <summary>
        /// Maps each of the six named shell values to its storage counterpart.
        /// WindowsAuthentication becomes Windows, and the other five keep their names. Any other
        /// value throws NotSupportedException.
        /// </summary>
        private static Storage.Api.AuthenticationType
            ConvertToSqlHistoryAuth(AuthenticationType authenticationType) {

            if (authenticationType == AuthenticationType.NotSpecified)
                return Storage.Api.AuthenticationType.NotSpecified;
            
            if (authenticationType == AuthenticationType.SqlPassword)
                return Storage.Api.AuthenticationType.SqlPassword;

            if (authenticationType == AuthenticationType.WindowsAuthentication)
                return Storage.Api.AuthenticationType.Windows;

            if (authenticationType == AuthenticationType.ActiveDirectoryIntegrated)
                return Storage.Api.AuthenticationType.ActiveDirectoryIntegrated;
            
            if (authenticationType == AuthenticationType.ActiveDirectoryPassword)
                return Storage.Api.AuthenticationType.ActiveDirectoryPassword;

            if (authenticationType == AuthenticationType.ActiveDirectoryUniversal)
                return Storage.Api.AuthenticationType.ActiveDirectoryUniversal;

            throw new NotSupportedException($"Unknown authentication type: {authenticationType}");
        }
    }
}
