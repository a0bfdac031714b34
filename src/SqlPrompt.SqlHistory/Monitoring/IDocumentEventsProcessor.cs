/*
 * Lists the eight document and query events that get recorded. Each event takes the document it
 * concerns.
 */
namespace ZalriLio.SqlPrompt.SqlHistory.Monitoring {

    using ZalriLio.SqlPrompt.Shell.Api;
    
    internal interface IDocumentEventsProcessor {
        void OnWindowActivated(IDocumentWrapper document);
        void OnDocumentOpened(IDocumentWrapper document);
        void OnDocumentSaved(IDocumentWrapper document);
        void OnDocumentClosing(IDocumentWrapper document);
        void OnQueryConnected(IDocumentWrapper document);
        void OnQueryExecuted(IDocumentWrapper document);
        void OnQueryDisconnected(IDocumentWrapper document);
        void OnLineChanged(IDocumentWrapper document);
    }
}
