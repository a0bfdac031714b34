/*
 * Binds IStore and IBackgroundProcess to one shared SqlHistoryStore, so both services resolve to
 * the same instance.
 */
namespace ZalriLio.SqlPrompt.SqlHistory.Client {

    using Ninject.Modules;
    using ZalriLio.SqlPrompt.SqlHistory.Storage.Api;

    public sealed class SqlHistoryClientModule : NinjectModule {

        public override void Load() {
            Bind<IStore, IBackgroundProcess>().To<SqlHistoryStore>().InSingletonScope();
        }
    }
}
