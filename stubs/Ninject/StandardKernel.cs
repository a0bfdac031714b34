// Stands in for Ninject, which no package registry here serves: the kernel and binding members that
// SQL History and its start call, doing constructor injection for real.
namespace Ninject {

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Ninject.Modules;

    public interface IKernel : IDisposable {
        void Load<TModule>() where TModule : NinjectModule, new();
        Binding Bind<T>();
        Binding Bind<T1, T2>();
    }

    public sealed class Binding {

        internal Type Implementation { get; private set; }
        internal Type Target { get; private set; }
        internal bool Singleton { get; private set; }
        internal object Instance { get; set; }

        public Binding To<TImplementation>() {
            Implementation = typeof(TImplementation);
            return this;
        }

        public void ToConstant(object value) => Instance = value;

        public void InSingletonScope() => Singleton = true;

        public void WhenInjectedInto<T>() => Target = typeof(T);
    }

    public sealed class StandardKernel : IKernel {

        private readonly List<KeyValuePair<Type, Binding>> _bindings = new List<KeyValuePair<Type, Binding>>();
        private readonly List<IDisposable> _disposables = new List<IDisposable>();

        public StandardKernel(params NinjectModule[] modules) {
            foreach (var module in modules) {
                Load(module);
            }
        }

        public void Load<TModule>() where TModule : NinjectModule, new() => Load(new TModule());

        public Binding Bind<T>() => Bind(typeof(T));

        public Binding Bind<T1, T2>() => Bind(typeof(T1), typeof(T2));

        public T Get<T>() => (T)Resolve(typeof(T), null);

        public void Dispose() => _disposables.ForEach(disposable => disposable.Dispose());

        private void Load(NinjectModule module) {
            module.KernelInstance = this;
            module.Load();
        }

        private Binding Bind(params Type[] services) {
            var binding = new Binding();
            _bindings.AddRange(services.Select(service => new KeyValuePair<Type, Binding>(service, binding)));
            return binding;
        }

        private object Resolve(Type service, Type target) {
            var binding = _bindings
                .Where(pair => pair.Key == service && (pair.Value.Target == null || pair.Value.Target == target))
                .Select(pair => pair.Value)
                .OrderBy(candidate => candidate.Target == null)
                .FirstOrDefault();
            if (binding?.Instance != null) {
                return binding.Instance;
            }

            // An unbound interface has no constructors, so First below throws
            // InvalidOperationException in this stub, where Ninject throws ActivationException for
            // a missing binding.
            var type = binding?.Implementation ?? service;
            var constructor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).First();
            var instance = constructor.Invoke(
                constructor.GetParameters().Select(parameter => Resolve(parameter.ParameterType, type)).ToArray());
            if (binding?.Singleton == true) {
                binding.Instance = instance;
                if (instance is IDisposable disposable) {
                    _disposables.Add(disposable);
                }
            }
            return instance;
        }
    }
}
