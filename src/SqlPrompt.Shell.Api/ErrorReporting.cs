// Declaration of SQL Prompt's error reporter, handed to the SQL History module.
namespace ZalriLio.SqlPrompt.UsageReporting.ErrorReporting {

    using System;

    public interface IErrorReporterWithUI {
        void Do(Action action);
    }
}
