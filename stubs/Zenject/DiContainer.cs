// Stands in for Zenject's DiContainer (the DI container of the Zenject package): bindings by contract type,
// lazy singletons and instances, constructor injection (the public constructor with the most parameters; an unbound
// concrete class is created the same way); only the members the game calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Zenject
{
    public class DiContainer
    {
        private readonly Dictionary<Type, List<Binding>> _bindings = new Dictionary<Type, List<Binding>>();

        public BindingBinder<TContract> Bind<TContract>()
        {
            var binding = new Binding(typeof(TContract));
            if (!_bindings.TryGetValue(typeof(TContract), out var list))
            {
                list = new List<Binding>();
                _bindings[typeof(TContract)] = list;
            }
            list.Add(binding);
            return new BindingBinder<TContract>(binding);
        }

        public BindingBinder<TContract> Rebind<TContract>()
        {
            _bindings.Remove(typeof(TContract));
            return Bind<TContract>();
        }

        public TContract Resolve<TContract>()
        {
            return (TContract)Resolve(typeof(TContract), true);
        }

        private object Resolve(Type type, bool requireBinding)
        {
            if (type == typeof(DiContainer))
            {
                return this;
            }
            if (_bindings.TryGetValue(type, out var list) && list.Count > 0)
            {
                if (list.Count > 1)
                {
                    throw new InvalidOperationException($"Found multiple matches when only one was expected for type '{type}'");
                }
                return list[0].GetInstance(this);
            }
            if (requireBinding || type.IsAbstract || type.IsInterface || type.IsValueType || type == typeof(string))
            {
                throw new InvalidOperationException($"Unable to resolve '{type}'");
            }
            return Instantiate(type);
        }

        internal object Instantiate(Type type)
        {
            var constructor = type.GetConstructors(BindingFlags.Public | BindingFlags.Instance)
                .OrderByDescending(c => c.GetParameters().Length)
                .FirstOrDefault();
            if (constructor == null)
            {
                throw new InvalidOperationException($"No public constructor on '{type}'");
            }
            // A parameter with a default value that nothing is bound for takes its default, as in Zenject.
            var args = constructor.GetParameters()
                .Select(p => p.HasDefaultValue && !_bindings.ContainsKey(p.ParameterType) ? p.DefaultValue : Resolve(p.ParameterType, false))
                .ToArray();
            return constructor.Invoke(args);
        }
    }
}
