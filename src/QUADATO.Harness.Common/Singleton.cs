/*
 * Gives each T one lazily created instance, built through its parameterless constructor even when
 * that is non-public. Creation is locked so it runs once across threads.
 */
using System;
using System.Threading;

namespace QUADATO.Harness.Common
{
    public abstract class Singleton<T> where T : class
    {
        private static readonly Lazy<T> _instance =
            new Lazy<T>(() => (T)Activator.CreateInstance(typeof(T), true), LazyThreadSafetyMode.ExecutionAndPublication);

        protected Singleton()
        {
        }

        public static T Instance => _instance.Value;
    }
}
