// Declarations of SSMS's query events as SQL Prompt's shell raises them.
namespace ZalriLio.SqlPrompt.Shell.Api.Events.Query {

    /// <summary>
    /// Unlike the document handlers, none of the three query handlers receives an argument, so a
    /// handler has to find the affected document itself.
    /// </summary>
    public interface IQueryEventsRegister {
        void RegisterForConnectedEvents(IHandleQueryConnectedEvents handler);
        void RegisterForAfterExecuteEvents(IHandleQueryExecutedEvents handler);
        void RegisterForDisconnectedEvents(IHandleQueryDisconnectedEvents handler);
    }

    public interface IHandleQueryConnectedEvents {
        void OnQueryConnected();
    }

    public interface IHandleQueryExecutedEvents {
        void OnQueryExecuted();
    }

    public interface IHandleQueryDisconnectedEvents {
        void OnQueryDisconnected();
    }
}
