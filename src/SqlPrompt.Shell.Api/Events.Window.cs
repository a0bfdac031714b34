// Declarations of SSMS's window events as SQL Prompt's shell raises them.
namespace ZalriLio.SqlPrompt.Shell.Api.Events.Window {

    public interface IWindowEventsRegister {
        void RegisterForWindowActivatedEvents(IHandleWindowActivatedEvents handler);
    }

    public interface IHandleWindowActivatedEvents {
        void OnWindowActivated(IWindowWrapper gotFocus, IWindowWrapper lostFocus);
    }
}
