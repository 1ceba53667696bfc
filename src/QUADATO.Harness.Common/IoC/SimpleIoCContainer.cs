/*
 * Keeps one registered instance per pair of type and key in a process-wide ConcurrentDictionary.
 * Register adds, replaces or removes an entry, and GetInstance reads it back, returning null when
 * nothing is registered.
 */
using System;
using System.Collections.Concurrent;

namespace QUADATO.Harness.Common.IoC
{
    public static class SimpleIoCContainer
    {
        /// <summary>
        /// Lookups match the exact Type given at registration, so an instance registered for a base
        /// type is not found under a derived type. A null key counts as a key of its own.
        /// </summary>
        private static readonly ConcurrentDictionary<(Type Type, string Key), object> _instances =
            new ConcurrentDictionary<(Type Type, string Key), object>();

        /// <summary>
        /// Registers <paramref name="instance"/> for <paramref name="type"/> and <paramref name="key"/>;
        /// a null instance removes the registration.
        /// </summary>
        public static void Register(Type type, string key, object instance)
        {
            if (type == null)
            {
                throw new ArgumentNullException(nameof(type));
            }

            if (instance == null)
            {
                _instances.TryRemove((type, key), out _);
                return;
            }

            if (!type.IsInstanceOfType(instance))
            {
                throw new ArgumentException($"The instance of {instance.GetType()} is not a {type}.", nameof(instance));
            }

            // A later registration for the same type and key replaces the earlier one.
            _instances[(type, key)] = instance;
        }

        public static object GetInstance(Type type, string key)
        {
            if (type == null)
            {
                throw new ArgumentNullException(nameof(type));
            }

            return _instances.TryGetValue((type, key), out object instance) ? instance : null;
        }
    }
}
