// Stands in for SSMS with SQL Prompt's shell: its query windows, the events it raises and the services it
// hands SQL History.
namespace ZalriLio.SqlPrompt.Ssms {

    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using ZalriLio.SqlPrompt.Shell.Api;
    using ZalriLio.SqlPrompt.Shell.Api.Events;
    using ZalriLio.SqlPrompt.Shell.Api.Events.Documents;
    using ZalriLio.SqlPrompt.Shell.Api.Events.Query;
    using ZalriLio.SqlPrompt.Shell.Api.Events.Text;
    using ZalriLio.SqlPrompt.Shell.Api.Events.Window;
    using ZalriLio.SqlPrompt.UsageReporting.ErrorReporting;

    internal sealed class Shell :
        IShellEventsRegister,
        IWindowEventsRegister,
        IDocumentEventsRegister,
        IQueryEventsRegister,
        ITextEventsRegister,
        IDTEWrapper,
        IConnectionInfoRetriever,
        IAuthenticationTypeConverter,
        IErrorReporterWithUI {

        private readonly Dictionary<Type, List<object>> _handlers = new Dictionary<Type, List<object>>();
        private readonly List<QueryWindow> _windows = new List<QueryWindow>();
        private QueryWindow _active;

        public IWindowEventsRegister WindowEventsRegister => this;
        public IDocumentEventsRegister DocumentEventsRegister => this;
        public IQueryEventsRegister QueryEventsRegister => this;
        public ITextEventsRegister TextEventsRegister => this;
        public IDocumentWrapper ActiveDocument => _active;

        public void RegisterForWindowActivatedEvents(IHandleWindowActivatedEvents handler) => Register(handler);
        public void RegisterForDocumentOpenedEvents(IHandleDocumentOpenedEvents handler) => Register(handler);
        public void RegisterForDocumentSavedEvents(IHandleDocumentSavedEvents handler) => Register(handler);
        public void RegisterForDocumentClosingEvents(IHandleDocumentClosingEvents handler) => Register(handler);
        public void RegisterForConnectedEvents(IHandleQueryConnectedEvents handler) => Register(handler);
        public void RegisterForAfterExecuteEvents(IHandleQueryExecutedEvents handler) => Register(handler);
        public void RegisterForDisconnectedEvents(IHandleQueryDisconnectedEvents handler) => Register(handler);
        public void RegisterForLineChangedEvents(IHandleTextLineChangedEvents handler) => Register(handler);

        public IReadOnlyList<IConnectionInfo> GetConnectionInfo(ITextViewWrapper textView) =>
            ((QueryWindow)textView).ServerName == null ? null : new[] { (QueryWindow)textView };

        public AuthenticationType ConvertSsmsAuthenticationMethod(int authenticationMethod) =>
            (AuthenticationType)authenticationMethod;

        public void Do(Action action) {
            try {
                action();
            } catch (Exception exception) {
                Console.Error.WriteLine(exception.Message);
            }
        }

        public void Play(string line) {
            var words = line.Split(' ');
            var path = words.Length > 1 ? Path.GetFullPath(words[1]) : null;
            switch (words[0]) {
                case "open":
                    var window = new QueryWindow(path);
                    _windows.Add(window);
                    Raise<IHandleDocumentOpenedEvents>(handler => handler.OnDocumentOpened(window));
                    Activate(window);
                    break;
                case "activate":
                    Activate(_windows.First(open => open.FullName == path));
                    break;
                case "type":
                    _active.Text += line.Substring(5) + "\n";
                    Raise<IHandleTextLineChangedEvents>(handler => handler.OnLineChanged(null, null));
                    break;
                case "connect":
                    _active.Connect(words[1], words[2], words[3], int.Parse(words[4]));
                    Raise<IHandleQueryConnectedEvents>(handler => handler.OnQueryConnected());
                    break;
                case "execute":
                    Raise<IHandleQueryExecutedEvents>(handler => handler.OnQueryExecuted());
                    break;
                case "disconnect":
                    _active.Connect(null, null, null, 0);
                    Raise<IHandleQueryDisconnectedEvents>(handler => handler.OnQueryDisconnected());
                    break;
                case "save":
                    _active.FullName = path ?? _active.FullName;
                    File.WriteAllText(_active.FullName, _active.Text);
                    Raise<IHandleDocumentSavedEvents>(handler => handler.OnDocumentSaved(_active));
                    break;
                case "close":
                    Raise<IHandleDocumentClosingEvents>(handler => handler.OnDocumentClosing(_active));
                    _windows.Remove(_active);
                    _active = null;
                    break;
            }
        }

        private void Activate(QueryWindow window) {
            var lostFocus = _active;
            _active = window;
            Raise<IHandleWindowActivatedEvents>(handler => handler.OnWindowActivated(window, lostFocus));
        }

        private void Register<T>(T handler) {
            if (!_handlers.TryGetValue(typeof(T), out var handlers)) {
                _handlers[typeof(T)] = handlers = new List<object>();
            }
            handlers.Add(handler);
        }

        private void Raise<T>(Action<T> raise) {
            if (_handlers.TryGetValue(typeof(T), out var handlers)) {
                handlers.Cast<T>().ToList().ForEach(raise);
            }
        }
    }
}
