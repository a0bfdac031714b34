/*
 * Turns editor document events into store revisions. Some events save contents only, while others
 * add the document name and the current connection. It also keeps a map from each open document to
 * the path it was last stored under. A save under a new path becomes a store rename before the new
 * revision is written.
 */
namespace ZalriLio.SqlPrompt.SqlHistory.Monitoring {

    using ZalriLio.SqlPrompt.Options.TabHistory;
    using ZalriLio.SqlPrompt.Shell.Api;
    using ZalriLio.SqlPrompt.SqlHistory.Storage.Api;
    using System.Collections.Generic;
    
    internal sealed class DocumentEventsProcessor : IDocumentEventsProcessor {

        private readonly IStore _store;
        private readonly ConnectionRetriever _connectionRetriever;
        private readonly TabHistoryOptions _tabHistoryOptions;

        /// <summary>
        /// An entry is added when a document opens, updated after a rename and removed when the
        /// document closes. Documents that were never reported as opened have no entry, so saving
        /// them never causes a rename.
        /// </summary>
        private readonly Dictionary<IDocumentWrapper, string> _storedPaths =
            new Dictionary<IDocumentWrapper, string>();

        public DocumentEventsProcessor(
            IStore store, 
            ConnectionRetriever connectionRetriever, 
            TabHistoryOptions tabHistoryOptions) {
            _store = store;
            _connectionRetriever = connectionRetriever;
            _tabHistoryOptions = tabHistoryOptions;
        }

        /// <summary>
        /// Stores only the path and the contents, capped at MaximumQuerySize. No name or connection
        /// is looked up for this event.
        /// </summary>
        public void OnWindowActivated(IDocumentWrapper document) {
            string contents = document.GetContents(
                _tabHistoryOptions.MaximumQuerySize);
            _store.AddContentsRevision(
                fullName: document.FullName,
                contents: contents,
                reason: Storage.Api.SaveReason.WindowActivated);
        }

        public void OnDocumentOpened(IDocumentWrapper document) {
            _storedPaths[document] = document.FullName;
            AddFullRevision(
                document,
                Storage.Api.SaveReason.DocumentOpened);
        }

        /// <summary>
        /// Example: a document opened as a.sql and saved as b.sql calls Rename(a.sql, b.sql, …) and
        /// updates the map to b.sql. The full revision is then added under b.sql.
        /// </summary>
        public void OnDocumentSaved(IDocumentWrapper document) {
            if (_storedPaths.TryGetValue(
                document,
                out var path) &&
                document.FullName != path) {
                _store.Rename(
                    path,
                    document.FullName,
                    document.GetName(),
                    _connectionRetriever.RetrieveConnection(document.GetTextView()));
                _storedPaths[document] = document.FullName;
            }

            AddFullRevision(
                document,
                Storage.Api.SaveReason.DocumentSaved);
        }

        /// <summary>
        /// The map entry is removed before the contents are read. When GetContents returns null, no
        /// revision is stored.
        /// </summary>
        public void OnDocumentClosing(IDocumentWrapper document) {
            _storedPaths.Remove(document);

            string contents = document.GetContents(_tabHistoryOptions.MaximumQuerySize);
            if (contents != null) {
                AddFullRevision(
                    document,
                    Storage.Api.SaveReason.DocumentClosing,
                    contents:contents);
            }
        }

        public void OnQueryConnected(IDocumentWrapper document) {
            AddFullRevision(
                document,
                Storage.Api.SaveReason.QueryConnected);
        }

        public void OnQueryExecuted(IDocumentWrapper document) {
            AddFullRevision(
                document,
                Storage.Api.SaveReason.QueryExecuted);
        }

        public void OnQueryDisconnected(IDocumentWrapper document) {
            AddFullRevision(
                document,
                SaveReason.QueryConnected);
        }

        /// <summary>
        /// Called after the typing delay in TextChangedWatcher has elapsed. Like a window
        /// activation, it stores contents only.
        /// </summary>
        public void OnLineChanged(IDocumentWrapper document) {
            string contents = document.GetContents(_tabHistoryOptions.MaximumQuerySize);
            _store.AddContentsRevision(
                document.FullName,
                contents,
                Storage.Api.SaveReason.CursorDocumentTimerLapse);
        }

        /// <summary>
        /// When contents are passed in, they are used as given. OnDocumentClosing passes the text
        /// it has already read and null-checked. The connection may be null when the text view has
        /// no connection info.
        /// </summary>
        private void AddFullRevision(
            IDocumentWrapper document,
            SaveReason saveReason,
            string contents = null) {
            if (contents == null) {
                contents = document.GetContents(_tabHistoryOptions.MaximumQuerySize);
            }

            var connection = _connectionRetriever.RetrieveConnection(document.GetTextView());
            _store.AddFullRevision(
                document.FullName,
                contents,
                document.GetName(),
                connection,
                saveReason);
        }
    }
}
