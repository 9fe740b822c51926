/*
 * Implements proxies for interfaces on DispatchProxy: every call lands in Invoke, which records it
 * and then answers by a fixed order of rules. Tests create proxies with Of and set answers with
 * Return or Returns. They raise the events that the code under test subscribed to, and read what
 * was called with CallsTo.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Game.Tests.Game
{
    // A stand-in for any of the game's interfaces: records calls, keeps event subscribers, answers a member from
    // Returns (by name) or with a default: a nested stand-in for an interface, an empty sequence, a zero or null.
    public class Fake : DispatchProxy
    {
        /// <summary>
        /// Holds one combined delegate per event name, built from the add_ and remove_ calls.
        /// </summary>
        private readonly Dictionary<string, Delegate> _events = new Dictionary<string, Delegate>();
        /// <summary>
        /// Holds one proxy per member name, so repeated reads of an interface property give the
        /// same instance and any setup on it sticks. Call arguments are not part of the key.
        /// </summary>
        private readonly Dictionary<string, object> _nested = new Dictionary<string, object>();

        /// <summary>
        /// Keyed by member name with any get_ prefix removed, so overloads share one entry; the
        /// function receives the call's arguments.
        /// </summary>
        public Dictionary<string, Func<object[], object>> Returns { get; } = new Dictionary<string, Func<object[], object>>();

        public List<(string Name, object[] Args)> Calls { get; } = new List<(string, object[])>();

        public static T Of<T>() where T : class => Of<T>(out _);

        public static T Of<T>(out Fake fake) where T : class
        {
            T proxy = Create<T, Fake>();
            // The object Create returns is both a T and a Fake, so the cast through object
            // succeeds.
            fake = (Fake)(object)proxy;
            return proxy;
        }

        public static Fake Of(object proxy) => (Fake)proxy;

        public Fake Return(string member, object value)
        {
            Returns[member] = args => value;
            return this;
        }

        public void Raise(string eventName, params object[] args)
        {
            // With no subscriber nothing happens. Otherwise the arguments must match the
            // delegate's parameters for DynamicInvoke.
            _events.GetValueOrDefault(eventName)?.DynamicInvoke(args);
        }

        public List<object[]> CallsTo(string name) => Calls.Where(c => c.Name == name).Select(c => c.Args).ToList();

        protected override object Invoke(MethodInfo method, object[] args)
        {
            // Property reads are recorded under the property name. Setters keep their set_ name
            // and, since they return void, answer null.
            string name = method.Name.StartsWith("get_") ? method.Name.Substring(4) : method.Name;
            Calls.Add((name, args));

            if (name.StartsWith("add_"))
            {
                _events[name.Substring(4)] = Delegate.Combine(_events.GetValueOrDefault(name.Substring(4)), (Delegate)args[0]);
                return null;
            }
            if (name.StartsWith("remove_"))
            {
                _events[name.Substring(7)] = Delegate.Remove(_events.GetValueOrDefault(name.Substring(7)), (Delegate)args[0]);
                return null;
            }
            // Returns is consulted only after the event accessors, so add_ and remove_ calls
            // cannot be given answers.
            if (Returns.TryGetValue(name, out var answer))
            {
                return answer(args);
            }

            Type type = method.ReturnType;
            if (type == typeof(void))
            {
                return null;
            }
            // Only IEnumerable<T> itself gets an empty array. Other collection types fall through
            // to the last line and get null.
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IEnumerable<>))
            {
                return Array.CreateInstance(type.GetGenericArguments()[0], 0);
            }
            if (type.IsInterface && !typeof(IEnumerable).IsAssignableFrom(type))
            {
                if (!_nested.TryGetValue(name, out var nested))
                {
                    _nested[name] = nested = Create(type, typeof(Fake));
                }
                return nested;
            }
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }
    }
}
