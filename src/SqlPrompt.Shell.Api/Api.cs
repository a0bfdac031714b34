// Declarations of what SQL Prompt's shell hands the SQL History module inside SSMS.
namespace ZalriLio.SqlPrompt.Shell.Api {

    using System;
    using System.Collections.Generic;

    public interface IDocumentWrapper {
        string FullName { get; }
        string GetContents(int maximumSize);
        string GetName();
        ITextViewWrapper GetTextView();
    }

    public interface ITextViewWrapper {
    }

    public interface IWindowWrapper {
        IDocumentWrapper Document { get; }
    }

    public interface IDTEWrapper {
        IDocumentWrapper ActiveDocument { get; }
    }

    public interface ITextPointWrapper {
    }

    /// <summary>
    /// Has the same six members in the same order as SQL History's own AuthenticationType, which
    /// names the third one Windows instead of WindowsAuthentication.
    /// </summary>
    public enum AuthenticationType {
        NotSpecified,
        SqlPassword,
        WindowsAuthentication,
        ActiveDirectoryIntegrated,
        ActiveDirectoryPassword,
        ActiveDirectoryUniversal
    }

    public interface IAuthenticationTypeConverter {
        AuthenticationType ConvertSsmsAuthenticationMethod(int authenticationMethod);
    }

    public interface IConnectionInfo {
        string DisplayName { get; }
        string ServerName { get; }
        string ServerType { get; }
        /// <summary>
        /// A plain int rather than the enum above; ConvertSsmsAuthenticationMethod takes such an
        /// int and returns an AuthenticationType.
        /// </summary>
        int AuthenticationType { get; }
        string UserName { get; }
        /// <summary>
        /// Options come as string pairs, whereas SqlHistoryConnection holds them as a read-only
        /// dictionary.
        /// </summary>
        IEnumerable<Tuple<string, string>> AdvancedOptions { get; }
    }

    public interface IConnectionInfoRetriever {
        IReadOnlyList<IConnectionInfo> GetConnectionInfo(ITextViewWrapper textView);
    }
}
