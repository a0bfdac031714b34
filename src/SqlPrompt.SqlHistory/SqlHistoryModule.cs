/*
 * Registers SqlHistory as a singleton. It also wires IDocumentEventsProcessor as the
 * error-handling wrapper around DocumentEventsProcessor, then loads the client module.
 */
namespace ZalriLio.SqlPrompt.SqlHistory {

    using Ninject;
    using Ninject.Modules;
    using ZalriLio.SqlPrompt.SqlHistory.Client;
    using ZalriLio.SqlPrompt.SqlHistory.Monitoring;
    
    public sealed class SqlHistoryModule : NinjectModule {

        public override void Load() {
            Bind<ISqlHistory>().To<SqlHistory>().InSingletonScope();
            // Requests for IDocumentEventsProcessor get the wrapper. Only the wrapper's own
            // constructor receives the inner DocumentEventsProcessor, through the contextual
            // binding below.
            Bind<IDocumentEventsProcessor>().To<ErrorHandlingDocumentEventsProcessor>();
            Bind<IDocumentEventsProcessor>()
                .To<DocumentEventsProcessor>()
                .WhenInjectedInto<ErrorHandlingDocumentEventsProcessor>();
            KernelInstance.Load<SqlHistoryClientModule>();
        }
    }
}
