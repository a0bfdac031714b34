// Declarations of SSMS's document events as SQL Prompt's shell raises them.
namespace ZalriLio.SqlPrompt.Shell.Api.Events.Documents {

    /// <summary>
    /// Each method registers one handler for one kind of document event, and all three handler
    /// interfaces receive the IDocumentWrapper the event concerns.
    /// </summary>
    public interface IDocumentEventsRegister {
        void RegisterForDocumentOpenedEvents(IHandleDocumentOpenedEvents handler);
        void RegisterForDocumentSavedEvents(IHandleDocumentSavedEvents handler);
        void RegisterForDocumentClosingEvents(IHandleDocumentClosingEvents handler);
    }

    public interface IHandleDocumentOpenedEvents {
        void OnDocumentOpened(IDocumentWrapper document);
    }

    public interface IHandleDocumentSavedEvents {
        void OnDocumentSaved(IDocumentWrapper document);
    }

    public interface IHandleDocumentClosingEvents {
        void OnDocumentClosing(IDocumentWrapper document);
    }
}
