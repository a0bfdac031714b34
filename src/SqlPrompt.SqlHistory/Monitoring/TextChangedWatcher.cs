/*
 * Debounces line-change events so the processor only hears about edits after typing has paused for
 * Delay. Each change cancels the pending notification and schedules a new one for the then-active
 * document.
 */
namespace ZalriLio.SqlPrompt.SqlHistory.Monitoring {

    using ZalriLio.SqlPrompt.Shell.Api;
    using ZalriLio.SqlPrompt.Shell.Api.Events;
    using ZalriLio.SqlPrompt.Shell.Api.Events.Text;
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    
    internal sealed class TextChangedWatcher :
        IHandleTextLineChangedEvents {

        /// <summary>
        /// The length of the quiet period, three seconds by default. It is internal and settable,
        /// so callers in this assembly can change it.
        /// </summary>
        internal TimeSpan Delay { get; set; } = TimeSpan.FromSeconds(3);

        /// <summary>
        /// Replaced on every line change. It always belongs to the most recently scheduled
        /// notification.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        private readonly IDocumentEventsProcessor _documentEventsProcessor;
        private readonly IShellEventsRegister _shellEventsRegister;
        private readonly IDTEWrapper _dteWrapper;

        public TextChangedWatcher(
            IShellEventsRegister shellEventsRegister,
            IDTEWrapper dteWrapper,
            IDocumentEventsProcessor documentEventsProcessor) {
            _shellEventsRegister = shellEventsRegister;
            _dteWrapper = dteWrapper;
            _documentEventsProcessor = documentEventsProcessor;
        }

        public void Initialize() {
            _shellEventsRegister.TextEventsRegister.RegisterForLineChangedEvents(this);
        }
        /// <summary>
        /// Example: changes at 0 s, 1 s and 2 s cancel the first two delays, so only one
        /// notification runs, at about 5 s. The active document is captured now, not when the delay
        /// ends. The continuation runs on the thread pool and receives the same token, so a
        /// cancelled delay never runs it.
        /// </summary>
        public void OnLineChanged(
            ITextPointWrapper start,
            ITextPointWrapper end) {
            _cancellationTokenSource.Cancel();
            _cancellationTokenSource = new CancellationTokenSource();
            var document = _dteWrapper.ActiveDocument;

            Task
                .Delay(Delay, _cancellationTokenSource.Token)
                .ContinueWith(
                    _ => {
                        if (document != null) {
                            _documentEventsProcessor.OnLineChanged(
                                document);
                        }
                    },
                    _cancellationTokenSource.Token,
                    TaskContinuationOptions.None,
                    TaskScheduler.Default);
        }
    }
}
