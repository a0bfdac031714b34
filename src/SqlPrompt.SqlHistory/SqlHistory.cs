/*
 * Starts SQL history tracking. On a thread-pool task it initializes the background process, then
 * the query watcher, then the text-change watcher. Disposing it shuts down the background process.
 */
namespace ZalriLio.SqlPrompt.SqlHistory {

    using ZalriLio.SqlPrompt.SqlHistory.Client;
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using ZalriLio.SqlPrompt.SqlHistory.Monitoring;
    
    public interface ISqlHistory {
        Task Initialize();
    }

    internal sealed class SqlHistory : ISqlHistory, IDisposable {

        private readonly QueryWatcher _queryWatcher;
        private readonly TextChangedWatcher _textChangedWatcher;
        private readonly IBackgroundProcess _backgroundProcess;

        public SqlHistory(
            QueryWatcher queryWatcher,
            TextChangedWatcher textChangedWatcher,
            IBackgroundProcess backgroundProcess) {
            _queryWatcher = queryWatcher;
            _textChangedWatcher = textChangedWatcher;
            _backgroundProcess = backgroundProcess;
        }

        /// <summary>
        /// The three Initialize calls run in this order on one thread-pool task. The returned task
        /// completes, or faults, with them.
        /// </summary>
        public Task Initialize() =>
            Task.Factory.StartNew(
                () => {
                    _backgroundProcess.Initialize();
                    _queryWatcher.Initialize();
                    _textChangedWatcher.Initialize();
                },
                CancellationToken.None,
                TaskCreationOptions.None,
                TaskScheduler.Default);

        public void Dispose() =>
            _backgroundProcess?.Shutdown();
    }
}
