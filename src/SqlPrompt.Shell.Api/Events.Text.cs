// Declarations of SSMS's text events as SQL Prompt's shell raises them.
namespace ZalriLio.SqlPrompt.Shell.Api.Events.Text {

    public interface ITextEventsRegister {
        void RegisterForLineChangedEvents(IHandleTextLineChangedEvents handler);
    }

    public interface IHandleTextLineChangedEvents {
        void OnLineChanged(ITextPointWrapper start, ITextPointWrapper end);
    }
}
