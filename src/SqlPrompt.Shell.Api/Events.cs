// Declarations of the shell's event registers that SQL Prompt hands the SQL History module.
namespace ZalriLio.SqlPrompt.Shell.Api.Events {

    using ZalriLio.SqlPrompt.Shell.Api.Events.Documents;
    using ZalriLio.SqlPrompt.Shell.Api.Events.Query;
    using ZalriLio.SqlPrompt.Shell.Api.Events.Text;
    using ZalriLio.SqlPrompt.Shell.Api.Events.Window;

    /// <summary>
    /// One dependency on this reaches all four kinds of events.
    /// </summary>
    public interface IShellEventsRegister {
        IWindowEventsRegister WindowEventsRegister { get; }
        IDocumentEventsRegister DocumentEventsRegister { get; }
        IQueryEventsRegister QueryEventsRegister { get; }
        ITextEventsRegister TextEventsRegister { get; }
    }
}
