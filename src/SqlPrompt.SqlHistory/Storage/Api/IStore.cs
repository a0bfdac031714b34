/*
 * Declares SQL History's storage: adding a document revision, either contents only or with name
 * and connection, and moving a path's revisions to a new path; SaveReason names the triggering
 * event.
 */
namespace ZalriLio.SqlPrompt.SqlHistory.Storage.Api {

    public interface IStore {
        void AddContentsRevision(string fullName, string contents, SaveReason reason);
        void AddFullRevision(string fullName, string contents, string name, SqlHistoryConnection connection, SaveReason reason);
        void Rename(string oldPath, string newPath, string name, SqlHistoryConnection connection);
    }

    public enum SaveReason {
        WindowActivated,
        DocumentOpened,
        DocumentSaved,
        DocumentClosing,
        QueryConnected,
        QueryExecuted,
        CursorDocumentTimerLapse
    }
}
