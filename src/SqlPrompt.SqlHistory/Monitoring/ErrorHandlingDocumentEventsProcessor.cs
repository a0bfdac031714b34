/*
 * Wraps another IDocumentEventsProcessor. Each of its eight event methods is passed as a lambda to
 * the error reporter's Do method, together with the same document. What happens when the inner
 * call throws is decided by that reporter.
 */
namespace ZalriLio.SqlPrompt.SqlHistory.Monitoring {
    using ZalriLio.SqlPrompt.Shell.Api;
    using ZalriLio.SqlPrompt.UsageReporting.ErrorReporting;

    internal sealed class ErrorHandlingDocumentEventsProcessor : IDocumentEventsProcessor {

        private readonly IErrorReporterWithUI _errorReporter;
        /// <summary>
        /// In the module bindings this is the DocumentEventsProcessor. The wrapper adds no
        /// behaviour of its own beyond routing each call through Do.
        /// </summary>
        private readonly IDocumentEventsProcessor _processor;

        public ErrorHandlingDocumentEventsProcessor(
            IErrorReporterWithUI errorReporter,
            IDocumentEventsProcessor processor) {
            _errorReporter = errorReporter;
            _processor = processor;
        }

        public void OnWindowActivated(IDocumentWrapper document) {
            _errorReporter.Do(() => _processor.OnWindowActivated(document));
        }

        public void OnDocumentOpened(IDocumentWrapper document) {
            _errorReporter.Do(() => _processor.OnDocumentOpened(document));
        }

        public void OnDocumentSaved(IDocumentWrapper document) {
            _errorReporter.Do(() => _processor.OnDocumentSaved(document));
        }

        public void OnDocumentClosing(IDocumentWrapper document) {
            _errorReporter.Do(() => _processor.OnDocumentClosing(document));
        }

        public void OnQueryConnected(IDocumentWrapper document) {
            _errorReporter.Do(() => _processor.OnQueryConnected(document));
        }

        public void OnQueryExecuted(IDocumentWrapper document) {
            _errorReporter.Do(() => _processor.OnQueryExecuted(document));
        }

        public void OnQueryDisconnected(IDocumentWrapper document) {
            _errorReporter.Do(() => _processor.OnQueryDisconnected(document));
        }

        public void OnLineChanged(IDocumentWrapper document) {
            _errorReporter.Do(() => _processor.OnLineChanged(document));
        }
    }
}
