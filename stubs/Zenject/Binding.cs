// Stands in for Zenject's binding and binder types (Bind<T>().To<TImpl>().AsSingle(), Bind<T>().FromInstance(x)).
using System;

namespace Zenject
{
    internal class Binding
    {
        private Type _concrete;
        private object _instance;
        private bool _single;
        private bool _hasInstance;

        internal Binding(Type contract)
        {
            _concrete = contract;
        }

        internal void SetConcrete(Type concrete)
        {
            _concrete = concrete;
        }

        internal void SetSingle()
        {
            _single = true;
        }

        internal void SetInstance(object instance)
        {
            _instance = instance;
            _hasInstance = true;
        }

        internal object GetInstance(DiContainer container)
        {
            if (_hasInstance)
            {
                return _instance;
            }
            var created = container.Instantiate(_concrete);
            // Each binding here caches its own object. Zenject's AsSingle shares one object per
            // concrete type across all bindings.
            if (_single)
            {
                SetInstance(created);
            }
            return created;
        }
    }

    public class BindingBinder<TContract>
    {
        private readonly Binding _binding;

        internal BindingBinder(Binding binding)
        {
            _binding = binding;
        }

        public ScopeBinder To<TConcrete>() where TConcrete : TContract
        {
            _binding.SetConcrete(typeof(TConcrete));
            return new ScopeBinder(_binding);
        }

        public void FromInstance(TContract instance)
        {
            _binding.SetInstance(instance);
        }
    }

    public class ScopeBinder
    {
        private readonly Binding _binding;

        internal ScopeBinder(Binding binding)
        {
            _binding = binding;
        }

        public void AsSingle()
        {
            _binding.SetSingle();
        }
    }
}
