// Stands in for SSMS with SQL Prompt loaded: builds the kernel as SQL Prompt does, starts SQL History and
// plays each line of standard input as the editor's events.
namespace ZalriLio.SqlPrompt.Ssms {

    using System;
    using Ninject;
    using ZalriLio.SqlPrompt.Shell.Api;
    using ZalriLio.SqlPrompt.Shell.Api.Events;
    using ZalriLio.SqlPrompt.SqlHistory;
    using ZalriLio.SqlPrompt.UsageReporting.ErrorReporting;

    internal static class Program {

        internal static StandardKernel CreateKernel(Shell shell) {
            var kernel = new StandardKernel(new SqlHistoryModule());
            kernel.Bind<IShellEventsRegister>().ToConstant(shell);
            kernel.Bind<IDTEWrapper>().ToConstant(shell);
            kernel.Bind<IConnectionInfoRetriever>().ToConstant(shell);
            kernel.Bind<IAuthenticationTypeConverter>().ToConstant(shell);
            kernel.Bind<IErrorReporterWithUI>().ToConstant(shell);
            return kernel;
        }

        private static void Main() {
            var shell = new Shell();
            using (var kernel = CreateKernel(shell)) {
                kernel.Get<ISqlHistory>().Initialize().Wait();
                string line;
                while ((line = Console.ReadLine()) != null) {
                    shell.Play(line);
                }
            }
        }
    }
}
