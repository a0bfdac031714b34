// Stands in for Ninject's modules, which no package registry here serves.
namespace Ninject.Modules {

    public abstract class NinjectModule {

        public IKernel KernelInstance { get; internal set; }

        public abstract void Load();

        protected Binding Bind<T>() => KernelInstance.Bind<T>();

        protected Binding Bind<T1, T2>() => KernelInstance.Bind<T1, T2>();
    }
}
