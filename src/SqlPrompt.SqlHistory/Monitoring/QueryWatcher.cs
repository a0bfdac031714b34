/*
 * Subscribes to shell window, document and query events, then forwards them to the document events
 * processor. Document events already carry their document and are passed on when it is not null.
 * Query events carry no document, so the editor's active document at that moment is used instead.
 * Nothing is received until Initialize registers this instance.
 */
namespace ZalriLio.SqlPrompt.SqlHistory.Monitoring {

    using ZalriLio.SqlPrompt.Shell.Api;
    using ZalriLio.SqlPrompt.Shell.Api.Events;
    using ZalriLio.SqlPrompt.Shell.Api.Events.Documents;
    using ZalriLio.SqlPrompt.Shell.Api.Events.Query;
    using ZalriLio.SqlPrompt.Shell.Api.Events.Window;
    
    internal sealed class QueryWatcher :
        IHandleWindowActivatedEvents,
        IHandleDocumentOpenedEvents,
        IHandleDocumentSavedEvents,
        IHandleDocumentClosingEvents,
        IHandleQueryConnectedEvents,
        IHandleQueryExecutedEvents,
        IHandleQueryDisconnectedEvents {
        
        private readonly IShellEventsRegister _shellEventsRegister;
        private readonly IDTEWrapper _dte;
        private readonly IDocumentEventsProcessor _documentEventsProcessor;

        public QueryWatcher(
            IShellEventsRegister shellEventsRegister,
            IDTEWrapper dte,
            IDocumentEventsProcessor documentEventsProcessor) {
            _shellEventsRegister = shellEventsRegister;
            _dte = dte;
            _documentEventsProcessor = documentEventsProcessor;
        }

        /// <summary>
        /// Registers this instance for seven events: one window event, three document events and
        /// three query events. Line-change events are handled separately by TextChangedWatcher.
        /// </summary>
        public void Initialize() {
            _shellEventsRegister.WindowEventsRegister.RegisterForWindowActivatedEvents(this);

            var documentEvents = _shellEventsRegister.DocumentEventsRegister;
            documentEvents.RegisterForDocumentOpenedEvents(this);
            documentEvents.RegisterForDocumentSavedEvents(this);
            documentEvents.RegisterForDocumentClosingEvents(this);

            var queryEvents = _shellEventsRegister.QueryEventsRegister;
            queryEvents.RegisterForConnectedEvents(this);
            queryEvents.RegisterForAfterExecuteEvents(this);
            queryEvents.RegisterForDisconnectedEvents(this);
        }

        /// <summary>
        /// The window losing focus is the one reported, so the text recorded is what the user is
        /// leaving. Windows without a document are ignored. When nothing lost focus, lostFocus is
        /// null and nothing is reported.
        /// </summary>
        public void OnWindowActivated(IWindowWrapper gotFocus, IWindowWrapper lostFocus) {
            if (lostFocus?.Document != null) {
                _documentEventsProcessor.OnWindowActivated(
                    lostFocus.Document);
            }
        }

        public void OnDocumentOpened(IDocumentWrapper document) {
            if (document != null) {
                _documentEventsProcessor.OnDocumentOpened(document);
            }
        }

        public void OnDocumentSaved(IDocumentWrapper document) {
            if (document != null) {
                _documentEventsProcessor.OnDocumentSaved(document);
            }
        }

        public void OnDocumentClosing(IDocumentWrapper document) {
            if (document != null) {
                _documentEventsProcessor.OnDocumentClosing(document);
            }
        }

        /// <summary>
        /// ActiveDocument is read at event time, so the revision is tied to whichever document is
        /// active then. If no document is active, nothing is recorded.
        /// </summary>
        public void OnQueryConnected() {
            if (_dte.ActiveDocument != null) {
                _documentEventsProcessor.OnQueryConnected(_dte.ActiveDocument);
            }
        }

        public void OnQueryExecuted() {
            if (_dte.ActiveDocument != null) {
                _documentEventsProcessor.OnQueryExecuted(_dte.ActiveDocument);
            }
        }

        public void OnQueryDisconnected() {
            if (_dte.ActiveDocument != null) {
                _documentEventsProcessor.OnQueryDisconnected(_dte.ActiveDocument);
            }
        }
    }
}
